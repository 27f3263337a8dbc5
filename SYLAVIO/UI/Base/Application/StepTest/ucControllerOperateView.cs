/*
 * Base for views that draw inside a ucControllerOperate control: each view is bound to one
 * controller and a view mode when built, and subclasses override OnDraw, RelayOut and SubWndCount,
 * which do nothing or return zero here.
 */
using SYLAVIO.UI.Base.Components.StepTest;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using SelreFen.Application.Core.Themes;
using Xmas.UI.Common.Resources;
using SelreFen.UI.Components;
using SYLAVIO.UI.Base.OptionMessageBox;
namespace SYLAVIO.UI.Base.Application.StepTest
{
    internal abstract class ucControllerOperateView
    {
        protected ucControllerOperate ControllerControl
        {
            get { return controllerControl; }
            private set { controllerControl = value; }
        }
        private ucControllerOperate controllerControl = null;

        public ucControllerOperateViewMode ViewMode
        {
            get { return viewMode; }
            private set { viewMode = value; }
        }
        /// <summary>
        /// Static, so one instance serves every view; each constructor sets its Parent to that
        /// view's controller, so the most recently built view decides it.
        /// </summary>
        public static StepFunctionComponent StepComponent = new StepFunctionComponent();
        private ucControllerOperateViewMode viewMode = ucControllerOperateViewMode.None;
        public virtual int SubWndCount { get { return 0; } }
        /// <summary>
        /// Private, so every view must be given a controller and a mode.
        /// </summary>
        private ucControllerOperateView()
        {}
        public ucControllerOperateView(ucControllerOperate uController, ucControllerOperateViewMode ctrlViewMode)
        {
            this.ControllerControl = uController;
            this.ViewMode = ctrlViewMode;
            StepComponent.Parent = this.ControllerControl;
        }

        public virtual void OnDraw(Graphics g)
        { }

        public virtual void RelayOut()
        { }
    }
}
