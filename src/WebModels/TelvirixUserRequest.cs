/*
 * Request bodies that TelvirixWebClient serializes to JSON for login and for placing a call; the
 * nested classes produce a nested user or call object beside any top-level auth_token.
 */
namespace PelvoLio.WebModels
{
    public class TelvirixUserRequest
    {
        public class User
        {
            
            public string login { get; set; }
            
            public string password { get; set; }
        }

        public User user { get; set; }
    }

    public class TelvirixCallRequest
    {
        public class Call
        {
            public string stype { get; set; }

            public string snumber { get; set; }

            public string cnumber { get; set; }

            public string callerid1 { get; set; }

            public string callerid2 { get; set; }
        }

        public Call call { get; set; }

        public string auth_token { get; set; }
    }
}
