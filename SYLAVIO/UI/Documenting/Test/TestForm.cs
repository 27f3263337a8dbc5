using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SYLAVIO.Documenting.Runtime;
using SYLAVIO.Resources;
using SYLAVIO.Windows.Forms;

namespace SYLAVIO.UI.Documenting.Test
{
    /// <summary>
    /// Base of the test screens: the testing views on the left, six function buttons F1..F6 on
    /// the right; a button's Tag holds the EventHandler its tap runs.
    /// </summary>
    public class TestForm : ucForm
    {
        protected ucToolButton btnF1, btnF2, btnF3, btnF4, btnF5, btnF6;
        private readonly List<Control> testingViewList = new List<Control>();
        private Control currentTestingView;

        public TestForm(TRunningInfo runningInfo)
        {
            RunningInfo = runningInfo;
            Panel bar = new Panel();
            bar.Bounds = new Rectangle(540, 0, 100, 480);
            bar.BackColor = ThemesManager.Theme.LabelTitleBackColor;
            ucToolButton[] buttons = new ucToolButton[6];
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i] = new ucToolButton();
                buttons[i].Location = new Point(10, i * 80);
                buttons[i].Visible = false;
                buttons[i].Tapped += Button_Tapped;
                bar.Controls.Add(buttons[i]);
            }
            Controls.Add(bar);
            btnF1 = buttons[0]; btnF2 = buttons[1]; btnF3 = buttons[2];
            btnF4 = buttons[3]; btnF5 = buttons[4]; btnF6 = buttons[5];
        }

        public TRunningInfo RunningInfo { get; private set; }

        public List<Control> TestingViewList
        {
            get { return testingViewList; }
        }

        /// <summary>
        /// The view shown; the others are hidden.
        /// </summary>
        public Control CurrentTestingView
        {
            get { return currentTestingView; }
            set
            {
                currentTestingView = value;
                foreach (Control view in testingViewList)
                {
                    if (!Controls.Contains(view))
                    {
                        view.Bounds = new Rectangle(0, 0, 540, 480);
                        Controls.Add(view);
                    }
                    view.Visible = view == value;
                }
            }
        }

        void Button_Tapped(object sender, EventArgs e)
        {
            EventHandler handler = ((Control)sender).Tag as EventHandler;
            if (handler != null)
                handler(sender, e);
        }

        /// <summary>
        /// Saves the run's result; each test screen does it its own way.
        /// </summary>
        protected virtual void SaveToTask(object sender, EventArgs e)
        {
        }
    }
}
