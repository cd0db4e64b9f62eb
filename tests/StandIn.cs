using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Office.Tools.Outlook;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PelvoLio.Tests
{
    /// <summary>
    /// Starts the add-in the way the host does, pointed at one stand-in server on a free loopback port.
    /// </summary>
    internal static class StandIn
    {
        /// <summary>
        /// Lazy starts the server only once per test run, on the first read of Url.
        /// </summary>
        private static readonly Lazy<string> url = new Lazy<string>(() =>
        {
            // Binding to port 0 lets the system pick a free port. The probe is then stopped so the
            // HttpListener can take that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            string prefix = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            new TelvirixServer.Server(prefix).Start();
            return prefix;
        });

        public static string Url
        {
            get { return url.Value; }
        }

        public static TelvirixRibbon StartAddIn()
        {
            // Every call rewrites the setting and builds a new add-in, which replaces the previous
            // one in Globals.
            Properties.Settings.Default["TelvirixBASE"] = Url;
            var addIn = new ThisAddIn(new Factory());
            return (TelvirixRibbon)addIn.RequestService(typeof(IRibbonExtensibility).GUID);
        }

        /// <summary>
        /// A contact menu control, with the contact selected in the explorer.
        /// </summary>
        public static RibbonControl Selected(string id, string tag, ContactItem contact)
        {
            var application = new Microsoft.Office.Interop.Outlook.Application();
            application.Explorer = new Explorer { Application = application };
            application.Explorer.Selection.Add(contact);
            return new RibbonControl { Id = id, Tag = tag, Context = application.Explorer };
        }

        public static DCAForm OpenDCAForm()
        {
            // Only visible windows count, since a closed DCAForm can stay in OpenForms while
            // hidden.
            return System.Windows.Forms.Application.OpenForms.OfType<DCAForm>().FirstOrDefault(f => f.Visible);
        }
    }
}
