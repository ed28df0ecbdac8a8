/*
 * Tests DelayButton's hold-to-click behaviour by raising mouse events through reflection and
 * pumping messages so the button's timer can tick. A release before Interval gives no Click and a
 * hold past it gives one. The progress fill, shown as BackgroundImage, is cleared on release, is
 * redrawn on the UI thread, and each replaced image is disposed.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Garretor.Windows.Forms;
using Xunit;

namespace Garretor.Windows.Tests
{
    public class DelayButtonTests
    {
        // The button's thread runs its messages, as Application.Run does, until the condition holds.
        private static bool Pump(Func<bool> condition, int milliseconds)
        {
            var sw = Stopwatch.StartNew();
            do
            {
                // DoEvents runs the timer ticks queued on this thread; without it the fill would
                // never be drawn.
                Application.DoEvents();
                Thread.Sleep(5);
            } while (!condition() && sw.ElapsedMilliseconds < milliseconds);
            // The condition is checked once more so that one which became true on the last pass is
            // still reported.
            return condition();
        }

        [Fact]
        public void ClickOnlyAfterIntervalAndReleaseClearsTheFill()
        {
            var button = new DelayButton { Interval = 600, Width = 100, Height = 30 };
            button.CreateControl();
            var clicks = 0;
            button.Click += (s, e) => clicks++;

            ThemeTests.RaiseMouse(button, "OnMouseDown");
            // 450 ms is short of the 600 ms Interval, so the fill must appear while no Click has
            // fired yet.
            Assert.True(Pump(() => button.BackgroundImage != null, 450), "fill drawn while held");
            ThemeTests.RaiseMouse(button, "OnMouseUp");
            Assert.Equal(0, clicks);

            ThemeTests.RaiseMouse(button, "OnMouseDown");
            // Holds for 700 ms, past the 600 ms Interval, by pumping with a condition that never
            // becomes true.
            Pump(() => false, 700);
            ThemeTests.RaiseMouse(button, "OnMouseUp");
            Assert.Equal(1, clicks);
            Assert.Null(button.BackgroundImage);
            // Pumps again to show that no late tick puts the fill back after the release.
            Pump(() => false, 50);
            Assert.Null(button.BackgroundImage);
        }

        [Fact]
        public void FillIsDrawnOnTheButtonsThreadAndAReplacedFillIsDisposed()
        {
            var button = new DelayButton { Interval = 600, Width = 100, Height = 30 };
            button.CreateControl();
            var drawnOnOtherThread = false;
            Image first = null;
            button.BackgroundImageChanged += (s, e) =>
            {
                // InvokeRequired is true only when the handler runs off the thread that created
                // the button.
                drawnOnOtherThread |= button.InvokeRequired;
                first = first ?? button.BackgroundImage;
            };

            ThemeTests.RaiseMouse(button, "OnMouseDown");
            Assert.True(Pump(() => first != null && button.BackgroundImage != first, 450), "fill redrawn while held");
            ThemeTests.RaiseMouse(button, "OnMouseUp");
            Assert.False(drawnOnOtherThread);
            // A disposed GDI+ image throws ArgumentException when Width is read, which shows the
            // first fill was disposed when it was replaced.
            Assert.Throws<ArgumentException>(() => first.Width);
        }
    }
}
