using System.Collections.Generic;

namespace SelreFen.Application.ExceptionV2
{
    /// <summary>
    /// The result of an item that checks several error codes; entries may be null.
    /// </summary>
    public class MultiDiagnosisResult : IDiagnosisResult
    {
        private IEnumerable<TException> _exceptions;

        public MultiDiagnosisResult(IEnumerable<TException> exceptions)
        {
            _exceptions = exceptions;
        }

        public IEnumerable<TException> Exceptions
        {
            get { return _exceptions; }
        }
    }
}
