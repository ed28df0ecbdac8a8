/*
 * Shows a modal message dialog mirroring MessageBox: every Show overload forwards to the
 * five-parameter Show, which sets the title, grows the form for long text, configures the buttons
 * and icon, then calls ShowDialog. The same three buttons serve every MessageBoxButtons layout as
 * positional slots. curButtons, written by SetButtonsStyle and read by ButtonClick, decides which
 * DialogResult each slot returns. Sizing must run before button and icon layout because both place
 * controls from the form's Width.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Garretor.Windows.Themes
{
  /// <summary>
  /// 消息对话框
  /// </summary>
  public class ThemeMessageBox : ThemeForm
  {
    private Label lblText;
    private Button btnYes;
    private Button btnNo;
    private Button btnCancel;
    private PictureBox picIcon;
    private Panel panel1;
    /// <summary>
    /// Holds the layout chosen by the last SetButtonsStyle call; ButtonClick reads it to translate
    /// a slot into a result.
    /// </summary>
    private MessageBoxButtons curButtons = MessageBoxButtons.OK;
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// 初始化消息对话框
    /// </summary>
    public ThemeMessageBox()
    {
      // Set before InitializeComponent so ApplyResources picks texts and sizes for this culture;
      // the change stays on the calling thread afterwards.
      System.Threading.Thread.CurrentThread.CurrentUICulture = Forms.FormExtensions.CurrentCulture;
      InitializeComponent();
    }

    private void ButtonClick(object sender, EventArgs e)
    {
      // Starting from Cancel means a button whose name the inner switch does not list for the
      // current layout still yields Cancel.
      DialogResult = DialogResult.Cancel;
      var btn = sender as Button;
      if (null != btn)
      {
        var name = btn.Name;
        switch (curButtons)
        {
          // In the OK layout the name is not checked, so every button returns OK.
          case MessageBoxButtons.OK:
            DialogResult = DialogResult.OK;
            break;
          case MessageBoxButtons.OKCancel:
            switch (name)
            {
              case "btnYes":
                DialogResult = DialogResult.OK;
                break;
              case "btnCancel":
                DialogResult = DialogResult.Cancel;
                break;
            }
            break;
          case MessageBoxButtons.AbortRetryIgnore:
            // Slots map by position: btnYes gives Abort, btnNo gives Retry, btnCancel gives
            // Ignore.
            switch (name)
            {
              case "btnYes":
                DialogResult = DialogResult.Abort;
                break;
              case "btnNo":
                DialogResult = DialogResult.Retry;
                break;
              case "btnCancel":
                DialogResult = DialogResult.Ignore;
                break;
            }
            break;
          case MessageBoxButtons.YesNoCancel:
            switch (name)
            {
              case "btnYes":
                DialogResult = DialogResult.Yes;
                break;
              case "btnNo":
                DialogResult = DialogResult.No;
                break;
              case "btnCancel":
                DialogResult = DialogResult.Cancel;
                break;
            }
            break;
          case MessageBoxButtons.YesNo:
            switch (name)
            {
              case "btnYes":
                DialogResult = DialogResult.Yes;
                break;
              case "btnNo":
                DialogResult = DialogResult.No;
                break;
            }
            break;
          case MessageBoxButtons.RetryCancel:
            switch (name)
            {
              case "btnYes":
                DialogResult = DialogResult.Retry;
                break;
              case "btnCancel":
                DialogResult = DialogResult.Cancel;
                break;
            }
            break;
        }
        // Closing the modal form makes ShowDialog return the DialogResult set above.
        Close();
      }
    }

    /// <summary>
    /// Sets texts and visibility for the layout and centres one- and two-button layouts on Width;
    /// three-button layouts keep their resource positions, and nothing here hides a button.
    /// </summary>
    private void SetButtonsStyle(MessageBoxButtons button)
    {
      curButtons = button;
      switch (button)
      {
        case MessageBoxButtons.OK:
          btnYes.Visible = true;
          btnYes.Text = ThemeResource.StrMsgBox_Ok;
          // Width 300 and a 75 px button put btnYes at x = 150 - 37 = 113.
          btnYes.Location = new Point(Width / 2 - btnYes.Width / 2, btnYes.Location.Y);
          break;
        case MessageBoxButtons.OKCancel:
          btnYes.Visible = true;
          btnCancel.Visible = true;
          btnYes.Text = ThemeResource.StrMsgBox_Ok;
          btnCancel.Text = ThemeResource.StrMsgBox_Cancel;
          // The pair sits 2 px either side of centre on btnYes's row: Width 300 and 75 px buttons
          // put the left one at 73 and the right one at 152.
          btnYes.Location = new Point(Width / 2 - btnYes.Width - 2, btnYes.Location.Y);
          btnCancel.Location = new Point(Width / 2 + 2, btnYes.Location.Y);
          break;
        case MessageBoxButtons.AbortRetryIgnore:
          btnYes.Visible = true;
          btnNo.Visible = true;
          btnCancel.Visible = true;
          btnYes.Text = ThemeResource.StrMsgBox_Abort;
          btnNo.Text = ThemeResource.StrMsgBox_Retry;
          btnCancel.Text = ThemeResource.StrMsgBox_Ignore;
          break;
        case MessageBoxButtons.YesNoCancel:
          btnYes.Visible = true;
          btnNo.Visible = true;
          btnCancel.Visible = true;
          btnYes.Text = ThemeResource.StrMsgBox_Yes;
          btnNo.Text = ThemeResource.StrMsgBox_No;
          btnCancel.Text = ThemeResource.StrMsgBox_Cancel;
          break;
        case MessageBoxButtons.YesNo:
          btnYes.Visible = true;
          btnNo.Visible = true;
          btnYes.Text = ThemeResource.StrMsgBox_Yes;
          btnNo.Text = ThemeResource.StrMsgBox_No;
          btnYes.Location = new Point(Width / 2 - btnYes.Width - 2, btnYes.Location.Y);
          btnNo.Location = new Point(Width / 2 + 2, btnYes.Location.Y);
          break;
        case MessageBoxButtons.RetryCancel:
          btnYes.Visible = true;
          btnCancel.Visible = true;
          btnYes.Text = ThemeResource.StrMsgBox_Retry;
          btnCancel.Text = ThemeResource.StrMsgBox_Cancel;
          btnYes.Location = new Point(Width / 2 - btnYes.Width - 2, btnYes.Location.Y);
          btnCancel.Location = new Point(Width / 2 + 2, btnYes.Location.Y);
          break;
      }
    }

    private void SetIcon(MessageBoxIcon icon)
    {
      Icon ico = null;
      switch (icon)
      {
        // MessageBoxIcon aliases share values: Stop and Error equal Hand, Warning equals
        // Exclamation, and Information equals Asterisk, so those are matched by these cases.
        case MessageBoxIcon.Hand:
          ico = SystemIcons.Hand;
          break;
        case MessageBoxIcon.Question:
          ico = SystemIcons.Question;
          break;
        case MessageBoxIcon.Exclamation:
          ico = SystemIcons.Exclamation;
          break;
        case MessageBoxIcon.Asterisk:
          ico = SystemIcons.Asterisk;
          break;
        default:
          if (icon == MessageBoxIcon.Stop || icon == MessageBoxIcon.Error)
          { ico = SystemIcons.Error; }
          else if (icon == MessageBoxIcon.Warning)
          { ico = SystemIcons.Warning; }
          else if (icon == MessageBoxIcon.Information)
          { ico = SystemIcons.Information; }
          break;
      }
      if (null != ico)
      {
        // The icon is drawn right-aligned and vertically centred in a bitmap the size of picIcon:
        // a 48x48 box and a 32x32 icon place it at (16, 8).
        Image img = new Bitmap(picIcon.Size.Width, picIcon.Size.Height);
        using Graphics gfx = Graphics.FromImage(img);
        using Bitmap icoBitmap = ico.ToBitmap();
        gfx.DrawImage(icoBitmap, picIcon.Size.Width - ico.Width, picIcon.Size.Height / 2 - ico.Height / 2);
        gfx.Flush();
        picIcon.Image = img;
      }
      else
      {
        // With no icon the box is hidden and the label takes its place, widened to the form width
        // less 20 px.
        picIcon.Image = null;
        picIcon.Visible = false;
        lblText.Location = picIcon.Location;
        lblText.Width = Width - 20;
      }
    }

    /// <summary>
    /// Puts the text in the label and, for more than 60 characters, estimates a block of roughly 20
    /// characters per line to every 7 lines, then grows the form, never shrinking it, by however
    /// much that block exceeds the label.
    /// </summary>
    private void SetTextWidth(String text)
    {
      lblText.Text = text;
      if (text != null && text.Length > 60)
      {
        // Length 140: 140 * 20 / 7 = 400, so side is 20, giving 20 characters per line over 140 /
        // 20 + 1 = 8 lines.
        double side = Math.Sqrt(text.Length * 20 / 7f);
        int width = (int)side, height = (int)(text.Length / side + 1);
        if (width < 0) width = 0;
        if (height < 0) height = 0;
        // Line width in pixels is measured from the first side characters; for lengths over 60
        // side stays below the length, so Substring is in range. Height becomes the line count
        // times one measured line height.
        Size size = TextRenderer.MeasureText(text.Substring(0, width), this.Font);
        width = size.Width;
        height *= size.Height;
        if (width > lblText.Width)
          this.Width += width - lblText.Width;
        if (height > lblText.Height)
          this.Height += height - lblText.Height;
      }
    }

    /// <summary>
    /// 弹出消息对话框
    /// </summary>
    /// <param name="text">消息内容</param>
    public DialogResult Show(string text)
    {
      // Every shorter overload fills the missing owner, caption, buttons or icon with null, OK or
      // None.
      return Show(null, text, null, MessageBoxButtons.OK, MessageBoxIcon.None);
    }

    /// <summary>
    /// 弹出消息对话框
    /// </summary>
    /// <param name="text">消息内容</param>
    /// <param name="button">对话框按钮</param>
    public DialogResult Show(string text, MessageBoxButtons button)
    {
      return Show(null, text, null, button, MessageBoxIcon.None);
    }

    /// <summary>
    /// 弹出消息对话框
    /// </summary>
    /// <param name="text">消息内容</param>
    /// <param name="button">对话框按钮</param>
    /// <param name="icon">对话框图标</param>
    public DialogResult Show(string text, MessageBoxButtons button, MessageBoxIcon icon)
    {
      return Show(null, text, null, button, icon);
    }

    /// <summary>
    /// 弹出消息对话框
    /// </summary>
    /// <param name="owner">对话框所属窗体</param>
    /// <param name="text">消息内容</param>
    public DialogResult Show(IWin32Window owner, string text)
    {
      return Show(owner, text, null, MessageBoxButtons.OK, MessageBoxIcon.None);
    }

    /// <summary>
    /// 弹出消息对话框
    /// </summary>
    /// <param name="owner">对话框所属窗体</param>
    /// <param name="text">消息内容</param>
    /// <param name="button">对话框按钮</param>
    public DialogResult Show(IWin32Window owner, string text, MessageBoxButtons button)
    {
      return Show(owner, text, null, button, MessageBoxIcon.None);
    }

    /// <summary>
    /// 弹出消息对话框
    /// </summary>
    /// <param name="owner">对话框所属窗体</param>
    /// <param name="text">消息内容</param>
    /// <param name="button">对话框按钮</param>
    /// <param name="icon">对话框图标</param>
    public DialogResult Show(IWin32Window owner, string text, MessageBoxButtons button, MessageBoxIcon icon)
    {
      return Show(owner, text, null, button, icon);
    }

    /// <summary>
    /// 弹出消息对话框
    /// </summary>
    /// <param name="text">消息内容</param>
    /// <param name="caption">对话框标题</param>
    public DialogResult Show(string text, string caption)
    {
      return Show(null, text, caption, MessageBoxButtons.OK, MessageBoxIcon.None);
    }

    /// <summary>
    /// 弹出消息对话框
    /// </summary>
    /// <param name="text">消息内容</param>
    /// <param name="caption">对话框标题</param>
    /// <param name="button">对话框按钮</param>
    public DialogResult Show(string text, string caption, MessageBoxButtons button)
    {
      return Show(null, text, caption, button, MessageBoxIcon.None);
    }

    /// <summary>
    /// 弹出消息对话框
    /// </summary>
    /// <param name="text">消息内容</param>
    /// <param name="caption">对话框标题</param>
    /// <param name="button">对话框按钮</param>
    /// <param name="icon">对话框图标</param>
    public DialogResult Show(string text, string caption, MessageBoxButtons button, MessageBoxIcon icon)
    {
      return Show(null, text, caption, button, icon);
    }

    /// <summary>
    /// 弹出消息对话框
    /// </summary>
    /// <param name="owner">对话框所属窗体</param>
    /// <param name="text">消息内容</param>
    /// <param name="caption">对话框标题</param>
    /// <param name="button">对话框按钮</param>
    /// <param name="icon">对话框图标</param>
    public DialogResult Show(IWin32Window owner = null, string text = null, string caption = null, MessageBoxButtons button = MessageBoxButtons.OK, MessageBoxIcon icon = MessageBoxIcon.None)
    {
      Text = caption;
      // Order matters: SetTextWidth may change Width, which SetButtonsStyle and SetIcon use for
      // placement.
      SetTextWidth(text);
      SetButtonsStyle(button);
      SetIcon(icon);
      // Without an owner, ShowDialog uses the currently active window as its owner.
      if (null == owner)
      { return ShowDialog(); }
      else
      { return ShowDialog(owner); }
    }


    /// <summary>
    /// Disposes the components container only when called through Dispose rather than the
    /// finalizer, then calls the base implementation.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Loads the text, position and size of each control from the resources for the current UI
    /// culture, wires all three buttons to ButtonClick, and makes Enter press btnYes and Escape
    /// press btnCancel.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ThemeMessageBox));
      this.lblText = new System.Windows.Forms.Label();
      this.btnYes = new System.Windows.Forms.Button();
      this.btnNo = new System.Windows.Forms.Button();
      this.btnCancel = new System.Windows.Forms.Button();
      this.picIcon = new System.Windows.Forms.PictureBox();
      this.panel1 = new System.Windows.Forms.Panel();
      ((System.ComponentModel.ISupportInitialize)(this.picIcon)).BeginInit();
      this.panel1.SuspendLayout();
      this.SuspendLayout();
      // 
      // lblText
      // 
      resources.ApplyResources(this.lblText, "lblText");
      this.lblText.Name = "lblText";
      // 
      // btnYes
      // 
      resources.ApplyResources(this.btnYes, "btnYes");
      this.btnYes.Name = "btnYes";
      this.btnYes.UseVisualStyleBackColor = true;
      this.btnYes.Click += new System.EventHandler(this.ButtonClick);
      // 
      // btnNo
      // 
      resources.ApplyResources(this.btnNo, "btnNo");
      this.btnNo.Name = "btnNo";
      this.btnNo.UseVisualStyleBackColor = true;
      this.btnNo.Click += new System.EventHandler(this.ButtonClick);
      // 
      // btnCancel
      // 
      resources.ApplyResources(this.btnCancel, "btnCancel");
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.UseVisualStyleBackColor = true;
      this.btnCancel.Click += new System.EventHandler(this.ButtonClick);
      // 
      // picIcon
      // 
      resources.ApplyResources(this.picIcon, "picIcon");
      this.picIcon.Name = "picIcon";
      this.picIcon.TabStop = false;
      // 
      // panel1
      // 
      resources.ApplyResources(this.panel1, "panel1");
      this.panel1.Controls.Add(this.lblText);
      this.panel1.Controls.Add(this.picIcon);
      this.panel1.Name = "panel1";
      // 
      // ThemeMessageBox
      // 
      this.AcceptButton = this.btnYes;
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.btnCancel;
      this.Controls.Add(this.panel1);
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this.btnNo);
      this.Controls.Add(this.btnYes);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "ThemeMessageBox";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.TopMost = true;
      ((System.ComponentModel.ISupportInitialize)(this.picIcon)).EndInit();
      this.panel1.ResumeLayout(false);
      this.ResumeLayout(false);

    }
  }
}
