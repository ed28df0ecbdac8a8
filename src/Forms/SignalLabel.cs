/*
 * Declares a Windows Forms label subclass that adds no behavior beyond the standard Label.
 */
namespace Garretor.Windows.Forms
{
    public class SignalLabel : System.Windows.Forms.Label
    {
        public SignalLabel()
        {
        }
    }
}
