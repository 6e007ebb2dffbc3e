/*
 * Starts Elev and checks that the window shows the version label with the current year and an icon
 * transparent at pixel (8, 8), and that the exit button hides it.
 */
using System;
using System.Windows.Forms;
using Xunit;
using static Elev.Tests.Session;

namespace Elev.Tests
{
    public class StartTests
    {
        [Fact]
        public void WindowOpensWithVersionAndIconAndExitCloses()
        {
            Run(Main =>
            {
                Assert.True(Main.Visible);
                Assert.Equal($"Elev 1.0.0  Quadaza {DateTime.Now.Year}", Control<Label>(Main, "VersionLabel").Text);
                Assert.Equal(0, Main.Icon.ToBitmap().GetPixel(8, 8).A);
                Click(Main, "ExitButton");
                Assert.False(Main.Visible);
            });
        }
    }
}
