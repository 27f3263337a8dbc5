namespace SYLAVIO.UI.Base.Main
{
    public enum UserControlDisplayMode
    {
        Expand,
        Collapse,
    }
}
