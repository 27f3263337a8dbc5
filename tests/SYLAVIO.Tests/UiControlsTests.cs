/*
 * Drives the touch controls without showing a form: a keypad number box, a list box that pulls its
 * rows through a GetData callback, a table with merged cells, an options row, and a message box
 * left unanswered. Each test builds one control, sets it up through public members or
 * FormDriver.Call, and checks what the control computed from that input.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SYLAVIO.UI.Components;
using SYLAVIO.Windows.Forms;
using Xunit;

namespace SYLAVIO.Tests
{
    public class UiControlsTests
    {
        /// <summary>
        /// With limits 90..254 and one decimal, typing 255 then OK is refused, and Value stays 220.
        /// Backspace and 4 give 254, then '.5' gives 254.5 and the extra digit 6 is dropped. OK is
        /// refused again because 254.5 &gt; 254. The second minus cancels the first, so the entry
        /// is 90, which OK accepts and shows as 90.0.
        /// </summary>
        [Fact]
        public void NumericBoxTakesOkOnlyWithinItsLimitsRoundedToDecimals()
        {
            using (NumericBox box = new NumericBox())
            {
                box.LowLimit = 90;
                box.HighLimit = 254;
                box.Decimals = 1;
                box.Value = 220;
                foreach (string key in new[] { "C", "2", "5", "5", "OK" })
                    box.Press(key);
                Assert.Equal(DialogResult.None, box.DialogResult);
                Assert.Equal(220, box.Value);

                foreach (string key in new[] { "←", "4", ".", "5", "6", "OK" })
                    box.Press(key);
                Assert.Equal("254.5", box.EnteredText);
                Assert.Equal(DialogResult.None, box.DialogResult);

                foreach (string key in new[] { "C", "-", "9", "0", "-", "OK" })
                    box.Press(key);
                Assert.Equal(DialogResult.OK, box.DialogResult);
                Assert.Equal(90, box.Value);
                Assert.Equal("90.0", box.ValueText);
            }
        }

        /// <summary>
        /// At this size the list shows 7 rows. A scroller position of 5 is pulled back to 3 = 10 −
        /// 7, and only rows 3..9 are asked for. Later updates ask 0+7 and, with 2 items, 0+2.
        /// Setting properties alone asks nothing, so each record comes from an Update.
        /// </summary>
        [Fact]
        public void ListBoxAsksOnlyForRowsThatExistAndKeepsThemUntilUpdate()
        {
            List<string> asked = new List<string>();
            using (ucListBox list = new ucListBox())
            {
                list.Size = new Size(540, 420);
                list.GetData = (index, count) =>
                {
                    asked.Add(index + "+" + count);
                    return Enumerable.Range(index, count).Select(i => (object)i).ToList();
                };
                list.GetTailImage = item => SYLAVIO.Resources.ImagesManager.List_UnChecked;
                list.TotalItemCount = 10;
                list.ScrollerPos = 5;
                list.Update();
                Assert.Equal(3, list.ScrollerPos);

                list.ScrollerPos = 0;
                list.Update();
                list.TotalItemCount = 2;
                list.Update();
                Assert.Equal(new[] { "3+7", "0+7", "0+2" }, asked);
            }
        }

        /// <summary>
        /// The columns are 100 wide. Column 2 is covered by the merge into row[1], so text and
        /// colour written there land on row[1] and column 2 stays empty. The body height is 40 + 35
        /// = 75, with the 'head' row counted as body.
        /// </summary>
        [Fact]
        public void TableWritesIntoACoveredCellGoToTheMergedCell()
        {
            using (ucTable table = new ucTable())
            {
                for (int i = 0; i < 4; i++)
                    table.AddColumn(string.Empty, 100);
                table.AddRow(40, "head");
                TableRow row = table.AddRow(35, "INT", "", "", "");
                table.MergeCells(row[1], 1, 2);
                table.SetCellText(row.Number, 2, "12.5");
                table.SetTableCellColor(row.Number, 2, Color.Red);

                Assert.Equal("12.5", row[1].Text);
                Assert.Equal(Color.Red, row[1].ForeColor);
                Assert.Equal(string.Empty, row[2].Text);
                Assert.Equal(75, table.TotalHeight - table.ColumnHeadHeight);
            }
        }

        /// <summary>
        /// A mouse-down at x = 500 followed by a double-click counts as one tap. That single tap
        /// moves the selection from ON to OFF, index 1.
        /// </summary>
        [Fact]
        public void OptionsRowTakesASecondTapAsOneMoreTap()
        {
            using (ucListOptionsItem item = new ucListOptionsItem())
            {
                int taps = 0;
                item.OptionsTexts = new[] { "ON", "OFF" };
                item.Tapped += (s, e) => taps++;
                FormDriver.Call(item, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 500, 20, 0));
                FormDriver.Call(item, "OnDoubleClick", System.EventArgs.Empty);
                Assert.Equal(1, taps);
                Assert.Equal(1, item.SelectedIndex);
            }
        }

        /// <summary>
        /// Given the last argument 300 and no answer, Show returns Cancel rather than OK.
        /// </summary>
        [Fact]
        public void MessageBoxLeftUnansweredDoesNotAnswerOk()
        {
            Assert.Equal(DialogResult.Cancel, IMessageBox.Show("Stop the test?", "Power Quality",
                MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, 300));
        }
    }
}
