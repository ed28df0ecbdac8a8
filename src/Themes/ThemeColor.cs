using System.Drawing;

namespace Garretor.Windows.Themes
{
  /// <summary>
  /// theme.json に書かれた一つの色 {"A": 255, "R": 30, "G": 30, "B": 30}
  /// </summary>
  public class ThemeColor
  {
    public int A { get; set; }
    public int R { get; set; }
    public int G { get; set; }
    public int B { get; set; }

    public Color ToColor()
    {
      return Color.FromArgb(A, R, G, B);
    }
  }
}
