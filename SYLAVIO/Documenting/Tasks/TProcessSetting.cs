namespace SYLAVIO.Documenting.Tasks
{
    /// <summary>
    /// How a task's test runs: how many times the points are repeated.
    /// </summary>
    public class TProcessSetting
    {
        public TProcessSetting(int repeats)
        {
            Repeats = repeats;
        }

        public int Repeats { get; set; }
    }
}
