/*
 * Lists stored temperature control logging results in a paged list box and lets the user open one
 * or delete several. The list box pulls rows through GetData, paints them with DrawItem, takes
 * each row's right-hand icon from GetTailImage and reports taps to OnItemClicked. IsDeleteStyle
 * switches between browse mode, where a tap opens ResultDetailForm, and delete mode, where taps
 * tick rows into selectedItems and the bottom toolbar button deletes them after confirmation.
 */
using SYLAVIO.Core;
using SYLAVIO.Resources;
using SYLAVIO.UI.Components;
using SYLAVIO.Windows.Forms;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using SelreFen.Application.Core;

namespace SYLAVIO.Apps.TemperatureControlDataLogging
{
    public partial class ResultsForm : ucForm
    {
        /// <summary>
        /// Both toolbar buttons get DialogResult.None; the form's result is set only in
        /// TopButton_Tapped.
        /// </summary>
        public ResultsForm()
        {
            InitializeComponent();
            this.SuspendLayout();
            this.toolBar.TopButton.DialogResult = DialogResult.None;
            this.toolBar.TopButton.Tapped += new EventHandler(TopButton_Tapped);
            this.toolBar.TopButton.Image = ImagesManager.Back;

            this.toolBar.BottomButton.Image = ImagesManager.File_Delete;
            this.toolBar.BottomButton.DialogResult = DialogResult.None;
            this.toolBar.BottomButton.Tapped += new EventHandler(BottomButton_Tapped);
            this.btnDelete.Image = ImagesManager.File_DeleteMgr;
            // InitialListBox must run first so the IsDeleteStyle setter finds _listBox non-null
            // and applies the LeftRight style along with the browse-mode button visibility.
            InitialListBox();
            IsDeleteStyle = false;

            this.ResumeLayout(false);
        }

