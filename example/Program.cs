/*
 * Sets a dark theme as the current one, then builds a single themed window with a label, a
 * read-only text box, a selectable button and a hold-to-press button, and runs it. The theme is
 * assigned first because the themed form and the read-only text box take their colours from
 * Theme.CurrentTheme when they load or are set up.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Garretor.Windows;
using Garretor.Windows.Forms;
using Garretor.Windows.Themes;

namespace Example
{
    /// <summary>
    /// The caller's own theme. Its properties are settable, so theme.json in the working
    /// directory can override them.
    /// </summary>
    public class DarkTheme : ITheme, IThemeColors
    {
        public Color FormBackColor { get; set; } = Color.FromArgb(45, 45, 48);
        public Color FormForeColor { get; set; } = Color.Gainsboro;
        public Color LabelBackColor { get; set; } = Color.FromArgb(45, 45, 48);
        public Color LabelForeColor { get; set; } = Color.White;
        public Color TextBackColor { get; set; } = Color.FromArgb(30, 30, 30);
        public Color TextForeColor { get; set; } = Color.White;
        public Color TextBackColor_Disable { get; set; } = Color.FromArgb(62, 62, 66);
        public Color ButtonBackColor { get; set; } = Color.FromArgb(63, 63, 70);
        public Color ButtonForeColor { get; set; } = Color.White;
        public Color ButtonBorderColor { get; set; } = Color.SteelBlue;
        /// <summary>
        /// Buttons become flat with a border this many pixels wide, drawn in ButtonBorderColor.
        /// </summary>
        public int ButtonBorderSize { get; set; } = 1;
        public Color TableBackColor { get; set; } = Color.FromArgb(30, 30, 30);
        public Color TableHeaderBackColor { get; set; } = Color.FromArgb(63, 63, 70);
        public Color TableDataBackColor { get; set; } = Color.FromArgb(37, 37, 38);
        public bool IsDarkMode { get; set; } = true;

        public void Init()
        {
            Console.WriteLine("Theme ready: form back colour " + FormBackColor);
        }
    }

    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            // As the tests expect, this assignment reads theme.json from the working directory
            // into the settable properties and then calls Init, so Init prints the colour after
            // any override.
            Theme.CurrentTheme = new DarkTheme();

            var form = new ThemeForm { Text = "Garretor.Windows example", ClientSize = new Size(320, 170) };
            var label = new SignalLabel { Text = "Hold the green button for a second.", Location = new Point(12, 12), AutoSize = true };
            var textBox = new TextBox { Text = "read-only", Location = new Point(12, 40), Width = 290 };
            // This has to follow the theme assignment. The box stays enabled but becomes read-only
            // and leaves the tab order, coloured with the current theme's TextBackColor_Disable
            // and TextForeColor.
            Theme.SetTextBoxDisable(textBox);
            var selectable = new SelectableButton { Text = "Selectable", Location = new Point(12, 76), Size = new Size(140, 30) };
            // Click fires only after the button has been held for Interval, here about a second. A
            // shorter press raises no Click.
            var delay = new DelayButton { Text = "Hold to ask", Interval = 1000, Location = new Point(162, 76), Size = new Size(140, 30) };
            delay.Click += (s, e) =>
            {
                // Show returns the DialogResult of the pressed button, so for YesNoCancel it is
                // Yes, No or Cancel.
                var result = new ThemeMessageBox().Show("Save the changes?", "Example", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                Console.WriteLine("DialogResult: " + result);
            };
            form.Controls.AddRange(new Control[] { label, textBox, selectable, delay });
            Application.Run(form);
        }
    }
}
