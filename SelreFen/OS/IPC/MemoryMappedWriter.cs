using System;
using System.IO.MemoryMappedFiles;

namespace SelreFen.OS.IPC
{
    /// <summary>
    /// Writes into a part of a named shared memory: length bytes from offset. Other processes see each write at once.
    /// </summary>
    public class MemoryMappedWriter : IDisposable
    {
        private MemoryMappedViewAccessor view;

        public MemoryMappedWriter(MemoryMappedFile file, int offset, int length)
        {
            view = file.CreateView(offset, length);
        }

        /// <summary>
        /// Writes the bytes from the start of the part; bytes after them keep their values. More bytes than the part
        /// holds throw ArgumentException.
        /// </summary>
        public void Write(byte[] data)
        {
            view.WriteArray(0, data, 0, data.Length);
            view.Flush();
        }

        public void Dispose()
        {
            view.Dispose();
        }
    }
}
