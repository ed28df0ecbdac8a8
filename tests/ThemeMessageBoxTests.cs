/*
 * Tests ThemeMessageBox as a user sees it. Each test shows the modal box and, from its Shown
 * event, queues a click on one named button, so Show returns as if that button were pressed. The
 * tests cover the returned DialogResult, how btnYes, btnNo and btnCancel are relabelled and hidden
 * for each MessageBoxButtons set, and the layout for long text and a missing icon.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Garretor.Windows.Themes;
using Xunit;

namespace Garretor.Windows.Tests
{
    public class ThemeMessageBoxTests
    {
        /// <summary>
        /// Shows the box through <paramref name="show"/> and presses the named button once it is
        /// shown, as a user would. Returns the result and the names of the buttons that were shown.
        /// </summary>
        private static DialogResult ShowAndPress(ThemeMessageBox box, Func<ThemeMessageBox, DialogResult> show, string button, out string[] shown)
        {
            string[] visible = null;
            box.Shown += (s, e) =>
            {
                // The names are read in Shown, once the box has set which buttons are visible.
                // They are sorted so the set compares without regard to order.
                visible = box.Controls.OfType<Button>().Where(b => b.Visible).Select(b => b.Name).OrderBy(n => n).ToArray();
                // BeginInvoke queues the click to run after Shown returns, on the dialog's own
                // message loop.
                box.BeginInvoke(new Action(((Button)box.Controls[button]).PerformClick));
            };
            var result = show(box);
            shown = visible;
            return result;
        }

        [Fact]
        public void ShowReturnsThePressedButton()
        {
            var result = ShowAndPress(new ThemeMessageBox(), b => b.Show("Save the changes?", "Example", MessageBoxButtons.YesNo), "btnNo", out _);

            Assert.Equal(DialogResult.No, result);
        }

        [Fact]
        public void EachButtonSetShowsItsTextsAndReturnsTheResultOfEachButton()
        {
            // btnYes holds the first choice in every set. btnNo is used only for No and Retry, and
            // btnCancel only for Cancel and Ignore. OK and Retry therefore both sit in btnYes when
            // they come first.
            var cases = new (MessageBoxButtons Set, (string Name, string Text, DialogResult Result)[] Buttons)[]
            {
                (MessageBoxButtons.OK, new[] { ("btnYes", "OK", DialogResult.OK) }),
                (MessageBoxButtons.OKCancel, new[] { ("btnYes", "OK", DialogResult.OK), ("btnCancel", "Cancel", DialogResult.Cancel) }),
                (MessageBoxButtons.AbortRetryIgnore, new[] { ("btnYes", "Abort", DialogResult.Abort), ("btnNo", "Retry", DialogResult.Retry), ("btnCancel", "Ignore", DialogResult.Ignore) }),
                (MessageBoxButtons.YesNoCancel, new[] { ("btnYes", "Yes", DialogResult.Yes), ("btnNo", "No", DialogResult.No), ("btnCancel", "Cancel", DialogResult.Cancel) }),
                (MessageBoxButtons.YesNo, new[] { ("btnYes", "Yes", DialogResult.Yes), ("btnNo", "No", DialogResult.No) }),
                (MessageBoxButtons.RetryCancel, new[] { ("btnYes", "Retry", DialogResult.Retry), ("btnCancel", "Cancel", DialogResult.Cancel) }),
            };
            foreach (var c in cases)
            {
                foreach (var button in c.Buttons)
                {
                    // A new box is used for each press because each Show closes the box. Its texts
                    // are still read before using disposes it.
                    using (var box = new ThemeMessageBox())
                    {
                        var result = ShowAndPress(box, b => b.Show("text", c.Set), button.Name, out var shown);

                        // The set is paired with the result so that a failure names the button set
                        // that went wrong.
                        Assert.Equal((c.Set, button.Result), (c.Set, result));
                        Assert.Equal(button.Text, box.Controls[button.Name].Text);
                        Assert.Equal(c.Buttons.Select(b => b.Name).OrderBy(n => n), shown);
                    }
                }
            }
        }

        [Fact]
        public void LongTextWidensTheBoxAndNoIconGivesTheLabelTheIconsPlace()
        {
            // A box that is never shown keeps its designed width, which the short-text box must
            // keep too.
            var designWidth = new ThemeMessageBox().Width;
            var shortBox = new ThemeMessageBox();
            ShowAndPress(shortBox, b => b.Show("Short text.", "caption", MessageBoxButtons.OK, MessageBoxIcon.Information), "btnYes", out _);
            var longBox = new ThemeMessageBox();
            // 400 characters and no icon: the box must grow wider than its design width yet keep
            // the label inside the client area.
            ShowAndPress(longBox, b => b.Show(new string('x', 400), "caption"), "btnYes", out _);

            var icon = (PictureBox)shortBox.Controls.Find("picIcon", true)[0];
            Assert.Equal(designWidth, shortBox.Width);
            Assert.NotNull(icon.Image);
            Assert.True(longBox.Width > designWidth, longBox.Width + " > " + designWidth);
            var label = longBox.Controls.Find("lblText", true)[0];
            var noIcon = (PictureBox)longBox.Controls.Find("picIcon", true)[0];
            Assert.False(noIcon.Visible);
            // With the icon hidden, the label moves into the place the icon had.
            Assert.Equal(noIcon.Location, label.Location);
            Assert.True(label.Right <= longBox.ClientSize.Width, label.Right + " <= " + longBox.ClientSize.Width);
        }
    }
}
