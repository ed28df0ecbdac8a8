/*
 * Raises Click only when the mouse is released at least Interval milliseconds after being pressed,
 * and fills the background left to right with a vertical gradient while it is held. OnMouseDown
 * starts a Stopwatch and a worker that, about every 5 ms, marshals ChangeBackground onto the UI
 * thread. OnMouseUp reads the clock, cancels the worker and clears the fill, so it relies on a
 * press having set _sw and _worker first.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Threading;
using System.Windows.Forms;

namespace Garretor.Windows.Forms
{
  /// <summary>
  /// 延迟按钮，放开鼠标才触发点击事件，调用过程的过程中，会出现背景色的渐变动画效果
  /// </summary>
  public class DelayButton : Button
  {
    /// <summary>
    /// 渐变颜色的上部分
    /// </summary>
    [Browsable(true), Category("Garretor"), Description("表示渐变颜色的上部分，默认为正规绿色")]
    public Color GradientUpColor { get; set; } = Color.Green;

    /// <summary>
    /// 渐变颜色的下部分
    /// </summary>
    [Browsable(true), Category("Garretor"), Description("表示渐变颜色的下部分，默认为高亮绿色")]
    public Color GradientDownColor { get; set; } = Color.LightGreen;

    /// <summary>
    /// 执行的时间间隔，当小于这个时间后放开鼠标，则不触发点击事件
    /// </summary>
    [Browsable(true), Category("Garretor"), DefaultValue(0), Description("表示延迟多久才触发按钮事件，默认0，单位毫秒")]
    public Int32 Interval { get; set; } = 0;
    private Stopwatch _sw;
    /// <summary>
    /// A new worker is created on every press and loops until it is cancelled; _sw is read by that
    /// loop through Invoke.
    /// </summary>
    private BackgroundWorker _worker;

    public DelayButton() : base()
    {
    }


    private void DoWork(object sender, DoWorkEventArgs e)
    {
      while (true)
      {
        //线程里有等待
        Thread.Sleep(5);
        // Checked after each sleep, so a cancel from OnMouseUp ends the loop within about one
        // tick.
        if (_worker.CancellationPending)
        {
          break;
        }
        else
        {
          // Drawn on the UI thread, and not after a release there has cleared the fill.
          Invoke(new Action(() =>
          {
            if (!_worker.CancellationPending)
              ChangeBackground(_sw.ElapsedMilliseconds);
          }));
        }
      }
    }

    /// <summary>
    /// Left empty so the Click that Button raises on an ordinary release is swallowed; OnMouseUp
    /// calls base.OnClick directly instead.
    /// </summary>
    protected override void OnClick(EventArgs e)
    {
    }

    protected override void OnMouseDown(MouseEventArgs mevent)
    {
      _worker = new BackgroundWorker();
      _worker.WorkerSupportsCancellation = true;
      _worker.DoWork += new DoWorkEventHandler(DoWork);
      _sw = new Stopwatch();
      _sw.Start();
      _worker.RunWorkerAsync();
      base.OnMouseDown(mevent);
    }

    protected override void OnMouseUp(MouseEventArgs mevent)
    {
      _sw.Stop();
      // With Interval 500, a 320 ms hold raises nothing; with Interval 0 every release clicks.
      if (_sw.ElapsedMilliseconds >= Interval)
      {
        base.OnClick(new EventArgs());
      }
      base.OnMouseUp(mevent);
      // CancelAsync only sets a flag; the loop exits at its next check.
      _worker.CancelAsync();
      ResumeBackground();
    }


    private void ChangeBackground(long elapsedMilliseconds)
    {
      // A zero or negative Interval means no animation, and it keeps the division below from
      // dividing by zero.
      if (Interval <= 0)
      {
        return;
      }
      //时间超过要求后，自动矫正下
      if (elapsedMilliseconds > Interval)
      {
        elapsedMilliseconds = Interval;
      }
      //计算每过毫秒后，移动的宫格，水平中计算
      long x = this.Width * elapsedMilliseconds / Interval;
      //构建画布
      Image img = new Bitmap(Width, Height);
      using LinearGradientBrush brush = new LinearGradientBrush(new PointF(0, 0), new PointF(0, Height), GradientUpColor, GradientDownColor);
      using Graphics gfx = Graphics.FromImage(img);
      // Width 100, Interval 400: after 100 ms the fill is 25 px wide; after 600 ms elapsed is
      // clamped to 400 and the fill covers all 100.
      gfx.FillRectangle(brush, new RectangleF(0, 0, x, Height));
      //设定画布
      Image old = BackgroundImage;
      BackgroundImage = img;
      // The previous frame is disposed only after the new one has replaced it.
      old?.Dispose();
    }

    private void ResumeBackground()
    {
      //使用默认背景
      Image old = BackgroundImage;
      BackgroundImage = null;
      old?.Dispose();
    }

  }
}
