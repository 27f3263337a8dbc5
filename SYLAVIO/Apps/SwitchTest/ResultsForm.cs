using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SYLAVIO.UI.Components;
using SYLAVIO.Windows.Forms;
using SYLAVIO.Resources;

namespace SYLAVIO.Apps.SwitchTest
{
    /// <summary>
    /// The stored switch test results, newest first; a tap opens the result, the tool button the
    /// delete screen.
    /// </summary>
    public partial class ResultsForm : ucForm
    {
        ucListBox _listBox = null;

        public ResultsForm()
        {
            InitializeComponent();

            this.SuspendLayout();

            _listBox = new ucListBox(true);
            _listBox.GetData = new ucListBox.GetDataHandler(GetData);
            _listBox.DrawItem = new ucListBox.DrawItemHandler(DrawItem);
            _listBox.OnItemClicked = new ucListBox.OnItemClickedHandler(OnItemClicked);
            _listBox.GetTailImage = new ucListBox.GetTailImageHandler(GetTailImage);
            _listBox.Location = new Point(0, 60);
            _listBox.Size = new Size(540, 420);
            _listBox.Visible = true;
            _listBox.TotalItemCount = SwitchTestDataManager.GetCount();
            _listBox.Parent = this;

            this.btnDeleteMgr.Image = ImagesManager.File_DeleteMgr;

            this.ResumeLayout(false);
        }

        /// <summary>
        /// Name over operator on the left half, note over start date on the right half.
        /// </summary>
        void DrawItem(Graphics g, LBItem lbItem)
        {
            Rectangle rect = new Rectangle(lbItem.Rect.X, lbItem.Rect.Y, lbItem.Rect.Width - 10, lbItem.Rect.Height);
            SwitchInfo info = lbItem.BindingContext as SwitchInfo;
            int width = (rect.Width - lbItem.TailImage.Width) / 2;
            int height = rect.Height / 2;

            g.DrawString(info.Name, lbItem.TextFont, lbItem.TextBrush, new Rectangle(rect.Left + 4, rect.Top, width, height), ucGenericPageList<SwitchInfo, SwitchInfo>.MiddleLeftFormat);
            g.DrawString(info.Operator, lbItem.SecondTextFont, lbItem.TextBrush, new Rectangle(rect.Left + 4, rect.Top + height, width, height), ucGenericPageList<SwitchInfo, SwitchInfo>.MiddleLeftFormat);
            g.DrawString(info.Note, lbItem.SecondTextFont, lbItem.TextBrush, new Rectangle(rect.Left + width, rect.Top, width, height), ucGenericPageList<SwitchInfo, SwitchInfo>.MiddleRightFormat);
            g.DrawString(SelreFen.Application.Core.DateTimeEx.ToDateString(info.StartTime), lbItem.SecondTextFont, lbItem.TextBrush, new Rectangle(rect.Left + width, rect.Top + height, width, height), ucGenericPageList<SwitchInfo, SwitchInfo>.MiddleRightFormat);
        }

        List<object> GetData(int index, int count)
        {
            return SwitchTestDataManager.LoadHeadPage(index, count).ConvertAll(info => (object)info);
        }

        void OnItemClicked(LBItem item)
        {
            if (item.BindingContext != null)
            {
                // The row holds only the header, so the full result is loaded by Guid.
                SwitchInfo info = SwitchTestDataManager.LoadInfo((item.BindingContext as SwitchInfo).Guid);
                if (info != null)
                {
                    using (ResultDetailForm detailForm = new ResultDetailForm(info))
                    {
                        detailForm.ShowDialog();
                    }
                }
            }
        }

        Image GetTailImage(LBItem item)
        {
            return ImagesManager.DetailArrow;
        }

        private void btnDeleteMgr_Tapped(object sender, EventArgs e)
        {
            // Results may have been removed, so the count is read again afterwards.
            using (ResultDeleteForm deleteForm = new ResultDeleteForm())
            {
                deleteForm.Title = StringsManager.GetString("DRADETO_DeleteMgr");
                deleteForm.ShowDialog();

                _listBox.TotalItemCount = SwitchTestDataManager.GetCount();
                _listBox.Update();
            }
        }
    }
}
