using System.Collections.Generic;
using SelreFen.Application.Core;
using SYLAVIO.Documenting.Results;
using SYLAVIO.Documenting.Types;

namespace SYLAVIO.Documenting.Errors
{
    /// <summary>
    /// Judges an instrument's readings against its tolerance.
    /// </summary>
    public interface IError
    {
        TErrorDataInfo ErrorDataInfo { get; }

        /// <summary>
        /// The error of one point from the reference (input) and the instrument's reading (output).
        /// </summary>
        ErrorResult CalculateError(TValue setValue, TValue inputValue, TValue outputValue);

        /// <summary>
        /// The largest error, hysteresis and repeatability over every repeat of a process test.
        /// </summary>
        MultiErrorResults CalculateErrors(TProcessResultPointList list);

        /// <summary>
        /// Set point error, dead band and repeatability of a contact; the action nearer the set
        /// point is taken as the switching one.
        /// </summary>
        SwitchErrorResults CalculateContactErrors(List<Dictionary<int, TContactResultPoint>> list);

        /// <summary>
        /// As CalculateContactErrors, the switching action given by the switch type: a normally
        /// open contact switches when it closes.
        /// </summary>
        SwitchErrorResults CalculateSwitchErrors(List<Dictionary<int, TContactResultPoint>> list, SwitchType switchType);
    }
}
