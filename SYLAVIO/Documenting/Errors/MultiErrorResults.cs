namespace SYLAVIO.Documenting.Errors
{
    /// <summary>
    /// The summary of a process test: largest error, largest hysteresis (rising against falling
    /// at one set point) and repeatability (spread of one point's errors over the repeats).
    /// </summary>
    public class MultiErrorResults
    {
        public MultiErrorResults(ErrorResultItem maxError, ErrorResultItem maxHysteresis, ErrorResultItem repeatabilityError)
        {
            MaxError = maxError;
            MaxHysteresis = maxHysteresis;
            RepeatabilityError = repeatabilityError;
        }

        public ErrorResultItem MaxError { get; private set; }

        public ErrorResultItem MaxHysteresis { get; private set; }

        public ErrorResultItem RepeatabilityError { get; private set; }
    }
}
