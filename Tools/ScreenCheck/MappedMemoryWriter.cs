/*
 * Wraps one four-byte named shared memory block that another process can open by name; every test
 * state is written through Write at offset 0.
 */
using SelreFen.OS.IPC;

namespace Tools.ScreenCheck
{
    public class MappedMemoryWriter
    {
        private static string ScreenAudioCheckMemoryMappedFileName = "DRADETO_Screen_Audio_Check_Memory";
        private static MemoryMappedFile memFile = new MemoryMappedFile(ScreenAudioCheckMemoryMappedFileName, 4);
        private static MemoryMappedWriter  stateValueWriter = new MemoryMappedWriter(memFile, 0, 4);
                   
        public static void Write(byte[] state)
        {
            stateValueWriter.Write(state);
        }
    }
}
