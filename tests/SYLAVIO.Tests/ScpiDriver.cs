using System.Collections.Generic;
using System.Text;
using SelreFen.Comm.Core;
using SelreFen.Protocols.SCPI;
using SYLAVIO.SCPI;

namespace SYLAVIO.Tests
{
    /// <summary>
    /// A client of the SCPI listener: sends a line as a remote client would and gives the answer.
    /// </summary>
    internal class ScpiDriver : IClient
    {
        private readonly List<string> replies = new List<string>();

        public void Send(string message) { replies.Add(message); }

        public void Send(byte[] data) { replies.Add(Encoding.UTF8.GetString(data)); }

        /// <summary>
        /// The program's command table, as its start registers it.
        /// </summary>
        static ScpiDriver()
        {
            Program.AddScpiCommands();
        }

        /// <summary>
        /// Empties the error queue.
        /// </summary>
        public static void ClearErrors()
        {
            while (SCPICommandRegister.ScpiListener.Entity.GetNextError() != "0,\"No error\"") { }
        }

        /// <summary>
        /// Runs a line; the answer, or null when none came.
        /// </summary>
        public static string Query(string line)
        {
            var client = new ScpiDriver();
            SCPICommandRegister.ScpiListener.Entity.Execute(line, client);
            return client.replies.Count == 0 ? null : string.Join("\n", client.replies);
        }
    }
}
