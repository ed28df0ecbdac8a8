using System.Drawing;
using System.Windows.Forms;

namespace Garretor.Windows;

/// <summary>テーマを操作可能なコントローラーのインターフェース</summary>
public interface IThemeController
{
    /// <summary>適用済みのテーマ</summary>
    public ITheme ThisTheme { get; set; }

    /// <summary>テーマを初期化</summary>
    public void ResetTheme();

    /// <summary>テキストのフォントを設定</summary>
    public void SetFont(Font font);
}
