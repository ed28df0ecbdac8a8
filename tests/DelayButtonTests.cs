using System.Threading;
using System.Windows.Forms;
using Garretor.Windows.Forms;
using Xunit;

namespace Garretor.Windows.Tests
{
    public class DelayButtonTests
    {
        [Fact]
        public void ClickOnlyAfterIntervalAndReleaseClearsTheFill()
        {
            var button = new DelayButton { Interval = 600, Width = 100, Height = 30 };
            var clicks = 0;
            button.Click += (s, e) => clicks++;

            ThemeTests.RaiseMouse(button, "OnMouseDown");
            Assert.True(SpinWait.SpinUntil(() => button.BackgroundImage != null, 450), "fill drawn while held");
            ThemeTests.RaiseMouse(button, "OnMouseUp");
            Assert.Equal(0, clicks);

            ThemeTests.RaiseMouse(button, "OnMouseDown");
            Thread.Sleep(700);
            ThemeTests.RaiseMouse(button, "OnMouseUp");
            Assert.Equal(1, clicks);
            Assert.Null(button.BackgroundImage);
            Thread.Sleep(50);
            Assert.Null(button.BackgroundImage);
        }
    }
}
