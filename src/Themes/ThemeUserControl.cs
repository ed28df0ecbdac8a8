/*
 * A user control that themes itself when it loads: it takes Theme.CurrentTheme, stores it in
 * ThisTheme and colours itself and its children with it. The current theme must also implement
 * IThemeColors, or the cast throws.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Garretor.Windows.Themes
{
  /// <summary>
  /// 读取时应用当前主题的用户控件
  /// </summary>
  public class ThemeUserControl : UserControl, IThemeController
  {
    public ITheme ThisTheme { get; set; }

    /// <summary>
    /// Applies Theme.CurrentTheme. With no current theme nothing changes.
    /// </summary>
    public void ResetTheme()
    {
      if (Theme.CurrentTheme == null) return;
      ThisTheme = Theme.CurrentTheme;
      Theme.ResetTheme(this, (IThemeColors)ThisTheme);
    }

    public void SetFont(Font font)
    {
      Theme.SetFont(this, font);
    }

    protected override void OnLoad(EventArgs e)
    {
      // Theming comes before base.OnLoad, so Load handlers already see the themed colours.
      ResetTheme();
      base.OnLoad(e);
    }
  }
}
