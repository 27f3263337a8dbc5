/*
 * Shows saved power-quality results as a paged list where the user ticks rows and then deletes the
 * ticked ones with the toolbar's bottom button. The list box pulls pages through GetData, paints
 * rows through DrawItem and asks GetTailImage for each row's tick mark, while OnItemClicked flips
 * that mark and keeps infoHeaders in step with it. After a confirmed delete, the item count is
 * read again from PowerQualityDataManager so the list shrinks to the results that remain. The
 * Title property sets the title bar text before the form is shown.
 */
using SYLAVIO.Resources;
using SYLAVIO.UI.Components;
using SYLAVIO.Windows.Forms;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace SYLAVIO.Apps.PowerQuality
{
    public partial class ResultDeleteForm : ucForm
    {
        /// <summary>
        /// The list box is created with the field and is given its handlers, bounds and parent in
        /// the constructor.
        /// </summary>
        ucListBox lbItems = new ucListBox();

        /// <summary>
        /// The results ticked for deletion; OnItemClicked adds and removes entries, and
        /// OnDelete_Click deletes every entry in it and empties it.
        /// </summary>
        List<PowerInfo> infoHeaders = new List<PowerInfo>();

        public ResultDeleteForm()
        {
            InitializeComponent();

            this.SuspendLayout();

            // The list box calls back into this form for each row: GetData for pages of results,
            // DrawItem to paint, GetTailImage for the tick and OnItemClicked on a tap.
            lbItems.GetData           = new ucListBox.GetDataHandler(GetData);
            lbItems.DrawItem          = new ucListBox.DrawItemHandler(DrawItem);
            lbItems.OnItemClicked     = new ucListBox.OnItemClickedHandler(OnItemClicked);
            lbItems.GetTailImage      = new ucListBox.GetTailImageHandler(GetTailImage);

            // The bounds fill the space under the 60-pixel title area and left of the toolbar at x
            // 540: 540 wide and 480 − 60 = 420 high in the 640 × 480 client area.
            lbItems.Location = new Point(0, 60);
            lbItems.Size     = new Size(540, 420);
            lbItems.Visible  = true;
            // The count is read here once and then again after each delete, so the list only
            // changes length at those two points.
            lbItems.TotalItemCount = PowerQualityDataManager.GetCount();
            lbItems.Parent   = this;

            // With DialogResult None, tapping the bottom button sets no result on the dialog and
            // only runs OnDelete_Click, so the user can delete several times before leaving.
            toolBar.BottomButton.DialogResult = DialogResult.None;
            toolBar.BottomButton.Tapped += OnDelete_Click;
            toolBar.BottomButton.Image = ImagesManager.File_Delete;

            this.ResumeLayout(false);
        }

        /// <summary>
        /// Deletes each ticked result by its Guid, but only after the user confirms. On Cancel the
        /// ticks are left as they are.
        /// </summary>
        void OnDelete_Click(object sender, EventArgs e)
        {
            if (IMessageBox.Show(StringsManager.GetString("DRADETO_Applications_MsgAskToDeleteResultsSelected"), StringsManager.GetString("DRADETO_Applications_PowerQuality"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
            {
                List<Guid> guidsDeleteItems = new List<Guid>();
                // When nothing is ticked the loop does nothing, but the list is still cleared,
                // recounted and updated.
                foreach (PowerInfo info in infoHeaders)
                {
                    PowerQualityDataManager.DeleteInfo(info.Guid);
                }
                // Emptying the list makes every row that is reloaded after the delete show
                // unticked.
                infoHeaders.Clear();

                lbItems.TotalItemCount = PowerQualityDataManager.GetCount();
                lbItems.Update();
            }
        }

        void DrawItem(Graphics g, LBItem lbItem)
        {
            Rectangle rect = new Rectangle(lbItem.Rect.X, lbItem.Rect.Y, lbItem.Rect.Width - 10, lbItem.Rect.Height);
            PowerInfo info = lbItem.BindingContext as PowerInfo;
            Font firstTextFont = lbItem.TextFont;
            Font secondTextFont = lbItem.SecondTextFont;
            Brush textBrush = lbItem.TextBrush;

            int width = (rect.Width - lbItem.TailImage.Width) / 2;
            int height = rect.Height / 2;

            Image img = info.IsPassed ? ImagesManager.Task_Passed : ImagesManager.Task_NotPassed;

            // The mark is placed its own width plus a fixed 36 pixels left of the narrowed right
            // edge, 3 pixels below the row top.
            GraphicsHelper.DrawImageWithDefaultColorKey(g, img, new Rectangle(rect.Left + rect.Width - img.Width - 36, rect.Top + 3, img.Width, img.Height),
                new Rectangle(0, 0, img.Width, img.Height));

            g.DrawString(info.Name, firstTextFont, textBrush,
                new Rectangle(rect.Left + 4, rect.Top, width, height),
                ucGenericPageList<PowerInfo, PowerInfo>.MiddleLeftFormat);

            g.DrawString(info.Operator, secondTextFont, textBrush,
                new Rectangle(rect.Left + 4, rect.Top + height, width, height),
                ucGenericPageList<PowerInfo, PowerInfo>.MiddleLeftFormat);

            // The note box is narrowed by the mark's width plus 3 pixels, which leaves room on the
            // top line for the mark.
            g.DrawString(info.Note, secondTextFont, textBrush,
                new Rectangle(rect.Left + width, rect.Top, width - img.Width - 3, height),
                ucGenericPageList<PowerInfo, PowerInfo>.MiddleRightFormat);

            g.DrawString(SelreFen.Application.Core.DateTimeEx.ToDateString(info.StartTime), secondTextFont, textBrush,
                new Rectangle(rect.Left + width, rect.Top + height, width, height),
                ucGenericPageList<PowerInfo, PowerInfo>.MiddleRightFormat);
        }

        /// <summary>
        /// Passes index and count straight to LoadHeadPage and casts each result to object, as the
        /// list box handler type requires.
        /// </summary>
        List<object> GetData(int index, int count)
        {
            return PowerQualityDataManager.LoadHeadPage(index, count).ConvertAll(info => (object)info);
        }

        /// <summary>
        /// Toggles the tick on a row. Rows with no bound result are ignored.
        /// </summary>
        void OnItemClicked(LBItem item)
        {
            if (item.BindingContext != null)
            {
                PowerInfo info = item.BindingContext as PowerInfo;
                // The tail image shows whether a row is ticked; GetTailImage gives a row loaded
                // again the tick its result has in infoHeaders.
                if(item.TailImage == ImagesManager.List_UnChecked)
                {
                    item.TailImage = ImagesManager.List_Checked;
                    // Any existing entry of that result (a row reloaded is a new object) is
                    // removed before adding, so a result is never listed twice.
                    infoHeaders.RemoveAll(i => i.Guid == info.Guid);
                    infoHeaders.Add(info);
                }
                else
                {
                    item.TailImage = ImagesManager.List_UnChecked;
                    infoHeaders.RemoveAll(i => i.Guid == info.Guid);
                }
            }
        }

        /// <summary>
        /// A row loaded again (after scrolling or a delete) shows whether its result is ticked.
        /// </summary>
        Image GetTailImage(LBItem item)
        {
            PowerInfo info = item.BindingContext as PowerInfo;
            // A result that is not in infoHeaders shows unticked, and this includes every result
            // after a delete has cleared the list.
            return infoHeaders.Exists(i => i.Guid == info.Guid) ? ImagesManager.List_Checked : ImagesManager.List_UnChecked;
        }
    }
}
