namespace SelreFen.Application.ExceptionV2
{
    /// <summary>
    /// The result of an item that checks one error code.
    /// </summary>
    public class SingleDiagnosisResult : IDiagnosisResult
    {
        private TException _exception;

        public SingleDiagnosisResult(TException exception)
        {
            _exception = exception;
        }

        public TException Exception
        {
            get { return _exception; }
        }
    }
}