        /// <summary>
        /// In delete mode the back button only leaves delete mode, which clears the selection;
        /// otherwise it sets Cancel as the form's result.
        /// </summary>
        void TopButton_Tapped(object sender, EventArgs e)
        {
            if (IsDeleteStyle)
            {
                SuspendLayout();
                IsDeleteStyle = false;
                _listBox.Update();
                this.ResumeLayout();
            }
            else
            {
                DialogResult = DialogResult.Cancel;
            }
        }
        /// <summary>
        /// Built in code rather than by the designer; it stays null until InitialListBox runs,
        /// which is why the IsDeleteStyle setter checks it.
        /// </summary>
        private ucListBox _listBox = null;
        private void InitialListBox()
        {
            _listBox = new ucListBox(true);
            _listBox.GetData = this.GetData;
            _listBox.DrawItem = this.DrawItem;
            _listBox.OnItemClicked = this.OnItemClicked;
            _listBox.GetTailImage = this.GetTailImage;
            // At (0,60) with size 540×420 the list fills the 640×480 client area left of the
            // toolbar at x=540, down to the bottom edge (60+420=480).
            _listBox.Location = new Point(0, 60);
            _listBox.Size = new System.Drawing.Size(540, 420);
            _listBox.Visible = true;
            _listBox.TotalItemCount = TemControlDataManager.GetCount();
            _listBox.Parent = this;
        }
        /// <summary>
        /// Splits each row into a two-by-two grid beside the tail image: name top left, operator
        /// bottom left, note top right, start time bottom right. For example a 540×60 row with a
        /// 40-pixel tail image gives r.Width 530, w=(530−40)/2=245 and h=30.
        /// </summary>
        private void DrawItem(Graphics g, LBItem lbItem)
        {
            Rectangle r = new Rectangle(lbItem.Rect.X, lbItem.Rect.Y, lbItem.Rect.Width - 10, lbItem.Rect.Height);
            TemControlDataLoggingInfo info = lbItem.BindingContext as TemControlDataLoggingInfo;
            Font titleFont = lbItem.TextFont;
            Font textFont = lbItem.SecondTextFont;
            Brush textBrush = lbItem.TextBrush;
            int w = (r.Width - lbItem.TailImage.Width) / 2;
            int h = r.Height / 2;

            g.DrawString(info.Name, titleFont, textBrush,
                new Rectangle(r.Left+4, r.Top, w , h), ucGenericPageList<TemControlDataLoggingInfo,TemControlDataLoggingInfo>.MiddleLeftFormat);
            g.DrawString(info.Operator, textFont, textBrush,
                 new Rectangle(r.Left+4, r.Top + h, w , h), ucGenericPageList<TemControlDataLoggingInfo, TemControlDataLoggingInfo>.MiddleLeftFormat);
            g.DrawString(info.Note, textFont, textBrush,
                new Rectangle(r.Left +w, r.Top, w , h), ucGenericPageList<TemControlDataLoggingInfo, TemControlDataLoggingInfo>.MiddleRightFormat);
            g.DrawString(DateTimeEx.ToDateTimeString(info.StartTime, " "), textFont, textBrush,
                new Rectangle(r.Left + w, r.Top + h, w, h), ucGenericPageList<TemControlDataLoggingInfo, TemControlDataLoggingInfo>.MiddleRightFormat);
        }
        /// <summary>
        /// Returns one page starting at index; ConvertAll only changes the element type to object,
        /// the items stay the same instances.
        /// </summary>
        private List<object> GetData(int index, int count)
        {
            return TemControlDataManager.LoadInfos(index, count).ConvertAll<object>(info => info);
        }
        /// <summary>
        /// Cleared on every IsDeleteStyle change and after a delete; BottomButton_Tapped deletes
        /// exactly these results.
        /// </summary>
        List<TemControlDataLoggingInfo> selectedItems = new List<TemControlDataLoggingInfo>();
        /// <summary>
        /// In delete mode the tail image doubles as the check state. In browse mode the record is
        /// reloaded by Guid and shown modally, and the dialog is disposed once it closes.
        /// </summary>
        private void OnItemClicked(LBItem item)
        {
            if (IsDeleteStyle)
            {
                if (item.TailImage == ImagesManager.List_UnChecked)
                {
                    item.TailImage = ImagesManager.List_Checked;
                    selectedItems.Add(item.BindingContext as TemControlDataLoggingInfo);
                }
                else
                {
                    item.TailImage = ImagesManager.List_UnChecked;
                    // A row loaded again is a new object, so its result is found by its Guid.
                    selectedItems.RemoveAll(i => i.Guid == (item.BindingContext as TemControlDataLoggingInfo).Guid);
                }
            }
            else
            {
                TemControlDataLoggingInfo info = TemControlDataManager.LoadInfo((item.BindingContext as TemControlDataLoggingInfo).Guid);
                ResultDetailForm rd = new ResultDetailForm(info);
                rd.ShowDialog();
                rd.Dispose();
            }
        }
        /// <summary>
        /// Every row starts unchecked when delete mode is entered, which matches the selection
        /// being cleared in the IsDeleteStyle setter; a row loaded again shows whether its
        /// result is ticked.
        /// </summary>
        private Image GetTailImage(LBItem item)
        {
            if (IsDeleteStyle)
            {
                TemControlDataLoggingInfo info = item.BindingContext as TemControlDataLoggingInfo;
                return selectedItems.Exists(i => i.Guid == info.Guid) ? ImagesManager.List_Checked : ImagesManager.List_UnChecked;
            }
            return ImagesManager.DetailArrow;
        }
        private bool _isDeleteStyle = false;
        /// <summary>
        /// Delete mode shows the bottom confirm button, hides btnDelete and uses the CheckBox
        /// style; browse mode reverses this and uses LeftRight. Both branches clear selectedItems,
        /// so a selection never survives a mode change.
        /// </summary>
        private bool IsDeleteStyle
        {
            get { return _isDeleteStyle; }
            set 
            { 
                _isDeleteStyle = value; 
                if (_isDeleteStyle)
                {
                    this.toolBar.BottomButton.Visible = true;
                    this.btnDelete.Visible = false;
                    selectedItems.Clear();
                    if (_listBox != null)
                    {
                        _listBox.ItemStyle = ListItemStyle.CheckBox;
                        _listBox.Update();
                    }
                }
                else
                {
                    this.toolBar.BottomButton.Visible = false;
                    this.btnDelete.Visible = true;
                    selectedItems.Clear();
                    if (_listBox != null)
                    {
                        _listBox.ItemStyle = ListItemStyle.LeftRight;
                        _listBox.Update();
                    }
                }
            }
        }

        private void btnDeleteMgr_Tapped(object sender, EventArgs e)
        {
            IsDeleteStyle = true;
        }
        /// <summary>
        /// Does nothing with an empty selection or when the user cancels. Each selected result
        /// loses its record and its data and image files; the form then stays in delete mode with
        /// an empty selection.
        /// </summary>
        private void BottomButton_Tapped(object sender, EventArgs e)
        {
            if (selectedItems != null && selectedItems.Count > 0)
            {
                if (DialogResult.OK == IMessageBox.Show(StringsManager.GetString("DRADETO_Apps_AskToDeleteSelectItems"),
                    StringsManager.GetString("DRADETO_Applications_TemperatureControlDataLogging"),
                    MessageBoxButtons.OKCancel,
                    MessageBoxIcon.Exclamation))
                {
                    for (int i=0;i<selectedItems.Count;i++)
                    {
                        TemControlDataManager.DeleteInfo(selectedItems[i].Guid);
                        File.Delete(selectedItems[i].DataFilePath);
                        File.Delete(selectedItems[i].DataImagePath);
                    }
                    _listBox.TotalItemCount = TemControlDataManager.GetCount();
                    // The old position could lie past the end of the now shorter list, so
                    // scrolling restarts at the top.
                    _listBox.ScrollerPos = 0;
                    _listBox.Update();
                    selectedItems.Clear();
                }
            }
        }
    }
}
