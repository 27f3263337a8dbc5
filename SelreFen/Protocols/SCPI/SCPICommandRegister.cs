namespace SelreFen.Protocols.SCPI
{
    /// <summary>
    /// The base of a program's command table: it holds the listener that runs the commands.
    /// </summary>
    public partial class SCPICommandRegister
    {
        /// <summary>
        /// Whether the program's commands have been registered.
        /// </summary>
        protected static bool applicationCommandsInitialized = false;
    }
}
