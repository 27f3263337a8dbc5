using System;

namespace SelreFen.Application.ExceptionV2
{
    /// <summary>
    /// A check that DiagnosisManager runs again and again: Execute runs it and sets the next time it
    /// is due.
    /// </summary>
    public interface IDiagnosisable
    {
        DateTime NextExecutingTime { get; }

        IDiagnosisResult Execute();
    }
}
