/*
 * Lists saved power-quality results in one of two modes, chosen by the constructor flag. In view
 * mode a tap loads the full result, shows it in ResultDetailForm and then refreshes the list. In
 * select mode a tap stores that result's Guid in SelectID and closes the form with OK, while the
 * top toolbar button closes it with Cancel after the user confirms. A toolbar button opens
 * ResultDeleteForm and recounts the list after that form closes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using SYLAVIO.UI.Components;
using SYLAVIO.Windows.Forms;
using System.Drawing;
using System.Data;
using SYLAVIO.Resources;
using SelreFen.Application.Core;
using System.Windows.Forms;

namespace SYLAVIO.Apps.PowerQuality
{
    public partial class ResultsForm : ucForm
    {
        ucListBox _listBox = null;

        /// <summary>
        /// Stays null unless a row is tapped in select mode, where it is set just before the form
        /// closes with OK.
        /// </summary>
        private string _selectID;
        public string SelectID
        {
            get { return _selectID; }
        }

        public ResultsForm(bool isViewData)
        {
            InitializeComponent();

            this.SuspendLayout();

            // View mode leaves the top button as it is, while select mode makes it a confirmed way
            // to leave without choosing.
            if (isViewData)
                this.titleBar.Title = "results";
            else
            {
                this.titleBar.Title = "select one to overwrite";
                // DialogResult None stops the button from setting a result by itself, so
                // TopButton_Click decides, and only after the user agrees to abandon.
                this.toolBar.TopButton.DialogResult = DialogResult.None;
                this.toolBar.TopButton.Tapped += TopButton_Click;
            }

            InitialListBox(isViewData);

            this.btnDeleteMgr.Image = ImagesManager.File_DeleteMgr;

            this.ResumeLayout(false);
        }

        void TopButton_Click(object sender, EventArgs e)
        {
            if (DialogResult.OK == IMessageBox.Show(StringsManager.GetString("DRADETO_Applications_MsgAskAbandon"), StringsManager.GetString("DRADETO_Applications_PowerQuality"), MessageBoxButtons.OKCancel, MessageBoxIcon.Warning))
            {
                // Setting DialogResult on a modal form closes it, so the caller sees Cancel and
                // SelectID stays null.
                this.DialogResult = DialogResult.Cancel;
            }
        }

        void InitialListBox(bool isViewData)
        {
            _listBox = new ucListBox(true);

            _listBox.GetData = new ucListBox.GetDataHandler(GetData);
            _listBox.DrawItem = new ucListBox.DrawItemHandler(DrawItem);
            // Only the tap handler differs between the two modes; paging, drawing and tail images
            // are shared.
            if (isViewData)
                _listBox.OnItemClicked = new ucListBox.OnItemClickedHandler(OnItemClicked);
            else
                _listBox.OnItemClicked = new ucListBox.OnItemClickedHandler(OnItemClicked_SelectItem);
            _listBox.GetTailImage = new ucListBox.GetTailImageHandler(GetTailImage);

            // These are the same bounds as the delete form: under the 60-pixel title area and left
            // of the toolbar at x 540.
            _listBox.Location = new Point(0, 60);
            _listBox.Size = new Size(540, 420);
            _listBox.Visible = true;
            _listBox.TotalItemCount = PowerQualityDataManager.GetCount();
            _listBox.Parent = this;
        }

        void DrawItem(Graphics g, LBItem lbItem)
        {
            Rectangle rect = new Rectangle(lbItem.Rect.X, lbItem.Rect.Y, lbItem.Rect.Width - 10, lbItem.Rect.Height);
            PowerInfo info = lbItem.BindingContext as PowerInfo;
            Font firstTextFont = lbItem.TextFont;
            Font secondTextFont = lbItem.SecondTextFont;
            Brush textBrush = lbItem.TextBrush;

            // Each column is (narrowed width − tail width) / 2 wide. For example, a 530 narrowed
            // width and a 30-wide arrow give 250 per column, and a 60-high row gives 30 per line.
            int width = (rect.Width - lbItem.TailImage.Width) / 2;
            int height = rect.Height / 2;

            Image img = info.IsPassed ? ImagesManager.Task_Passed : ImagesManager.Task_NotPassed;

            // The pass/fail mark sits 6 pixels left of the detail arrow tail image.
            GraphicsHelper.DrawImageWithDefaultColorKey(g, img, new Rectangle(rect.Left + rect.Width - lbItem.TailImage.Width - img.Width - 6, rect.Top + 3, img.Width, img.Height),
                new Rectangle(0, 0, img.Width, img.Height));

            g.DrawString(info.Name, firstTextFont, textBrush,
                new Rectangle(rect.Left + 4, rect.Top, width, height),
                ucGenericPageList<PowerInfo, PowerInfo>.MiddleLeftFormat);

            g.DrawString(info.Operator, secondTextFont, textBrush,
                new Rectangle(rect.Left + 4, rect.Top + height, width, height),
                ucGenericPageList<PowerInfo, PowerInfo>.MiddleLeftFormat);

            g.DrawString(info.Note, secondTextFont, textBrush,
                new Rectangle(rect.Left + width, rect.Top, width - img.Width - 3, height),
                ucGenericPageList<PowerInfo, PowerInfo>.MiddleRightFormat);

            g.DrawString(SelreFen.Application.Core.DateTimeEx.ToDateString(info.StartTime), secondTextFont, textBrush,
                new Rectangle(rect.Left + width, rect.Top + height, width, height),
                ucGenericPageList<PowerInfo, PowerInfo>.MiddleRightFormat);
        }

        List<object> GetData(int index, int count)
        {
            return PowerQualityDataManager.LoadHeadPage(index, count).ConvertAll(info => (object)info);
        }

        void OnItemClicked(LBItem item)
        {
            if (item.BindingContext != null)
            {
                // The detail form is given a result loaded again by its Guid, not the object that
                // came with the paged row.
                PowerInfo info = PowerQualityDataManager.LoadInfo((item.BindingContext as PowerInfo).Guid);
                ResultDetailForm detailForm = new ResultDetailForm(info);
                detailForm.ShowDialog();
                // The detail form is disposed once ShowDialog returns. The count is then read
                // again in case results changed while the dialog was open.
                detailForm.Dispose();
                _listBox.TotalItemCount = PowerQualityDataManager.GetCount();
                _listBox.Update();
            }
        }

        void OnItemClicked_SelectItem(LBItem item)
        {
            // The Guid is stored before DialogResult closes the form, so it is already set when
            // ShowDialog returns OK to the caller.
            _selectID = (item.BindingContext as PowerInfo).Guid;
            this.DialogResult = DialogResult.OK;
        }

        Image GetTailImage(LBItem item)
        {
            // Every row gets the same arrow, whatever its result.
            return ImagesManager.DetailArrow;
        }

        private void btnDeleteMgr_Tapped(object sender, EventArgs e)
        {
            // The using block disposes the delete form after it closes. The count is read again
            // inside the block because results may have been deleted.
            using (ResultDeleteForm deleteForm = new ResultDeleteForm())
            {
                deleteForm.Title = StringsManager.GetString("DRADETO_DeleteMgr");
                deleteForm.ShowDialog();

                _listBox.TotalItemCount = PowerQualityDataManager.GetCount();
                _listBox.Update();
            }
        }
    }
}
