using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Windows.Forms;

namespace SelreFen.Drawing
{
    /// <summary>
    /// Drawing helpers.
    /// </summary>
    public static class Graphic
    {
        private const BindingFlags Instance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>
        /// An image of the given part of the screen, drawn from the program's own open forms (the
        /// later opened on top) and their controls, each painted where it lies on the screen;
        /// where no form is, the image stays black.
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
                        if (!f.IsDisposed && f.Visible && f.Bounds.IntersectsWith(screenRect))
                            PaintControl(f, g, screenRect);
                    };
                    if (f.InvokeRequired)
                        f.Invoke(draw);
                    else
                        draw();
                }
            }
            return shot;
        }

        // Paints the control's client area as its own paint handlers do, then its visible
        // children from the back to the front.
        private static void PaintControl(Control control, Graphics g, Rectangle screenRect)
        {
            if (!control.IsHandleCreated || control.ClientSize.Width <= 0 || control.ClientSize.Height <= 0)
                return;
            Point origin = control.PointToScreen(Point.Empty);
            Rectangle client = new Rectangle(Point.Empty, control.ClientSize);
            GraphicsState state = g.Save();
            try
            {
                g.TranslateTransform(origin.X - screenRect.X, origin.Y - screenRect.Y);
                g.IntersectClip(client);
                PaintEventArgs e = new PaintEventArgs(g, client);
                MethodInfo getStyle = typeof(Control).GetMethod("GetStyle", Instance);
                if (!(bool)getStyle.Invoke(control, new object[] { ControlStyles.Opaque }))
                    Call(control, "OnPaintBackground", e);
                // Mono paints some controls (buttons, themed parts) in these internal steps.
                Call(control, "OnPaintBackgroundInternal", e);
                Call(control, "OnPaintInternal", e);
                PropertyInfo handled = typeof(PaintEventArgs).GetProperty("Handled", Instance);
                if (handled == null || !(bool)handled.GetValue(e, null))
                    Call(control, "OnPaint", e);
            }
            catch (TargetInvocationException)
            {
                // A control that cannot paint here is left out of the picture.
            }
            finally
            {
                g.Restore(state);
            }

            for (int i = control.Controls.Count - 1; i >= 0; i--)
            {
                Control child = control.Controls[i];
                if (child.Visible)
                {
                    GraphicsState clip = g.Save();
                    g.TranslateTransform(origin.X - screenRect.X, origin.Y - screenRect.Y);
                    g.IntersectClip(client);
                    g.ResetTransform();
                    PaintControl(child, g, screenRect);
                    g.Restore(clip);
                }
            }
        }

        private static void Call(Control control, string name, PaintEventArgs e)
        {
            MethodInfo method = typeof(Control).GetMethod(name, Instance, null, new Type[] { typeof(PaintEventArgs) }, null);
            if (method != null)
                method.Invoke(control, new object[] { e });
        }
    }
}
