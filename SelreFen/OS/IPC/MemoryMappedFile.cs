using System;
using System.IO;
using System.IO.MemoryMappedFiles;

namespace SelreFen.OS.IPC
{
    /// <summary>
    /// Named shared memory. Every process that opens the same name maps the same bytes: the memory is the file of that
    /// name in the system's shared-memory folder (/dev/shm), created with zeros when it does not exist yet.
    /// </summary>
    public class MemoryMappedFile : IDisposable
    {
        public const string SharedMemoryFolder = "/dev/shm";

        private System.IO.MemoryMappedFiles.MemoryMappedFile map;

        public MemoryMappedFile(string name, int size)
        {
            map = System.IO.MemoryMappedFiles.MemoryMappedFile.CreateFromFile(Path.Combine(SharedMemoryFolder, name), FileMode.OpenOrCreate, null, size);
        }

        /// <summary>
        /// A view of length bytes from offset, for reading and writing.
        /// </summary>
        internal MemoryMappedViewAccessor CreateView(int offset, int length)
        {
            return map.CreateViewAccessor(offset, length);
        }

        public void Dispose()
        {
            map.Dispose();
        }
    }
}
