using System;

namespace SYLAVIO.UI.Components
{
    /// <summary>
    /// The buttons a ucToolBar shows. The top (return) button is always shown, so that every form
    /// has a way back; Bottom adds the bottom (OK) button.
    /// </summary>
    [Flags]
    public enum TitleButtons
    {
        None = 0,
        Top = 1,
        Bottom = 2,
        TopAndBottom = Top | Bottom,
        ReturnButton = Top,
        OkButton = Bottom
    }
}
