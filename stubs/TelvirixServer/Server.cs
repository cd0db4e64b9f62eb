// Stand-in for the Telvirix phone web service, which can't be reached here: an HttpListener server
// with its accounts (users, passwords and their phone lines) read from accounts.json beside it. It
// keeps sessions and records each call on its line; it places no real call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace TelvirixServer
{
    public class Server
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly string folder = AppDomain.CurrentDomain.BaseDirectory;
        private readonly JArray accounts;
        private readonly Dictionary<string, JObject> sessions = new Dictionary<string, JObject>();
        private int lastCallId;

        public Server(string prefix)
        {
            accounts = (JArray)JObject.Parse(File.ReadAllText(Path.Combine(folder, "accounts.json")))["accounts"];
            listener.Prefixes.Add(prefix);
        }

        public static void Main(string[] args)
        {
            string prefix = args.Length > 0 ? args[0] : "http://127.0.0.1:8089/";
            new Server(prefix).Start();
            Console.WriteLine("Telvirix stand-in listening on " + prefix);
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start()
        {
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    try { Handle(listener.GetContext()); }
                    catch (Exception) when (!listener.IsListening) { }
                }
            }) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        private void Handle(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            string path = request.Url.AbsolutePath.Trim('/');
            byte[] bytes;
            if (request.HttpMethod == "GET" && path == "widget/app/index.html")
            {
                context.Response.ContentType = "text/html";
                bytes = File.ReadAllBytes(Path.Combine(folder, "widget", "app", "index.html"));
            }
            else
            {
                JObject body = null;
                if (request.HasEntityBody)
                    using (var reader = new StreamReader(request.InputStream))
                        body = JObject.Parse(reader.ReadToEnd());
                JObject answer;
                lock (sessions)
                    context.Response.StatusCode = Answer(request.HttpMethod + " " + path,
                        request.QueryString["auth_token"] ?? (string)body?["auth_token"], body, out answer);
                context.Response.ContentType = "application/json";
                bytes = Encoding.UTF8.GetBytes(answer.ToString());
            }
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private int Answer(string route, string token, JObject body, out JObject answer)
        {
            JObject account = token != null && sessions.ContainsKey(token) ? sessions[token] : null;
            if (route == "POST api/v1/session")
            {
                JToken login = body?["user"];
                account = accounts.Children<JObject>().FirstOrDefault(a =>
                    (string)a["login"] == (string)login?["login"] && (string)a["password"] == (string)login?["password"]);
                if (account == null)
                    return Error(401, "Invalid login or password", out answer);
                token = Guid.NewGuid().ToString("N");
                sessions[token] = account;
                account["user"]["last_access_time"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                answer = new JObject { ["user"] = account["user"], ["auth_token"] = token };
                return 200;
            }
            if (account == null)
                return Error(401, "Invalid auth_token", out answer);
            switch (route)
            {
                case "DELETE api/v1/session":
                    sessions.Remove(token);
                    answer = new JObject();
                    return 200;
                case "GET api/v1/phonelines":
                    answer = new JObject { ["lines"] = account["lines"], ["count"] = account["lines"].Count() };
                    return 200;
                case "POST api/v1/phonecall":
                    JToken call = body["call"];
                    JToken line = account["lines"].FirstOrDefault(l => (string)l["id"] == (string)call["snumber"]);
                    if (line == null)
                        return Error(403, "Line " + call["snumber"] + " is not this user's", out answer);
                    line["lastcalled"] = call["cnumber"];
                    answer = new JObject { ["call"] = new JObject { ["id"] = (++lastCallId).ToString(), ["machine"] = Environment.MachineName } };
                    return 200;
            }
            return Error(404, "Not found", out answer);
        }

        private static int Error(int status, string message, out JObject answer)
        {
            answer = new JObject { ["error"] = message };
            return status;
        }
    }
}
