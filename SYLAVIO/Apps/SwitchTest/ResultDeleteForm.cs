/*
 * Shows stored switch test results in a paged list and deletes the ones the user ticks. lbItems is
 * built in code and driven by four callbacks: GetData loads a page of result headers, DrawItem
 * paints a row, GetTailImage picks each row's tick image from infoHeaders, and OnItemClicked
 * toggles that image and adds or removes the result in infoHeaders. Results are matched by Guid,
 * not by object, because a row loaded again carries a new object. On delete, after a yes/no
 * confirmation, each ticked result is deleted, the selection is cleared and the list count is read
 * again.
 */
#region using..

using System.Collections.Generic;
using SYLAVIO.UI.Components;
using SYLAVIO.Windows.Forms;
using SYLAVIO.Resources;
using System.Windows.Forms;
using SYLAVIO.Core;


using System.Drawing;
using SYLAVIO.Module.Electric;

#endregion

namespace SYLAVIO.Apps.SwitchTest
{
    public partial class ResultDeleteForm : ucForm
    {
        /// <summary>
        /// Its rows come from the callbacks set in the constructor, with TotalItemCount taken from
        /// the stored result count.
        /// </summary>
        ucListBox lbItems = new ucListBox();
        /// <summary>
        /// Results currently checked for deletion; a result is added when its row is checked and
        /// removed when unchecked, and all are removed once deleted.
        /// </summary>
        List<SwitchInfo> infoHeaders = new List<SwitchInfo>();
        
        public ResultDeleteForm()
        {
            this.InitializeComponent();
            this.SuspendLayout();
            lbItems.GetData = new ucListBox.GetDataHandler(GetData);
            lbItems.DrawItem = new ucListBox.DrawItemHandler(this.DrawItem);
            lbItems.OnItemClicked = new ucListBox.OnItemClickedHandler(this.OnItemClicked);
            lbItems.GetTailImage = new ucListBox.GetTailImageHandler(this.GetTailImage);
            lbItems.Location = new Point(0, 60);
            lbItems.Size = new Size(540, 420);
            lbItems.Visible = true;
            // The count is read here and again only after a delete, so the list pages over that
            // number of results until then.
            lbItems.TotalItemCount = SwitchTestDataManager.GetCount();
            lbItems.Parent = this;

            this.toolBar.BottomButton.DialogResult = DialogResult.None;
            // As the button's own result is None, a tap only runs OnDelete_Click.
            this.toolBar.BottomButton.Tapped += new System.EventHandler(this.OnDelete_Click);

            this.toolBar.BottomButton.Image = SYLAVIO.Resources.ImagesManager.File_Delete;
            this.ResumeLayout(false);
        }

        private void OnDelete_Click(object sender, System.EventArgs e)
        {
            if (IMessageBox.Show(StringsManager.GetString("DRADETO_Applications_MsgAskToDeleteResultsSelected"), StringsManager.GetString("DRADETO_Applications_SwitchTest"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                foreach (SwitchInfo info in infoHeaders)
                {
                    SwitchTestDataManager.DeleteInfo(info.Guid);                  
                }
                // Cleared after the loop, so no tick stays on a result that has just been deleted.
                infoHeaders.Clear();

                // The count is refreshed before Update so the list pages only over the results
                // that remain.
                lbItems.TotalItemCount = SwitchTestDataManager.GetCount();

                lbItems.Update();
            }
        }

        // Events
        private void DrawItem(Graphics g, LBItem lbItem)
        {
            Rectangle iRect = new Rectangle(lbItem.Rect.X, lbItem.Rect.Y, lbItem.Rect.Width - 10, lbItem.Rect.Height);

            SwitchInfo bindingInfo = lbItem.BindingContext as SwitchInfo;
            Font titleFont = lbItem.TextFont;
            Font textFont = lbItem.SecondTextFont;
            Brush b = lbItem.TextBrush;

            
            // 10 pixels are trimmed from the right of the row, and two equal columns share what
            // the tail image leaves. For example, a 540-wide row gives 530, and with a 30-wide
            // tail image each column is (530 - 30) / 2 = 250. The left column starts 4 pixels in,
            // the right one at Left + 250, and each text line takes half the row height.
            int columnWidth = (iRect.Width - lbItem.TailImage.Width) / 2;
            int height = iRect.Height / 2;

            // Name top left, operator bottom left, note top right and start date bottom right.
            g.DrawString(bindingInfo.Name, titleFont, b, new Rectangle(iRect.Left + 4, iRect.Top, columnWidth, height), ucGenericPageList<SwitchInfo, SwitchInfo>.MiddleLeftFormat);
            g.DrawString(bindingInfo.Operator, textFont, b, new Rectangle(iRect.Left + 4, iRect.Top + height, columnWidth, height), ucGenericPageList<SwitchInfo, SwitchInfo>.MiddleLeftFormat);
            g.DrawString(bindingInfo.Note, textFont, b, new Rectangle(iRect.Left + columnWidth, iRect.Top, columnWidth, height), ucGenericPageList<SwitchInfo, SwitchInfo>.MiddleRightFormat);
            g.DrawString(SelreFen.Application.Core.DateTimeEx.ToDateString(bindingInfo.StartTime), textFont, b, new Rectangle(iRect.Left + columnWidth, iRect.Top + height, columnWidth, height), ucGenericPageList<SwitchInfo, SwitchInfo>.MiddleRightFormat);
        }

        private List<object> GetData(int index, int count)
        {
            List<SwitchInfo> infos = SwitchTestDataManager.LoadHeadPage(index, count);
            // The list works on objects, so each header is passed on unchanged in a List<object>.
            return infos.ConvertAll<object>(delegate (SwitchInfo info) { return info; });
        }

        private void OnItemClicked(LBItem item)
        {            
            // A click on a row with no bound result does nothing.
            if (item.BindingContext != null)
            {
                SwitchInfo bindingInfo = item.BindingContext as SwitchInfo;

                // A row showing any image other than List_UnChecked counts as ticked, so clicking
                // it unticks it.
                if (item.TailImage == ImagesManager.List_UnChecked)
                {
                    item.TailImage = ImagesManager.List_Checked;

                    // Removing before adding keeps each result in the list at most once when its
                    // row is checked again (a row loaded again is a new object of that result).
                    infoHeaders.RemoveAll(i => i.Guid == bindingInfo.Guid);
                    infoHeaders.Add(bindingInfo);
                }
                else
                {
                    item.TailImage = ImagesManager.List_UnChecked;
                    infoHeaders.RemoveAll(i => i.Guid == bindingInfo.Guid);
                }
            }
        }

        private Image GetTailImage(LBItem item)
        {
            // A row loaded again (after scrolling or a delete) shows whether its result is ticked.
            SwitchInfo info = item.BindingContext as SwitchInfo;
            // The lookup is by Guid over the whole selection, so results ticked on other pages
            // keep their tick.
            return infoHeaders.Exists(i => i.Guid == info.Guid) ? ImagesManager.List_Checked : ImagesManager.List_UnChecked;
        }

    }
}
