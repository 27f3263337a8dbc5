using System;
using System.Collections.Generic;

namespace SYLAVIO.Windows.Forms
{
    public class TableCellCollection<T> : System.Collections.IEnumerable, IDisposable
    {
        bool disposed;

        #region Public Variables

        protected List<T> Cells
        {
            get { return _Cells; }
        }

        #region MyRegion

        /// <summary>
        /// Private variable: <see paramref="Cells">Cells</see>.
        /// </summary>
        private List<T> _Cells = new List<T>();
        #endregion

        #region Public methods

        /// <summary>
        /// Public variable.
        /// </summary>
        public int Count { get { return Cells.Count; } }
        #endregion

        #endregion
        #region Public methods

        /// <summary>
        /// Adds <see paramref="cell"> cell</see> to end of <see cref="this">collection</see>.
        /// </summary>
        /// <param name="cell">
        /// Cell to add.
        /// </param>
        public void Add(T cell)
        {
            Cells.Add(cell);
        }

        /// <summary>
        /// Adds <see paramref="cell">cell</see> to specific <see paramref="index">index</see>.
        /// </summary>
        /// <param name="cell">
        /// Cell to add.
        /// </param>
        /// <param name="index">
        /// Index to add.
        /// </param>
        public void Insert(T cell, int index)
        {
            // Index may equal Count to append; anything outside 0..Count throws, unlike the
            // indexer.
            Cells.Insert(index, cell);
        }

        /// <summary>
        /// Removes cell from <see paramref="index">index</see>.
        /// </summary>
        public void Remove(int index)
        {
            // Shifts later cells down by one, so indexes read before removal no longer match.
            Cells.RemoveAt(index);
        }

        /// <summary>
        /// Clears <see cref="this">collection</see>.
        /// </summary>
        public void Clear()
        {
            Cells.Clear();
        }

        /// <param name="i">
        /// Index.
        /// </param>
        /// <returns>
        /// Element at <see paramref="i"/> or null if out of range.
        /// </returns>
        public virtual T this[int i]
        {
            get
            {
                // Only indexes at or past the end are caught here, where a reference T gives null
                // and a value type gives its zero value; a negative index still reaches the list
                // and throws ArgumentOutOfRangeException.
                if (i >= Cells.Count) { return default(T); }
                return Cells[i];
            }
            set
            {
                // Writing past the end is silently ignored rather than growing the list, so an
                // assignment at Count does not add a cell.
                if (i < Cells.Count)
                {
                    Cells[i] = value;
                }
            }
        }

        /// <summary>
        /// Gets enumerator from <see cref="this">collection</see>.
        /// </summary>
        /// <returns>
        /// The enumerator from <see cref="this">collection</see>.
        /// </returns>
        public System.Collections.IEnumerator GetEnumerator()
        {
            // Changing the collection while enumerating makes the list enumerator throw on its
            // next step.
            return Cells.GetEnumerator();
        }
        #endregion

        #region Deconstruct/Dispose

        /// <summary>
        /// Destructor.
        /// </summary>
        ~TableCellCollection()
        {
            Dispose(false);
        }

        /// <summary>
        /// Disposes of this object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // The finalizer would only call Dispose(false), which does nothing, so once Dispose
            // has run it is skipped.
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes of resources.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
                return;

            if (disposing)
            {
                // Runs only on an explicit Dispose call, because the list is a managed object the
                // finalizer must not touch.
                Cells.Clear();
            }
        }
        #endregion
    }
}
