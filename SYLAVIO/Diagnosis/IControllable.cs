/*
 * Declares a readable and writable flag for whether temperature control is allowed.
 */
namespace SYLAVIO.Diagnosis
{
    public interface IControllable
    {
        bool CanTemperatureControllable { get; set; }
    }
}
