/*
 * Holds one row's column values, created only by Parse from a comma-separated string; Dispose
 * clears and drops the array, which the finalizer path skips.
 */
using System;
using System.Windows.Forms;

namespace SYLAVIO.Windows.XForms
{
    /// <summary>
    /// Provides functionality that is able to create and manage its own row data.
    /// </summary>
    public class XSlideDataPanelRowData : IDisposable {

        #region Properties

        private string[] colDatas;
        /// <summary>
        /// Returns the stored array itself, so callers can edit the row's values in place; it is
        /// null after Dispose.
        /// </summary>
        public string[] ColDatas {
            get { return this.colDatas; }
            set { this.colDatas = value; }
        }

        #endregion

        #region Constructors

        private XSlideDataPanelRowData(string[] colDatas) {
            this.colDatas = colDatas;
        }

        #endregion

        #region IDisposable Members

        private bool disposed;
        ~XSlideDataPanelRowData() {
            this.Dispose(false);
        }

        public void Dispose() {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing) {
            // A second Dispose call returns here with nothing left to do.
            if (this.disposed) {
                return;
            }

            if (disposing) {
                if (this.colDatas != null) {
                    Array.Clear(this.colDatas, 0, this.colDatas.Length);
                    this.colDatas = null;
                }
            }

            this.disposed = true;
        }

        #endregion

        #region Public Methods

        public static XSlideDataPanelRowData Parse(string data) {
            // Splits on every comma without trimming, so "a, b" yields "a" and " b", and two
            // commas always give three columns.
            return new XSlideDataPanelRowData(data.Split(','));
        }

        #endregion

    }
}
