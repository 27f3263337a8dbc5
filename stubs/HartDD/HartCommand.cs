// Stand-in for a HART command of the DD engine: the read or the write of one parameter.
using System.Text;

namespace DRADETO.FieldBus.HARTDD.Parser.Common
{
    public class HartCommand
    {
        internal HartCommand(Param param, bool isWrite)
        {
            Param = param;
            IsWrite = isWrite;
        }

        public Param Param { get; private set; }

        public bool IsWrite { get; private set; }

        /// <summary>
        /// The data bytes of the request: the value to write.
        /// </summary>
        public byte[] GetRequestData()
        {
            return Encoding.UTF8.GetBytes(Param.Value);
        }
    }
}
