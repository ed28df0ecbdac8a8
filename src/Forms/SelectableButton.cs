using System.Windows.Forms;

namespace Garretor.Windows.Forms
{
    /// <summary>
    /// A button that stays selected when clicked: a CheckBox shown as a button. It is no Button
    /// subclass, so Theme.SetTheme gives it its own branch.
    /// </summary>
    public class SelectableButton : CheckBox
    {
        public SelectableButton()
        {
            Appearance = Appearance.Button;
        }
    }
}
