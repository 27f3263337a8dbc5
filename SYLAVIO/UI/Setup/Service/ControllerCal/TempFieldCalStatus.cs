namespace SYLAVIO.UI.Setup.Service.ControllerCal
{
    public enum TempFieldCalStatus : byte
    {
        Idle = 0,
        Running = 1,
        Finished = 2,
        Saved = 3
    }
}
