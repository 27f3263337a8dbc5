using System.Collections.Generic;
using System.Reflection;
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
        /// Registers a command of the program's table with its handler, found by name.
        /// </summary>
        public static void Register(string pattern, string handler)
        {
            MethodInfo method = typeof(SCPICommand).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Static);
            SCPICommandRegister.ScpiListener.Entity.AddCommands(new[] { new SCommand(pattern, (OnCommandEventHandler)method.CreateDelegate(typeof(OnCommandEventHandler))) });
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
