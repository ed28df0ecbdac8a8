using System.Globalization;

namespace Garretor.Windows.Forms
{
    /// <summary>
    /// Settings shared by the library's forms.
    /// </summary>
    public static class FormExtensions
    {
        /// <summary>
        /// The culture that ThemeMessageBox uses for its texts and layout. It starts as the current
        /// UI culture.
        /// </summary>
        public static CultureInfo CurrentCulture { get; set; } = CultureInfo.CurrentUICulture;
    }
}
