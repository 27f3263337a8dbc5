namespace SYLAVIO.BTLE.API
{
    /// <summary>
    /// A command to the module, e.g. "GDF" or "SP,7". The latest one made is the command the next
    /// reply lines belong to (see ATResponse.Parse).
    /// </summary>
    public class ATCommand
    {
        /// <summary>
        /// The command awaiting its reply.
        /// </summary>
        internal static string Pending { get; private set; }

        public ATCommand(string command)
        {
            Command = command;
            Pending = command;
        }

        /// <summary>
        /// The command text, without the line end.
        /// </summary>
        public string Command { get; private set; }
    }
}
