namespace SYLAVIO.UI.Base.Main
{
    public delegate object ShowHartFormsEventHandler(string formName);
}
