namespace Garretor.Windows;

/// <summary>テーマのインターフェース</summary>
public interface ITheme
{
    /// <summary>theme.json を反映した後に呼ばれる初期化</summary>
    public void Init();
}
