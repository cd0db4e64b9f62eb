using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Interop.Outlook;
using PelvoLio.WebCore;
using Xunit;

namespace PelvoLio.Tests
{
    public class ClickToCallTests
    {
        private readonly TelvirixRibbon ribbon = StandIn.StartAddIn();
        private readonly TelvirixWebClient client = new TelvirixWebClient();
        private readonly string token;

        /// <summary>
        /// Signing in gives only the client a token. The fresh add-in's AuthToken stays null until
        /// a test sets it, and that unset state is the not-signed-in case.
        /// </summary>
        public ClickToCallTests()
        {
            token = WebClientTests.SignIn(client).auth_token;
            // Closes any window an earlier test left visible, so later checks see only what this
            // test opens.
            StandIn.OpenDCAForm()?.Close();
        }

        private string LastCalled()
        {
            return client.GetServerPhoneLines(token).lines.Single(l => l.id == "1001").lastcalled;
        }

        /// <summary>
        /// Clicks the Mobile button; returns the captions of the message boxes it opened, which this closes.
        /// </summary>
        private List<string> Click(string mobile)
        {
            var captions = new List<string>();
            // A modal form keeps PhoneNumberClick waiting in its own message loop, which still
            // delivers this Timer's ticks. Every 100 ms, any open modal forms are recorded and
            // closed.
            var timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                // The list is copied first because closing a form removes it from OpenForms during
                // the loop.
                foreach (Form box in System.Windows.Forms.Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                {
                    captions.Add(box.Text);
                    box.Close();
                }
            };
            timer.Start();
            ribbon.PhoneNumberClick(StandIn.Selected("Mobile_TelephoneNumber", "Mobile", new ContactItem { MobileTelephoneNumber = mobile }));
            timer.Dispose();
            return captions;
        }

        [Fact]
        public void NotSignedInOpensTheWindowAndPlacesNoCall()
        {
            string before = LastCalled();

            Assert.Empty(Click("+1 555 010 2030"));
            Assert.NotNull(StandIn.OpenDCAForm());
            Assert.Equal(before, LastCalled());
        }

        [Fact]
        public void SignedInCallsTheNumberOnTheUsersLine()
        {
            Globals.ThisAddIn.AuthToken = token;
            Globals.ThisAddIn.LineID = "1001";

            Assert.Empty(Click("+44 20 7946 0000"));
            // The expected digits show the conversion the test requires: "+44 20 7946 0000"
            // becomes 011442079460000, and "1-555-765-4321 ext. 89" loses its leading 1 and its
            // extension to give 5557654321.
            Assert.Equal("011442079460000", LastCalled());
            Assert.NotNull(StandIn.OpenDCAForm());
            Assert.Empty(Click("+1 555 123 4567"));
            Assert.Equal("5551234567", LastCalled());
            Assert.Empty(Click("1-555-765-4321 ext. 89"));
            Assert.Equal("5557654321", LastCalled());
        }

        [Fact]
        public void AShortNumberOrARefusedCallShowsAMessageAndPlacesNoCall()
        {
            Globals.ThisAddIn.AuthToken = token;
            Globals.ThisAddIn.LineID = "1001";
            string before = LastCalled();

            // "555 1234" has only seven digits and is expected to be refused with a 101LINK box.
            Assert.Equal(new[] { "101LINK" }, Click("555 1234"));
            Assert.Equal(before, LastCalled());
            Globals.ThisAddIn.LineID = "2001";
            Assert.Equal(new[] { "101LINK" }, Click("+1 555 765 4321"));
            Assert.Null(StandIn.OpenDCAForm());
        }
    }
}
