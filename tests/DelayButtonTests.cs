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
            var button = new DelayButton { Interval = 300, Width = 100, Height = 30 };
            var clicks = 0;
            button.Click += (s, e) => clicks++;

            ThemeTests.RaiseMouse(button, "OnMouseDown");
            Thread.Sleep(100);
            Assert.NotNull(button.BackgroundImage);
            ThemeTests.RaiseMouse(button, "OnMouseUp");
            Assert.Equal(0, clicks);

            ThemeTests.RaiseMouse(button, "OnMouseDown");
            Thread.Sleep(400);
            ThemeTests.RaiseMouse(button, "OnMouseUp");
            Assert.Equal(1, clicks);
            Thread.Sleep(50);
            Assert.Null(button.BackgroundImage);
        }
    }
}
