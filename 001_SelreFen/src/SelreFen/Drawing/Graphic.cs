using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace SelreFen.Drawing
{
    /// <summary>
    /// Drawing helpers.
    /// </summary>
    public static class Graphic
    {
        /// <summary>
        /// An image of the given part of the screen, drawn from the program's own open forms
        /// (the later opened lie on top); where no form is, the image stays black.
        /// </summary>
        public static Image ScreenShot(Rectangle screenRect)
        {
            Bitmap shot = new Bitmap(screenRect.Width, screenRect.Height);
            List<Form> forms = new List<Form>();
            foreach (Form form in System.Windows.Forms.Application.OpenForms)
                forms.Add(form);

            using (Graphics g = Graphics.FromImage(shot))
            {
                g.Clear(Color.Black);
                foreach (Form form in forms)
                {
                    Form f = form;
                    MethodInvoker draw = delegate()
                    {
                        if (f.IsDisposed || !f.Visible || f.Width <= 0 || f.Height <= 0)
                            return;
                        Rectangle bounds = f.Bounds;
                        if (!bounds.IntersectsWith(screenRect))
                            return;
                        using (Bitmap image = new Bitmap(bounds.Width, bounds.Height))
                        {
                            f.DrawToBitmap(image, new Rectangle(0, 0, bounds.Width, bounds.Height));
                            g.DrawImage(image, bounds.X - screenRect.X, bounds.Y - screenRect.Y);
                        }
                    };
                    if (f.InvokeRequired)
                        f.Invoke(draw);
                    else
                        draw();
                }
            }
            return shot;
        }
    }
}
