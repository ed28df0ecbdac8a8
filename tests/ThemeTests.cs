/*
 * Tests the Theme helpers on real WinForms controls. Switching the current theme reads theme.json
 * from the working directory into the theme's settable properties before Init runs and before
 * ChangedThemeEvent fires. ResetTheme colours each kind of control from the IThemeColors it is
 * given, while ThemeUserControl and the disabled text box use Theme.CurrentTheme. SetFont reaches
 * every descendant, and SetTextBoxDisable and SetTextBoxEnable switch a text box between a
 * read-only look that counts clicks in Tag and an editable one.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Garretor.Windows.Forms;
using Garretor.Windows.Themes;
using Xunit;

namespace Garretor.Windows.Tests
{
    public class ThemeTests
    {
        /// <summary>Sets Theme.CurrentTheme with the given theme.json in the working directory.</summary>
        private static void SwitchTheme(ITheme theme, string json)
        {
            var old = Directory.GetCurrentDirectory();
            var dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "theme.json"), json);
            // The temporary directory is the working directory only while the theme is assigned,
            // because that assignment is when theme.json is read.
            Directory.SetCurrentDirectory(dir);
            try
            {
                Theme.CurrentTheme = theme;
            }
            finally
            {
                // Restoring the directory in finally keeps later tests in the original directory
                // even if the theme throws, and removes the temporary directory.
                Directory.SetCurrentDirectory(old);
                Directory.Delete(dir, true);
            }
        }

        internal static void RaiseMouse(Control control, string method)
        {
            // OnMouseDown and OnMouseUp are protected on Control, so reflection calls them
            // directly with a left click at (1, 1), without any window message.
            typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(control, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0) });
        }

        [Fact]
        public void SwitchingThemeAppliesThemeJsonBeforeInitAndRaisesTheEvent()
        {
            var theme = new TestTheme();
            ITheme raised = null;
            Theme.ChangedThemeEventHandle handler = t => raised = t;
            Theme.ChangedThemeEvent += handler;
            try
            {
                // The file mixes a line comment the reader must skip, a colour in ThemeColor's A,
                // R, G, B form, and a plain integer.
                SwitchTheme(theme, "{\n // dark\n \"FormBackColor\": {\"A\": 255, \"R\": 30, \"G\": 40, \"B\": 50},\n \"ButtonBorderSize\": 3\n}");
            }
            finally
            {
                Theme.ChangedThemeEvent -= handler;
            }

            // BackColorAtInit is captured inside Init, so finding 30, 40, 50 there shows the file
            // was applied before Init ran.
            Assert.Equal(Color.FromArgb(255, 30, 40, 50), theme.BackColorAtInit);
            Assert.Equal(3, theme.ButtonBorderSize);
            Assert.Same(theme, raised);
            Assert.Same(theme, Theme.CurrentTheme);

            // Assigning null is ignored and the previous theme stays current.
            Theme.CurrentTheme = null;
            Assert.Same(theme, Theme.CurrentTheme);
        }

        [Fact]
        public void FractionalNumberInThemeJsonStopsTheKeysAfterIt()
        {
            var theme = new TestTheme();
            // Reading stops at the fractional 1.5. ButtonBorderSize before it becomes 2,
            // FormBackColor after it keeps its default of 1, 1, 1, and Init still runs.
            SwitchTheme(theme, "{\"ButtonBorderSize\": 2, \"Ratio\": 1.5, \"FormBackColor\": {\"A\": 255, \"R\": 9, \"G\": 9, \"B\": 9}}");

            Assert.Equal(2, theme.ButtonBorderSize);
            Assert.Equal(Color.FromArgb(255, 1, 1, 1), theme.FormBackColor);
            Assert.NotNull(theme.BackColorAtInit);
        }

        [Fact]
        public void ThemingAFormColoursEachKindOfControl()
        {
            var current = new TestTheme();
            Theme.CurrentTheme = current;
            // colors differs from current, so each assertion shows which theme a control took: the
            // argument to ResetTheme or Theme.CurrentTheme.
            var colors = new TestTheme { FormBackColor = Color.Navy, TableBackColor = Color.FromArgb(0, 30, 30, 30), ButtonBorderSize = 2 };

            var label = new SignalLabel();
            var text = new TextBox();
            var disabledText = new TextBox { Enabled = false };
            var combo = new ComboBox();
            var button = new DelayButton();
            var selectable = new SelectableButton();
            var grid = new DataGridView();
            var groupLabel = new Label();
            var group = new GroupBox();
            group.Controls.Add(groupLabel);
            var tableButton = new Button();
            var table = new TableLayoutPanel();
            table.Controls.Add(tableButton);
            var panelLabel = new Label();
            var panel = new Panel();
            panel.Controls.Add(panelLabel);
            var userControl = new ThemeUserControl();
            var innerForm = new Form { TopLevel = false };
            var form = new ThemeForm();
            form.Controls.AddRange(new Control[] { label, text, disabledText, combo, button, selectable, grid, group, table, panel, userControl, innerForm });

            Theme.ResetTheme(form, colors);

            Assert.Equal(Color.Navy, form.BackColor);
            Assert.Equal(colors.LabelBackColor, label.BackColor);
            Assert.Equal(colors.LabelForeColor, groupLabel.ForeColor);
            Assert.Equal(colors.TextBackColor, text.BackColor);
            Assert.Equal(colors.TextForeColor, text.ForeColor);
            // Disabled in a dark theme: the read-only look in the current theme's colours.
            Assert.True(disabledText.Enabled && disabledText.ReadOnly && !disabledText.TabStop);
            Assert.Equal(current.TextBackColor_Disable, disabledText.BackColor);
            // A combo box takes TextBackColor_Disable, not TextBackColor.
            Assert.Equal(colors.TextBackColor_Disable, combo.BackColor);
            Assert.Equal(colors.ButtonBackColor, button.BackColor);
            Assert.Equal(FlatStyle.Flat, button.FlatStyle);
            // Buttons, including one nested in a TableLayoutPanel, become flat with colors' border
            // size and border colour.
            Assert.Equal(2, button.FlatAppearance.BorderSize);
            Assert.Equal(colors.ButtonBorderColor, tableButton.FlatAppearance.BorderColor);
            Assert.Equal(colors.ButtonForeColor, selectable.ForeColor);
            // TableBackColor has alpha 0 here, yet the grid background comes out opaque as 255,
            // 30, 30, 30.
            Assert.Equal(Color.FromArgb(255, 30, 30, 30), grid.BackgroundColor);
            Assert.Equal(colors.TableHeaderBackColor, grid.ColumnHeadersDefaultCellStyle.BackColor);
            Assert.Equal(colors.TableDataBackColor, grid.RowsDefaultCellStyle.BackColor);
            // A GroupBox takes TextForeColor, while the label inside it still gets the label
            // colours.
            Assert.Equal(colors.TextForeColor, group.ForeColor);
            Assert.Equal(colors.TableBackColor, table.BackColor);
            Assert.Equal(colors.LabelBackColor, panelLabel.BackColor);
            // A Panel and a non-top-level inner Form take FormBackColor, Navy here, just as the
            // form does.
            Assert.Equal(Color.Navy, panel.BackColor);
            Assert.Equal(Color.Navy, innerForm.BackColor);
            // A ThemeUserControl applies the current theme itself.
            Assert.Equal(current.FormBackColor, userControl.BackColor);
            Assert.Same(current, userControl.ThisTheme);

            // The dark title bar goes through dwmapi.
            Theme.SetTitleMode(form.Handle, true);
            // The form is never shown, so it is disposed here to free the handle that reading
            // form.Handle created.
            form.Dispose();
        }

        [Fact]
        public void ThemeFormAppliesTheCurrentThemeWhenItLoads()
        {
            var current = new TestTheme();
            Theme.CurrentTheme = current;
            var label = new Label();
            using (var form = new ThemeForm())
            {
                form.Controls.Add(label);
                form.Show();
                // Show raises Load, where ThemeForm applies the current theme; DoEvents then runs
                // the pending messages before the checks.
                Application.DoEvents();

                Assert.Same(current, form.ThisTheme);
                Assert.Equal(current.FormBackColor, form.BackColor);
                Assert.Equal(current.LabelForeColor, label.ForeColor);
            }
        }

        [Fact]
        public void LoadThemeThemesAUserControl()
        {
            var current = new TestTheme();
            Theme.CurrentTheme = current;
            var button = new Button();
            var ctrl = new ThemeUserControl();
            ctrl.Controls.Add(button);

            // LoadTheme applies CurrentTheme to a control that is not a form, and to its children.
            Theme.LoadTheme(ctrl);

            Assert.Equal(current.FormBackColor, ctrl.BackColor);
            Assert.Equal(current.FormForeColor, ctrl.ForeColor);
            Assert.Equal(current.ButtonBackColor, button.BackColor);
        }

        [Fact]
        public void SetFontReachesEveryDescendant()
        {
            var label = new Label();
            var panel = new Panel();
            panel.Controls.Add(label);
            IThemeController form = new ThemeForm();
            ((Form)form).Controls.Add(panel);
            var font = new Font(FontFamily.GenericSansSerif, 15f);

            // The same Font instance must reach every level, as the Same assertions check.
            form.SetFont(font);

            Assert.Same(font, ((Form)form).Font);
            Assert.Same(font, panel.Font);
            Assert.Same(font, label.Font);
        }

        [Fact]
        public void TextBoxDisableCountsClicksAndEnableMakesItEditable()
        {
            var current = new TestTheme();
            Theme.CurrentTheme = current;
            var text = new TextBox();
            var form = new Form();
            form.Controls.Add(text);

            Theme.SetTextBoxDisable(text);
            Assert.True(text.ReadOnly);
            Assert.False(text.TabStop);
            Assert.Equal(current.TextBackColor_Disable, text.BackColor);
            Assert.Equal(current.TextForeColor, text.ForeColor);

            RaiseMouse(text, "OnMouseDown");
            RaiseMouse(text, "OnMouseDown");
            // Each mouse down on the read-only box adds one to Tag, which starts unset, so two
            // presses give 2.
            Assert.Equal(2, text.Tag);

            Theme.SetTextBoxEnable(text);
            Assert.False(text.ReadOnly);
            Assert.True(text.TabStop);
            Assert.Equal(current.TextBackColor, text.BackColor);
            RaiseMouse(text, "OnMouseDown");
            // Once the box is enabled again, clicks are no longer counted and Tag stays 2.
            Assert.Equal(2, text.Tag);
            form.Dispose();
        }
    }
}
