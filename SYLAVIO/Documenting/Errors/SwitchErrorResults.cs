namespace SYLAVIO.Documenting.Errors
{
    /// <summary>
    /// The summary of a contact: the largest set point error, the largest dead band (switching
    /// against resetting action) and the spread of the switching actions over the repeats.
    /// </summary>
    public class SwitchErrorResults
    {
        public SwitchErrorResults(ErrorResultItem setpointError, ErrorResultItem deadband, ErrorResultItem repeatabilityError)
        {
            SetpointError = setpointError;
            Deadband = deadband;
            RepeatabilityError = repeatabilityError;
        }

        public ErrorResultItem SetpointError { get; private set; }

        public ErrorResultItem Deadband { get; private set; }

        public ErrorResultItem RepeatabilityError { get; private set; }
    }
}
