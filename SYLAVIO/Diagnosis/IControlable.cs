namespace SYLAVIO.Diagnosis
{
    public interface IControlable
    {
        /// <summary>
        /// Both get and set are required, so implementers must allow writing.
        /// </summary>
        bool CanTemperatureControlable { get; set; }
    }
}
