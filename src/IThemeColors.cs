/*
 * Read-only colour and size settings that Theme.ResetTheme applies to each kind of control. A
 * theme class implements this beside ITheme, and any settable properties it gives these members
 * are what theme.json can override.
 */
using System.Drawing;

namespace Garretor.Windows;

/// <summary>テーマの色などの設定値</summary>
public interface IThemeColors
{
    public Color FormBackColor { get; }
    public Color FormForeColor { get; }
    public Color LabelBackColor { get; }
    public Color LabelForeColor { get; }
    public Color TextBackColor { get; }
    public Color TextForeColor { get; }
    /// <summary>
    /// Also used as the back colour of combo boxes, not only of read-only text boxes.
    /// </summary>
    public Color TextBackColor_Disable { get; }
    public Color ButtonBackColor { get; }
    public Color ButtonForeColor { get; }
    public Color ButtonBorderColor { get; }
    public int ButtonBorderSize { get; }
    public Color TableBackColor { get; }
    public Color TableHeaderBackColor { get; }
    public Color TableDataBackColor { get; }

    /// <summary>タイトルバーをダークモードにするか</summary>
    public bool IsDarkMode { get; }
}
