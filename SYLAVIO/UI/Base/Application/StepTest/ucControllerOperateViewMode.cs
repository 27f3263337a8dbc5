namespace SYLAVIO.UI.Base.Application.StepTest
{
    /// <summary>
    /// None is zero and so is the value of an unset field.
    /// </summary>
    internal enum ucControllerOperateViewMode
    {
        None,
        Standard,
        Simple,
    }
}
