using System.Drawing;
using Xunit;

// Forms and Theme.CurrentTheme are shared state: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Garretor.Windows.Tests
{
    /// <summary>
    /// A caller's theme, with a distinct colour in every member and settable properties for
    /// theme.json. Init records FormBackColor as it is then.
    /// </summary>
    public class TestTheme : ITheme, IThemeColors
    {
        public Color FormBackColor { get; set; } = Color.FromArgb(255, 1, 1, 1);
        public Color FormForeColor { get; set; } = Color.FromArgb(255, 2, 2, 2);
        public Color LabelBackColor { get; set; } = Color.FromArgb(255, 3, 3, 3);
        public Color LabelForeColor { get; set; } = Color.FromArgb(255, 4, 4, 4);
        public Color TextBackColor { get; set; } = Color.FromArgb(255, 5, 5, 5);
        public Color TextForeColor { get; set; } = Color.FromArgb(255, 6, 6, 6);
        public Color TextBackColor_Disable { get; set; } = Color.FromArgb(255, 7, 7, 7);
        public Color ButtonBackColor { get; set; } = Color.FromArgb(255, 8, 8, 8);
        public Color ButtonForeColor { get; set; } = Color.FromArgb(255, 9, 9, 9);
        public Color ButtonBorderColor { get; set; } = Color.FromArgb(255, 10, 10, 10);
        public int ButtonBorderSize { get; set; } = 1;
        public Color TableBackColor { get; set; } = Color.FromArgb(255, 11, 11, 11);
        public Color TableHeaderBackColor { get; set; } = Color.FromArgb(255, 12, 12, 12);
        public Color TableDataBackColor { get; set; } = Color.FromArgb(255, 13, 13, 13);
        public bool IsDarkMode { get; set; } = true;

        public Color? BackColorAtInit { get; private set; }

        public void Init()
        {
            BackColorAtInit = FormBackColor;
        }
    }
}
