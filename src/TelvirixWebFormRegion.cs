using System;
using System.Windows.Forms;
using Microsoft.Office.Tools.Outlook;
using Office = Microsoft.Office.Core;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace PelvoLio
{
    [System.ComponentModel.ToolboxItem(false)]
    partial class TelvirixWebFormRegion : Microsoft.Office.Tools.Outlook.FormRegionBase
    {
        // Occurs before the form region is displayed.
        // Use this.OutlookItem to get a reference to the current Outlook item.
        // Use this.OutlookFormRegion to get a reference to the form region.
        private void TelvirixWebFormRegion_FormRegionShowing(object sender, System.EventArgs e)
        {
            // Loads the same widget page as the separate window, so either view can supply the
            // token and line to the add-in.
            Uri callUri = new Uri(Properties.Settings.Default.TelvirixBASE + "widget/app/index.html?app=chrome");
            callWebView.Url = callUri;

            // Polls once a second because the page fills in the token and line only after its own
            // scripts run, with no event for it here.
            callWebViewTimer = new Timer();
            callWebViewTimer.Interval = 1000;
            callWebViewTimer.Tick += new EventHandler(this.callWebViewTimer_Tick);
            callWebViewTimer.Start();
        }

        private void callWebViewTimer_Tick(object sender, EventArgs e)
        {
            // The document is null until the first navigation has produced one; reading before
            // then would throw.
            if (callWebView.Document == null)
                return;

            HtmlElement authTokenField = callWebView.Document.GetElementById("user_session_auth_token");
            HtmlElement lineIdField = callWebView.Document.GetElementById("line_id");

            // A missing element clears the stored value to null, so a logout or reload in the page
            // is reflected on the next tick.
            Globals.ThisAddIn.AuthToken = authTokenField == null ? null : authTokenField.InnerText;
            Globals.ThisAddIn.LineID = lineIdField == null ? null : lineIdField.InnerText;
        }

        // Occurs when the form region is closed.
        // Use this.OutlookItem to get a reference to the current Outlook item.
        // Use this.OutlookFormRegion to get a reference to the form region.
        private void TelvirixWebFormRegion_FormRegionClosed(object sender, System.EventArgs e)
        {
            // Stops polling so a closed region no longer overwrites the shared token and line.
            callWebViewTimer.Stop();
        }
    }
}
