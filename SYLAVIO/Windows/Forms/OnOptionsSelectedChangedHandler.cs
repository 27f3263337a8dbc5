namespace SYLAVIO.Windows.Forms
{
    /// <summary>
    /// Raised by ucListOptionsItem when its SelectedIndex changes.
    /// </summary>
    public delegate void OnOptionsSelectedChangedHandler(object sender, System.EventArgs e);
}
