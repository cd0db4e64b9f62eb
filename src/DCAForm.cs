/*
 * Keeps one reusable window that hosts a web page and copies an auth token and a line ID out of it
 * into Globals.ThisAddIn every second. RunNonModal creates the window once and reshows it
 * afterwards; a user's close only hides it, and only a non-user close clears the shared instance.
 * Position and size are saved to a per-user registry key when a move or resize ends, and restored
 * on load.
 */
using Microsoft.Office.Interop.Outlook;
using Microsoft.Win32;
using System;
using System.Windows.Forms;

namespace PelvoLio
{
    public partial class DCAForm : Form
    {
        #region Singleton support
        static DCAForm _instance = null;
        static object _instanceLock = new object();

        /// <summary>
        /// Only the creation step is locked against concurrent callers; setting the state to Normal
        /// undoes a minimized window before it is raised.
        /// </summary>
        public static void RunNonModal()
        {
            lock (_instanceLock)
            {
                if (_instance == null)
                {
                    _instance = new DCAForm();
                }
            }
            _instance.Show();
            _instance.WindowState = FormWindowState.Normal;
            _instance.BringToFront();
        }
        #endregion

        public DCAForm()
        {
            InitializeComponent();

            this.Text = "101LINK";
            this.Icon = ThisAddIn.ADDIN_ICON;
            // The timer is built here rather than by the designer; Load starts it and FormClosed
            // stops it.
            dcaWebViewTimer = new Timer();
            dcaWebViewTimer.Interval = 1000; //Probe for authToken/lineID details
            dcaWebViewTimer.Tick += new EventHandler(this.dcaWebViewTimer_Tick);
        }

        private void DCAForm_Load(object sender, EventArgs e)
        {
            int left_pos, top_pos, right_pos, bottom_pos;
            try
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey("101LINKOutlookAddIn"))
                {
                    if (key != null)
                    {
                        // All four values are read before any is applied, so a missing value or
                        // one that fails to convert throws into the empty catch and the designer's
                        // position and size stay in effect.
                        left_pos = (int)Convert.ChangeType(key.GetValue("pos_left"), typeof(int));
                        top_pos = (int)Convert.ChangeType(key.GetValue("pos_top"), typeof(int));
                        right_pos = (int)Convert.ChangeType(key.GetValue("pos_right"), typeof(int));
                        bottom_pos = (int)Convert.ChangeType(key.GetValue("pos_bottom"), typeof(int));

                        this.SetDesktopLocation(left_pos, top_pos);
                        // Width and height come back from the stored edges: left 100 and right 457
                        // give a width of 357.
                        this.Size = new System.Drawing.Size(right_pos - left_pos, bottom_pos - top_pos);
                    }
                }
            }
            catch { }
            this.dcaWebView.Location = new System.Drawing.Point(0, 0);
            // The browser is not anchored, so its bounds are set by hand here and on every resize;
            // it is made 20 pixels taller than the client area.
            this.dcaWebView.Size = new System.Drawing.Size(ClientSize.Width, ClientSize.Height + 20);

            Uri callUri = new Uri(Properties.Settings.Default.TelvirixBASE + "widget/app/index.html?app=chrome");
            dcaWebView.Url = callUri;

            dcaWebViewTimer.Start();
        }

        private void dcaWebViewTimer_Tick(object sender, EventArgs e)
        {
            if (dcaWebView.Document != null)
            {
                HtmlElement authTokenField = dcaWebView.Document.GetElementById("user_session_auth_token");
                HtmlElement lineIdField = dcaWebView.Document.GetElementById("line_id");

                // A missing element writes null, so a page that drops a field clears the value
                // captured earlier; a null Document leaves both untouched.
                Globals.ThisAddIn.AuthToken = authTokenField == null ? null : authTokenField.InnerText;
                Globals.ThisAddIn.LineID = lineIdField == null ? null : lineIdField.InnerText;
            }
        }

        private void DCAForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A user's close only hides the window, so the page and its session stay loaded and the
            // next RunNonModal reuses it; shutdown, logoff or the host's exit close it for real.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                this.Hide();
            }
        }

        private void DCAForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            dcaWebViewTimer.Stop();
            lock (_instanceLock)
            {
                // Clearing the instance makes the next RunNonModal build a new window.
                _instance = null;
            }
        }

        private void DCAForm_ResizeEnd(object sender, EventArgs e)
        {
            try
            {
                // ResizeEnd also follows a finished move, so the location is saved too; the right
                // and bottom edges are stored as location plus size, which Load subtracts back
                // out.
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey("101LINKOutlookAddIn"))
                {
                    if (key != null)
                    {
                        key.SetValue("pos_left", this.DesktopLocation.X, RegistryValueKind.DWord);
                        key.SetValue("pos_top", this.DesktopLocation.Y, RegistryValueKind.DWord);
                        key.SetValue("pos_right", this.DesktopLocation.X + this.Size.Width, RegistryValueKind.DWord);
                        key.SetValue("pos_bottom", this.DesktopLocation.Y + this.Size.Height, RegistryValueKind.DWord);
                    }
                }
            }
            catch { }
        }

        private void DCAForm_SizeChanged(object sender, EventArgs e)
        {
            this.dcaWebView.Location = new System.Drawing.Point(0, 0);
            this.dcaWebView.Size = new System.Drawing.Size(ClientSize.Width, ClientSize.Height + 20);
        }

        private void DCAForm_Resize(object sender, EventArgs e)
        {
            this.dcaWebView.Location = new System.Drawing.Point(0, 0);
            this.dcaWebView.Size = new System.Drawing.Size(ClientSize.Width, ClientSize.Height + 20);
        }
    }
}
