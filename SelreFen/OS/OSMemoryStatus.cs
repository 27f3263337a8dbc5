namespace SelreFen.OS
{
    /// <summary>
    /// The memory status the operating system reports (MEMORYSTATUS).
    /// </summary>
    public struct OSMemoryStatus
    {
        public int dwLength;
        public int dwMemoryLoad;
        public ulong dwTotalPhys;
        public ulong dwAvailPhys;
        public ulong dwTotalPageFile;
        public ulong dwAvailPageFile;
        public ulong dwTotalVirtual;
        public ulong dwAvailVirtual;
    }
}
