using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SYLAVIO.UI.Components;
using Stubs.Devices;

namespace SYLAVIO.Tests
{
    /// <summary>
    /// Drives the program's forms from a test: their handlers and fields by name, the keys of the
    /// entry boxes, and the modal forms they open.
    /// </summary>
    internal static class FormDriver
    {
        /// <summary>
        /// The rows a list box holds, in their order.
        /// </summary>
        public static List<LBItem> Rows(ucListBox list)
        {
            var items = (Dictionary<int, LBItem>)typeof(ucListBox).GetField("items", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(list);
            return items.OrderBy(p => p.Key).Select(p => p.Value).ToList();
        }

        public static void Press(NumericBox box, params string[] keys)
        {
            foreach (string key in keys)
                box.Press(key);
        }

        public static void Press(KeypadBox box, params string[] keys)
        {
            foreach (string key in keys)
                box.Press(key);
        }

        /// <summary>
        /// A tap: the control's click.
        /// </summary>
        public static void Tap(Control control)
        {
            Raise(control, "OnClick", EventArgs.Empty);
        }

        /// <summary>
        /// Raises an event of the control through its On... method, as its input does.
        /// </summary>
        public static void Raise(Control control, string handler, EventArgs e)
        {
            typeof(Control).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });
        }

        /// <summary>
        /// Taps the control and keys the number into the NumericBox it opens, then OK.
        /// </summary>
        public static void Enter(Control control, string number)
        {
            WhenShown<NumericBox>(f =>
            {
                f.Press("C");
                foreach (char key in number)
                    f.Press(key.ToString());
                f.Press("OK");
            });
            Tap(control);
        }

        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        public static object Call(object owner, string name, params object[] args)
        {
            return owner.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(owner, args);
        }

        /// <summary>
        /// Runs action on the next form of type T that is shown (within the modal loop that shows
        /// it).
        /// </summary>
        public static void WhenShown<T>(Action<T> action) where T : Form
        {
            List<Form> before = Application.OpenForms.Cast<Form>().ToList();
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                T form = Application.OpenForms.OfType<T>().LastOrDefault(f => f.Visible && !before.Contains(f));
                if (form == null)
                    return;
                timer.Dispose();
                action(form);
            };
            timer.Start();
        }

        /// <summary>
        /// Steps the simulated devices 5 s at a time, letting the run threads and the forms' timers
        /// go between the steps, until done (at most 3000 steps).
        /// </summary>
        public static void RunUntil(Func<bool> done)
        {
            for (int i = 0; i < 3000 && !done(); i++)
            {
                DeviceSimulator.Step(5);
                System.Threading.Thread.Sleep(15);
                Application.DoEvents();
            }
        }

        public static void After(int ms, Action action)
        {
            Timer timer = new Timer { Interval = ms };
            timer.Tick += (s, e) => { timer.Dispose(); action(); };
            timer.Start();
        }
    }
}
