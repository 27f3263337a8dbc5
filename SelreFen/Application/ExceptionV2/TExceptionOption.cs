namespace SelreFen.Application.ExceptionV2
{
    /// <summary>
    /// How an exception is handled: the log level it is written at (1 factory, 2 user), whether it
    /// belongs in the list of active exceptions shown to the user, and whether it prompts the user.
    /// </summary>
    public class TExceptionOption
    {
        private byte _loglevel;

        public TExceptionOption(byte loglevel, bool isListed, bool isPrompted)
        {
            _loglevel = loglevel;
        }

        /// <summary>
        /// Log level; the higher it is, the more logs the exception reaches.
        /// </summary>
        public byte Loglevel
        {
            get { return _loglevel; }
        }
    }
}
