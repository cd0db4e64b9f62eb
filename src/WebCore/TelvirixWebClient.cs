/*
 * Sends JSON requests to the server's versioned API and turns the replies into model objects.
 * DoRequest performs every HTTP call and never throws: successes, HTTP errors and other failures
 * all come back as a status code and body. Each public method stores that result in
 * LastServerResponse, treats codes 200 to 299 as success, and otherwise, or when the body fails to
 * deserialize, returns null or false, so callers read LastServerResponse to tell the cases apart.
 * A static constructor sets the process-wide TLS version before the first client exists.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace PelvoLio.WebCore
{
    public class TelvirixWebException : System.Exception
    {
        public HttpStatusCode Code { get; private set; }

        public string ResponseText { get; private set; }

        /// <summary>
        /// A response that is an HttpWebResponse, such as a 404 reply, supplies its real status
        /// code and body; without one, as when no connection was made and Response is null, the
        /// code falls back to 400 and the text to the exception message.
        /// </summary>
        public TelvirixWebException(WebException webEx) : base(webEx.Message, webEx)
        {
            if (webEx.Response is HttpWebResponse)
            {
                using (Stream responseStream = webEx.Response.GetResponseStream())
                using (var reader = new StreamReader(responseStream))
                {
                    ResponseText = reader.ReadToEnd();
                }
                Code = ((HttpWebResponse)webEx.Response).StatusCode;
            }
            else
            {
                Code = HttpStatusCode.BadRequest;
                ResponseText = webEx.Message;
            }
        }
    }

    public class TelvirixServerResponse
    {
        public HttpStatusCode Code { get; set; }

        public string ResponseText { get; set; }
    }

    public class TelvirixWebClient
    {
        // Web API prefix
        private const string TelvirixAPIPREFIX = "api/v1";

        public string UrlBase { get; private set; }

        public string ApiPrefix { get; private set; }

        /// <summary>
        /// Joins base and prefix directly, so the base must end with a slash, as the widget URL
        /// built from the same setting also assumes; each path appended later begins with a slash.
        /// </summary>
        public string UrlPrefix
        {
            get { return UrlBase + ApiPrefix; }
        }

        public TelvirixServerResponse LastServerResponse { get; private set; }

        static TelvirixWebClient()
        {
            try
            {
                // Assigning Tls12 replaces, rather than adds to, the protocols allowed for the
                // whole process; a runtime that rejects the value leaves the setting unchanged.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            }
            catch { }
        }

        public TelvirixWebClient()
        {
            UrlBase = Properties.Settings.Default.TelvirixBASE;
            ApiPrefix = TelvirixAPIPREFIX;
        }

        #region Server requests

        private TelvirixServerResponse DoRequest(string url, string method, string contentType, string body)
        {
            try
            {
                HttpWebRequest request = (HttpWebRequest)System.Net.WebRequest.Create(url);
                request.Method = method;
                // Length starts at zero so a body-less request such as the phone-line GET declares
                // an empty body; when a body is sent it becomes the UTF-8 byte count, not the
                // character count.
                request.ContentLength = 0;
                request.ContentType = contentType;
                if (!string.IsNullOrEmpty(body))
                {
                    byte[] bodyBytes = System.Text.Encoding.UTF8.GetBytes(body);
                    request.ContentLength = bodyBytes.Length;
                    using (var requestStream = request.GetRequestStream())
                    {
                        requestStream.Write(bodyBytes, 0, bodyBytes.Length);
                    }
                }

                using (HttpWebResponse response = (HttpWebResponse)(request.GetResponse()))
                {
                    using (Stream responseStream = response.GetResponseStream())
                    using (var reader = new StreamReader(responseStream))
                    {
                        string responseText = reader.ReadToEnd();
                        return new TelvirixServerResponse
                        {
                            Code = response.StatusCode,
                            ResponseText = responseText
                        };
                    }
                }
            }
            catch (WebException webEx)
            {
                // Disposes the error response after TelvirixWebException has read its body.
                using (WebResponse webResponse = webEx.Response)
                {
                    TelvirixWebException telvirixEx = new TelvirixWebException(webEx);
                    return new TelvirixServerResponse
                    {
                        Code = telvirixEx.Code,
                        ResponseText = telvirixEx.ResponseText
                    };
                }
            }
            catch (Exception ex)
            {
                // Any non-web failure, such as a malformed URL, is reported as 400 with the
                // exception message.
                return new TelvirixServerResponse
                {
                    Code = HttpStatusCode.BadRequest,
                    ResponseText = ex.Message
                };
            }
        }

        public WebModels.TelvirixUserResponse LoginToServer(WebModels.TelvirixUserRequest request)
        {
            string requestJson = JsonConvert.SerializeObject(request);
            LastServerResponse = DoRequest(UrlPrefix + "/session", "POST", "application/json", requestJson);
            // Status 200 through 299 inclusive counts as success, so 201 passes while 404 returns
            // null with the reply kept in LastServerResponse.
            if (LastServerResponse.Code >= HttpStatusCode.OK && LastServerResponse.Code <= (HttpStatusCode)299)
            {
                IsoDateTimeConverter dtc = new IsoDateTimeConverter();
                // The converter parses dates written in this fixed format; in the response model
                // only the user's updated_on is a date.
                dtc.DateTimeFormat = "yyyy-MM-dd HH:mm:ss UTC";
                try
                {
                    return JsonConvert.DeserializeObject<WebModels.TelvirixUserResponse>(LastServerResponse.ResponseText, new[] { dtc });
                }
                catch { return null; }
            }
            else
                return null;
        }

        public bool LogoutFromServer(string authToken)
        {
            // The token goes into a hand-built JSON body; the doubled braces are escapes that
            // string.Format turns into the object's literal braces.
            LastServerResponse = DoRequest(UrlPrefix + "/session", "DELETE", "application/json",
                string.Format("{{ \"auth_token\": \"{0}\" }}", authToken));
            return (LastServerResponse.Code >= HttpStatusCode.OK &&
                LastServerResponse.Code <= (HttpStatusCode)299);
        }

        public WebModels.TelvirixPhoneLinesResponse GetServerPhoneLines(string authToken)
        {
            // A null token is sent as an empty query value rather than the text null.
            LastServerResponse = DoRequest(UrlPrefix + "/phonelines/?auth_token=" + (authToken ?? ""), "GET", "application/json", null);

            bool success = (LastServerResponse.Code >= HttpStatusCode.OK && LastServerResponse.Code <= (HttpStatusCode)299);
            try
            {
                return success ? JsonConvert.DeserializeObject<WebModels.TelvirixPhoneLinesResponse>(LastServerResponse.ResponseText) : null;
            }
            catch { return null; }
        }

        public WebModels.TelvirixPhoneCallResponse MakeServerCall(WebModels.TelvirixCallRequest request)
        {
            string requestJson = JsonConvert.SerializeObject(request);
            LastServerResponse = DoRequest(UrlPrefix + "/phonecall", "POST", "application/json", requestJson);
            try
            {
                // Unlike login, this uses default date handling; a deserialize failure returns
                // null just as a failed status does.
                return (LastServerResponse.Code >= HttpStatusCode.OK && LastServerResponse.Code <= (HttpStatusCode)299) ?
                    JsonConvert.DeserializeObject<WebModels.TelvirixPhoneCallResponse>(LastServerResponse.ResponseText) : null;
            }
            catch { return null; }
        }

        #endregion
    }
}
