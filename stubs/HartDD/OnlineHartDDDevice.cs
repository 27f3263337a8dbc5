// Stand-in for the HART DD engine's online device: the parameters of the connected transmitter
// (stubs/Devices/HartTransmitter), read and written by commands over the loop.
using System.Collections.Generic;
using System.Text;
using DRADETO.FieldBus.HARTDD.Parser.Common;
using Stubs.Devices;

namespace DRADETO.FieldBus.HART.OnlineDD
{
    public class OnlineHartDDDevice
    {
        private readonly HartTransmitter transmitter;
        private readonly Dictionary<string, Param> parameters = new Dictionary<string, Param>();

        /// <summary>
        /// Connects to the transmitter and reads all its parameters.
        /// </summary>
        public OnlineHartDDDevice(HartTransmitter transmitter)
        {
            this.transmitter = transmitter;
            foreach (string name in HartTransmitter.Names)
            {
                Param param = new Param(name);
                parameters.Add(name, param);
                SendCommand(param.ReadCommand, null);
            }
        }

        public bool Answers
        {
            get { return transmitter.Answers; }
        }

        /// <summary>
        /// The parameter with this name; null if the device has none.
        /// </summary>
        public Param FindParam(string name)
        {
            Param param;
            lock (parameters)
                return name != null && parameters.TryGetValue(name, out param) ? param : null;
        }

        /// <summary>
        /// Sends a read or a write of a parameter; the device's answer.
        /// </summary>
        public HartError SendCommand(HartCommand command, byte[] requestData)
        {
            if (!transmitter.Answers)
                return new HartError("No response");
            string name = command.Param.Name;
            lock (parameters)
            {
                if (!command.IsWrite)
                {
                    command.Param.Load(transmitter.Read(name));
                    return new HartError(command.Param.IsGood ? null : "Command not implemented");
                }
                string value = Encoding.UTF8.GetString(requestData ?? new byte[0]);
                string refusal = transmitter.Write(name, value);
                if (refusal == null)
                {
                    command.Param.Load(value);
                    if (FindParam(name) != null)
                        FindParam(name).Load(value);
                }
                return new HartError(refusal);
            }
        }
    }
}
