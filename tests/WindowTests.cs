/*
 * Checks DCAForm and the form region as windows. RunNonModal must reuse one window that hides on a
 * user close but may close on application exit. Window bounds must be kept under the current
 * user's 101LINKOutlookAddIn registry key, with the default size used when a stored value is
 * unreadable. The form region's polling timer must stop when its window closes.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Office.Tools.Outlook;
using Microsoft.Win32;
using Xunit;

namespace PelvoLio.Tests
{
    public class WindowTests
    {
        [Fact]
        public void RunNonModalSharesOneWindowThatHidesOnClose()
        {
            StandIn.StartAddIn();
            DCAForm.RunNonModal();
            DCAForm.RunNonModal();

            var window = Assert.Single(System.Windows.Forms.Application.OpenForms.OfType<DCAForm>(), f => f.Visible);
            Assert.Equal("101LINK", window.Text);
            window.Close();
            Assert.False(window.Visible);
            DCAForm.RunNonModal();
            Assert.Same(window, StandIn.OpenDCAForm());
            var exit = new FormClosingEventArgs(CloseReason.ApplicationExitCall, false);
            // OnFormClosing is protected, so it is called by reflection with an
            // ApplicationExitCall reason. Cancel is expected to stay false, so the window closes
            // on exit.
            typeof(Form).GetMethod("OnFormClosing", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(window, new object[] { exit });
            Assert.False(exit.Cancel);
        }

        [Fact]
        public void WindowBoundsAreKeptInTheRegistry()
        {
            StandIn.StartAddIn();
            // The key is removed first, with false meaning no error if it is absent, so the next
            // form shows the default size.
            Registry.CurrentUser.DeleteSubKeyTree("101LINKOutlookAddIn", false);
            Size defaultSize;
            using (var fresh = new DCAForm())
            {
                fresh.Show();
                defaultSize = fresh.Size;
            }
            Rectangle saved;
            using (var first = new DCAForm())
            {
                first.Show();
                first.DesktopBounds = new Rectangle(140, 90, 420, 330);
                // Setting DesktopBounds from code raises no ResizeEnd, which comes from user moves
                // and resizes, so the test calls OnResizeEnd itself to make the form save.
                typeof(Form).GetMethod("OnResizeEnd", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(first, new object[] { EventArgs.Empty });
                // The bounds are read back rather than reusing the requested rectangle, since the
                // system may adjust it.
                saved = first.DesktopBounds;
            }
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey("101LINKOutlookAddIn"))
                Assert.Equal(saved.Right, key.GetValue("pos_right"));
            using (var second = new DCAForm())
            {
                second.Show();
                Assert.Equal(saved, second.DesktopBounds);
            }

            using (RegistryKey key = Registry.CurrentUser.CreateSubKey("101LINKOutlookAddIn"))
                key.SetValue("pos_top", "top");
            using (var third = new DCAForm())
            {
                third.Show();
                Assert.Equal(defaultSize, third.Size);
            }
            Registry.CurrentUser.DeleteSubKeyTree("101LINKOutlookAddIn", false);
        }

        [Fact]
        public void FormRegionPollsThePageUntilItsWindowCloses()
        {
            StandIn.StartAddIn();
            var factory = ((IFormRegionFactory[])Globals.ThisAddIn.RequestService(typeof(IFormRegionFactory).GUID)).Single();
            var region = factory.CreateFormRegion(null);
            var window = new Form();
            window.Controls.Add(region);
            window.Show();

            // The private callWebViewTimer is read by reflection. Show raises FormRegionShowing
            // through OnLoad, and it is expected to be enabled then. Closing the window raises
            // FormRegionClosed, after which it is expected to be disabled.
            var polling = (Timer)typeof(TelvirixWebFormRegion).GetField("callWebViewTimer", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(region);
            Assert.True(polling.Enabled);
            window.Close();
            Assert.False(polling.Enabled);
        }
    }
}
