using System;
using System.Linq;
using System.Net;
using PelvoLio.WebCore;
using PelvoLio.WebModels;
using Xunit;

namespace PelvoLio.Tests
{
    public class WebClientTests
    {
        private readonly TelvirixWebClient client;

        public WebClientTests()
        {
            StandIn.StartAddIn();
            client = new TelvirixWebClient();
        }

        /// <summary>
        /// The default password is the one expected to be accepted; any other, such as "wrong",
        /// should give null.
        /// </summary>
        internal static TelvirixUserResponse SignIn(TelvirixWebClient client, string password = "telvirix")
        {
            return client.LoginToServer(new TelvirixUserRequest { user = new TelvirixUserRequest.User { login = "dana@example.com", password = password } });
        }

        [Fact]
        public void SignInReturnsTheUserAndTokenAndRefusesAWrongPassword()
        {
            var response = SignIn(client);
            Assert.Equal("Dana", response.user.first_name);
            // The expected name and timestamp must match the account data the server reads at
            // start.
            Assert.Equal(new DateTime(2026, 11, 2, 9, 30, 0), response.user.updated_on);
            Assert.False(string.IsNullOrEmpty(response.auth_token));

            // For a wrong password the server answers 401 with an error body. The client is
            // expected to return null and keep that status in LastServerResponse.
            Assert.Null(SignIn(client, "wrong"));
            Assert.Equal(HttpStatusCode.Unauthorized, client.LastServerResponse.Code);
        }

        [Fact]
        public void PhoneLinesListsTheUsersLines()
        {
            var lines = client.GetServerPhoneLines(SignIn(client).auth_token);
            Assert.Equal(2, lines.count);
            Assert.Equal(new[] { "1001", "1002" }, lines.lines.Select(l => l.id));
        }

        [Fact]
        public void SignOutEndsTheSession()
        {
            string token = SignIn(client).auth_token;
            Assert.True(client.LogoutFromServer(token));

            // Sign-out removes the token from the server's sessions, so any later request with it
            // gets 401.
            Assert.Null(client.GetServerPhoneLines(token));
            Assert.Equal(HttpStatusCode.Unauthorized, client.LastServerResponse.Code);
        }

        [Fact]
        public void PlaceCallDialsFromTheUsersLine()
        {
            string token = SignIn(client).auth_token;
            // The server accepts snumber only if it is one of the user's line ids. It stores
            // cnumber as that line's lastcalled, which is read back below.
            var response = client.MakeServerCall(new TelvirixCallRequest
            {
                auth_token = token,
                call = new TelvirixCallRequest.Call { stype = "phone", snumber = "1002", cnumber = "5550001111", callerid1 = "1002", callerid2 = "5550001111" }
            });

            Assert.False(string.IsNullOrEmpty(response.call.id));
            Assert.Equal("5550001111", client.GetServerPhoneLines(token).lines.Single(l => l.id == "1002").lastcalled);
        }
    }
}
