namespace SelreFen.Application.ExceptionV2
{
    /// <summary>
    /// The result of one check under an error code: active when the fault is present, inactive
    /// ("code OK") when the check passed, so that an earlier fault with this code can be removed.
    /// </summary>
    public class TException
    {
        private ushort _errorCode;
        private TExceptionOption _option;
        private bool _active;
        private string _message;
        private string _causes;
        private string _solution;

        /// <summary>
        /// An inactive exception: the check with this code passed.
        /// </summary>
        public TException(ushort errorCode)
            : this(errorCode, null, false, string.Empty, string.Empty, string.Empty)
        {
        }

        public TException(ushort errorCode, TExceptionOption option, bool active, string message, string causes, string solution)
        {
            _errorCode = errorCode;
            _option = option;
            _active = active;
            _message = message;
            _causes = causes;
            _solution = solution;
        }

        public ushort ErrorCode
        {
            get { return _errorCode; }
        }

        public TExceptionOption Option
        {
            get { return _option; }
        }

        public bool Active
        {
            get { return _active; }
        }

        public string Message
        {
            get { return _message; }
        }

        /// <summary>
        /// A more detailed text than Message, for the factory; empty unless set.
        /// </summary>
        public string InnerMessage { get; set; }

        public string Causes
        {
            get { return _causes; }
        }

        public string Solution
        {
            get { return _solution; }
        }
    }
}
