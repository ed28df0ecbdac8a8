/*
 * Applies a selected color theme to WinForms forms, user controls and their child controls.
 * Setting CurrentTheme stores the theme, overwrites its writable properties with values from a
 * theme.json in the working directory, calls Init, then raises ChangedThemeEvent. The ResetTheme
 * overloads color a form or user control itself and call SetTheme, which walks the child controls
 * and picks colors by control type; forms also get a dark or light title bar through DWM. In dark
 * mode, disabled text boxes become enabled but read-only so they keep theme colors. A click
 * counter kept in Tag lets SetTextBoxEnable balance the caret hides.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Windows.Forms;
using Garretor.Windows.Forms;
using Garretor.Windows.Themes;

namespace Garretor.Windows
{
    public class Theme
    {
        /// <summary>
        /// Static backing field for CurrentTheme, null until a non-null theme is assigned;
        /// SetTextBoxDisable and SetTextBoxEnable fall back to fixed system colors while it is
        /// null.
        /// </summary>
        private static ITheme currentTheme;

        /// <summary>
        /// Desktop Window Manager call used only by SetTitleMode to switch the title bar between
        /// dark and light.
        /// </summary>
        [DllImport("dwmapi.dll")]
        public static extern int DwmSetWindowAttribute(IntPtr hwnd, int attr, ref int attrValue, int attrSize);

        public static readonly int DWMWA_USE_IMMERSIVE_DARK_MODE = 20;

        public delegate void ChangedThemeEventHandle(ITheme theme);
        /// <summary>
        /// Raised by the CurrentTheme setter with the new theme, after the theme.json overrides and
        /// Init have run.
        /// </summary>
        public static event ChangedThemeEventHandle ChangedThemeEvent;


        public static ITheme CurrentTheme
        {
            get
            {
                return currentTheme;
            }
            set
            {
                // A null assignment is silently ignored: the previous theme stays and no event is
                // raised.
                if (value == null) return;
                currentTheme = value;

                // theme setting 値を更新
                LoadThemeSetting();

                // Init runs after LoadThemeSetting, so it works on values already overridden from
                // theme.json.
                currentTheme.Init();
                if (ChangedThemeEvent != null)
                    ChangedThemeEvent(value);
            }
        }

        /// <summary>
        /// theme setting 値を更新
        /// </summary>
        private static void LoadThemeSetting()
        {
            // Any failure (unreadable file, invalid JSON, a value of the wrong type for its
            // property) is written to debug output and ends the load; properties set before the
            // failure keep their new values.
            try
            {
                // The file is looked up in the process's current working directory, which need not
                // be the executable's folder.
                var path = Directory.GetCurrentDirectory();
                if (currentTheme != null && !string.IsNullOrEmpty(path))
                {
                    var filename = Path.Combine(path, "theme.json");
                    // Without the file the theme keeps the values its own type provides.
                    if (File.Exists(filename))
                    {
                        string json = File.ReadAllText(filename);
                        using JsonDocument doc = JsonDocument.Parse(json,
                                           new JsonDocumentOptions
                                           {
                                               CommentHandling = JsonCommentHandling.Skip
                                           });
                        // Reflection uses the runtime type of the theme, so properties of the
                        // concrete class are found, not only those declared on ITheme.
                        var properties = currentTheme.GetType().GetProperties();
                        JsonElement ele = doc.RootElement;
                        foreach (JsonProperty prop in ele.EnumerateObject())
                        {
                            JsonElement valEle = prop.Value;
                            // Example: "FormBackColor": {...} matches because the lower-cased key
                            // contains "color", so the object is deserialized to ThemeColor and
                            // applied. An object under any other key, and strings, booleans and
                            // arrays, are skipped.
                            if (valEle.ValueKind == JsonValueKind.Object && prop.Name.ToLower().IndexOf("color") != -1)
                            {
                                var themeColor = JsonSerializer.Deserialize<ThemeColor>(valEle.ToString());
                                SetColorByName(properties, prop.Name, themeColor);
                            }
                            else if (valEle.ValueKind == JsonValueKind.Number)
                            {
                                // Example: "ButtonBorderSize": 2 sets that property to 2. A number
                                // that is not a 32-bit integer, such as 1.5, makes GetInt32 throw,
                                // which skips all remaining keys.
                                int intVal = valEle.GetInt32();
                                SetIntByName(properties, prop.Name, intVal);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message + "\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Keys must equal property names exactly, including case; unmatched keys do nothing. If
        /// the matched property is not a Color, SetValue throws and LoadThemeSetting's catch ends
        /// the load.
        /// </summary>
        private static void SetColorByName(PropertyInfo[] properties, string name, ThemeColor color)
        {
            foreach (var property in properties)
            {
                if (property.CanWrite && property.Name == name)
                {
                    property.SetValue(currentTheme, color.ToColor());
                }
            }
        }
        /// <summary>
        /// Same exact-name match as SetColorByName, for int properties such as border sizes.
        /// </summary>
        private static void SetIntByName(PropertyInfo[] properties, string name, int intVal)
        {
            foreach (var property in properties)
            {
                if (property.CanWrite && property.Name == name)
                {
                    property.SetValue(currentTheme, intVal);
                }
            }
        }


        /// <summary>
        /// サブフォームやUserControlにテーマを反映させる
        /// </summary>
        public static void LoadTheme(IThemeController ctrl)
        {
            // The controller applies the theme itself; this method adds no behavior of its own.
            ctrl.ResetTheme();
        }

        /// <summary>
        /// Form Title の色を変更
        /// </summary>
        /// <param name="hwnd"></param>
        /// <param name="isDark"></param>
        public static void SetTitleMode(IntPtr hwnd, bool isDark)
        {
            // The value goes by reference with a size of 4 bytes, the size of an int.
            int mode = isDark ? 1 : 0; // 1: dark mode, 0: light

            // 0x14 = DWMWA_USE_IMMERSIVE_DARK_MODE
            DwmSetWindowAttribute(hwnd, DWMWA_USE_IMMERSIVE_DARK_MODE, ref mode, 4);
        }


        /// <summary>
        /// Formにテーマを反映
        /// </summary>
        /// <param name="form"></param>
        /// <param name="themeColors"></param>
        public static void ResetTheme(Form form, IThemeColors themeColors)
        {
            try
            {
                // The form's own colors are set before its children, which SetTheme then overrides
                // by type.
                form.BackColor = themeColors.FormBackColor;
                form.ForeColor = themeColors.FormForeColor;
                SetTheme(form, themeColors);

                // Reading Handle would create the window handle, so the title bar is only updated
                // for forms that already have one; otherwise ResetTheme must be called again after
                // creation.
                if (form.IsHandleCreated)
                {
                    SetTitleMode(form.Handle, themeColors.IsDarkMode);
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message + "\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// UserControlにテーマを反映
        /// </summary>
        /// <param name="userControl"></param>
        /// <param name="themeColors"></param>
        public static void ResetTheme(UserControl userControl, IThemeColors themeColors)
        {
            try
            {
                // Same as the Form overload, but with no title bar step.
                userControl.BackColor = themeColors.FormBackColor;
                userControl.ForeColor = themeColors.FormForeColor;
                SetTheme(userControl, themeColors);
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message + "\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// テーマ（色など）をを各コントロールに設定
        /// </summary>
        public static void SetTheme(Control control, IThemeColors themeColors)
        {
            try
            {
                // Only direct children are handled here, and exactly one branch of the chain
                // applies to each child. Labels, text boxes, combo boxes, buttons and grids are
                // not descended into.
                foreach (Control child in control.Controls)
                {
                    if (child is Label)
                    {
                        child.BackColor = themeColors.LabelBackColor;
                        child.ForeColor = themeColors.LabelForeColor;
                    }
                    else if (child is TextBox)
                    {
                        var txt = (TextBox)child;
                        txt.ForeColor = themeColors.TextForeColor;
                        txt.BorderStyle = BorderStyle.Fixed3D;
                        if (txt.Enabled)
                        {
                            txt.BackColor = themeColors.TextBackColor;
                        }
                        else
                        {
                            txt.BackColor = themeColors.TextBackColor_Disable;
                            // In light mode a disabled text box stays truly disabled. In dark mode
                            // SetTextBoxDisable recolors it from CurrentTheme rather than from the
                            // themeColors passed in.
                            if (themeColors.IsDarkMode)
                            {
                                SetTextBoxDisable(txt);
                            }
                        }
                    }
                    else if (child is ComboBox)
                    {
                        // Combo boxes always get the disabled text background, whatever their
                        // Enabled state.
                        child.BackColor = themeColors.TextBackColor_Disable;
                        child.ForeColor = themeColors.TextForeColor;
                    }
                    else if (child is Button)
                    {
                        var btn = (Button)child;
                        btn.BackColor = themeColors.ButtonBackColor;
                        btn.ForeColor = themeColors.ButtonForeColor;
                        btn.FlatStyle = FlatStyle.Flat;
                        btn.FlatAppearance.BorderSize = themeColors.ButtonBorderSize;
                        btn.FlatAppearance.BorderColor = themeColors.ButtonBorderColor;
                    }
                    else if (child is SelectableButton)
                    {
                        child.BackColor = themeColors.ButtonBackColor;
                        child.ForeColor = themeColors.ButtonForeColor;
                    }
                    else if (child is DataGridView)
                    {
                        var dg = (DataGridView)child;
                        // A fully transparent table color is made opaque with the same RGB.
                        // Example: ARGB (0, 30, 30, 30) becomes (255, 30, 30, 30).
                        if (themeColors.TableBackColor.A == 0)
                        {
                            var tableBackColor = Color.FromArgb(255,
                                themeColors.TableBackColor.R,
                                themeColors.TableBackColor.G,
                                themeColors.TableBackColor.B);
                            dg.BackgroundColor = tableBackColor;
                            dg.BackColor = tableBackColor;
                        }
                        else
                        {
                            dg.BackgroundColor = themeColors.TableBackColor;
                            dg.BackColor = themeColors.TableBackColor;
                        }
                        dg.ForeColor = themeColors.FormForeColor;
                        // While header visual styles are on, the header cell colors set below are
                        // not used.
                        dg.EnableHeadersVisualStyles = false;
                        dg.ColumnHeadersDefaultCellStyle.BackColor = themeColors.TableHeaderBackColor;
                        dg.ColumnHeadersDefaultCellStyle.ForeColor = themeColors.FormForeColor;
                        // Row headers share the data-cell color rather than the column-header
                        // color.
                        dg.RowHeadersDefaultCellStyle.BackColor = themeColors.TableDataBackColor;
                        dg.RowHeadersDefaultCellStyle.ForeColor = themeColors.FormForeColor;
                        dg.RowsDefaultCellStyle.BackColor = themeColors.TableDataBackColor;
                    }
                    else if (child is GroupBox) // 特殊コントロールは先にしておくこと。
                    {
                        var gb = (GroupBox)child;
                        gb.ForeColor = themeColors.TextForeColor;

                        // Only the group box text color changes; its background stays as it was,
                        // and its children are themed recursively.
                        if (gb.HasChildren)
                        {
                            SetTheme(gb, themeColors);
                        }
                    }
                    else if (child is TableLayoutPanel)
                    {
                        var tlp = (TableLayoutPanel)child;
                        // Unlike the grid branch, the table color is used as-is, alpha included.
                        tlp.BackColor = themeColors.TableBackColor;
                        tlp.ForeColor = themeColors.FormForeColor;

                        if (tlp.HasChildren)
                        {
                            SetTheme(tlp, themeColors);
                        }
                    }
                    else if (child is ThemeForm) // Form && UserControlの継承クラスは先にやっておくこと
                    {
                        var ctrl = (ThemeForm)child;
                        // Theme-aware forms and user controls apply their own theme instead of the
                        // themeColors passed in here.
                        ctrl.ResetTheme();
                    }
                    else if (child is Form) // Form && UserControlの継承クラスは先にやっておくこと
                    {
                        var frm = (Form)child;
                        ResetTheme(frm, themeColors);
                    }
                    else if (child is ThemeUserControl) // Form && UserControlの継承クラスは先にやっておくこと
                    {
                        var ctrl = (ThemeUserControl)child;
                        ctrl.ResetTheme();
                    }
                    else // Panelかその他はここできままとめ
                    {
                        // Fallback for panels and other containers: form colors, then recursion
                        // into any children.
                        child.BackColor = themeColors.FormBackColor;
                        child.ForeColor = themeColors.FormForeColor;

                        if (child.HasChildren)
                        {
                            SetTheme(child, themeColors);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception stops the remaining siblings at this level. Each recursive call has
                // its own catch, so an error inside a nested container only stops that container.
                Debug.WriteLine(ex.Message + "\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Controlsフォントをセットする。
        /// </summary>
        /// <param name="control"></param>
        /// <param name="font"></param>
        public static void SetFont(Control control, Font font)
        {
            try
            {
                // Sets the font on this control and then on each descendant, depth first. Because
                // each call catches its own exceptions, a failing child does not stop its
                // siblings.
                control.Font = font;
                foreach (Control child in control.Controls)
                {
                    SetFont(child, font);
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message + "\n" + ex.StackTrace);
            }
        }

        [DllImport("user32")]
        private static extern bool HideCaret(IntPtr hWnd);

        [DllImport("user32")]
        private static extern bool ShowCaret(IntPtr hWnd);

        /// <summary>
        /// MouseDown handler attached by SetTextBoxDisable. It moves focus to the parent and hides
        /// the caret on each click. Tag counts those hides: null becomes 1, then 2, and so on; a
        /// non-integer Tag is left unchanged.
        /// </summary>
        private static void TextBox_MouseDown(object sender, MouseEventArgs e)
        {
            var textBox = sender as TextBox;
            if (textBox != null)
            {
                textBox.Parent.Focus(); /// フォーカスを動かしてカーソルを見えなくする
                HideCaret(textBox.Handle);
                if (textBox.Tag == null)
                    textBox.Tag = 1;
                else
                {
                    int cnt;
                    if (int.TryParse(textBox.Tag.ToString(), out cnt))
                    {
                        textBox.Tag = cnt + 1;
                    }
                }
            }
        }


        /// <summary>
        /// 無効状態でもForgroundColorを固定する。（入力不可：readOnlyにしておく必要があるよ）
        /// </summary>
        /// <param name="textBox"></param>
        public static void SetTextBoxDisable(TextBox textBox)
        {
            // Keeps the box enabled so its colors stay, while ReadOnly, TabStop and the arrow
            // cursor stop typing, tabbing in and the text cursor look.
            textBox.Enabled = true;
            textBox.ReadOnly = true;
            textBox.TabStop = false;
            textBox.Cursor = Cursors.Default;
            // Each call adds another subscription, so calling this twice makes one click count
            // twice in Tag.
            textBox.MouseDown += TextBox_MouseDown;

            // Requires CurrentTheme to implement IThemeColors; otherwise the cast throws, and
            // nothing here catches it.
            textBox.BackColor = CurrentTheme == null ? Color.Gray : ((IThemeColors)CurrentTheme).TextBackColor_Disable;
            textBox.ForeColor = CurrentTheme == null ? Color.Black : ((IThemeColors)CurrentTheme).TextForeColor;

        }

        /// <summary>
        /// 有効状態でBackColorを設定する。
        /// </summary>
        /// <param name="textBox"></param>
        public static void SetTextBoxEnable(TextBox textBox)
        {
            textBox.Enabled = true;
            textBox.ReadOnly = false;
            textBox.TabStop = true;
            textBox.Cursor = Cursors.IBeam;
            // Removes one subscription added by SetTextBoxDisable.
            textBox.MouseDown -= TextBox_MouseDown;

            // Win32 caret hides accumulate, so each counted HideCaret needs its own ShowCaret.
            // Example: Tag 3 gives this call plus three in the loop, four in all. Tag is not reset
            // afterwards.
            ShowCaret(textBox.Handle);
            if (textBox.Tag != null)
            {
                int cnt;
                if (int.TryParse(textBox.Tag.ToString(), out cnt))
                {
                    for (int i = 0; i < cnt; i++)
                    {
                        ShowCaret(textBox.Handle);
                    }
                }
            }
            // Only BackColor is restored; ForeColor keeps whatever was set before.
            textBox.BackColor = CurrentTheme == null ? SystemColors.Window : ((IThemeColors)CurrentTheme).TextBackColor;
        }
    }
}
