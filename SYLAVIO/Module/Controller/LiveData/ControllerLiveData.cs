namespace SYLAVIO.Module.Controller.LiveData
{
    /// <summary>
    /// The frame of readings the controller sends; TickCounter counts the frames.
    /// </summary>
    public class ControllerLiveData
    {
        public uint TickCounter { get; set; }
    }
}
