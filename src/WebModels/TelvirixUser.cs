/*
 * Plain data shapes that the JSON serializer fills from server replies, with property names
 * matching the JSON keys exactly, underscores included. The response classes wrap a user with its
 * token, a line list with its count, or a single call.
 */
using System;

namespace PelvoLio.WebModels
{
    public class TelvirixUser
    {
        public string id { get; set; }

        public string owner_id { get; set; }

        public string first_name { get; set; }

        public string last_name { get; set; }

        public string phone { get; set; }

        public string email { get; set; }

        public string status { get; set; }

        // Last updated time
        public Nullable<DateTime> updated_on { get; set; }

        // Last access time
        public long last_access_time { get; set; }
    }

    public class TelvirixPhoneLine
    {
        public string id { get; set; }

        public string callerid_external { get; set; }

        public string callerid_internal { get; set; }

        public string lastcalled { get; set; }

        public string lastcaller { get; set; }

        public string description { get; set; }

        public string owner_id { get; set; }
    }

    public class TelvirixPhoneCall
    {
        public string id { get; set; }

        public string machine { get; set; }
    }

    public class TelvirixUserResponse
    {
        /// <summary>
        /// Keys missing from the reply leave their properties null, so a reply without a user
        /// object gives a null user while auth_token may still be set.
        /// </summary>
        public TelvirixUser user { get; set; }

        //The user's login token, requred for all subsequent API requests
        public string auth_token { get; set; }
    }

    public class TelvirixPhoneLinesResponse
    {
        public TelvirixPhoneLine[] lines { get; set; }

        /// <summary>
        /// count is read separately from lines, so nothing here checks that it equals the array
        /// length.
        /// </summary>
        public int count { get; set; }
    }

    public class TelvirixPhoneCallResponse
    {
        public TelvirixPhoneCall call { get; set; }
    }
}
