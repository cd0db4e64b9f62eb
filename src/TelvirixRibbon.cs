/*
 * Builds an Outlook ribbon whose buttons show, and dial, the phone numbers of the contact that is
 * selected or open. Outlook pulls the ribbon XML through GetCustomUI and then asks GetLabel,
 * GetVisible and GetIcon for each control. Each control id, with its underscores removed, names a
 * contact phone property that GetPhoneNumber reads and formats. PhoneNumberClick turns that number
 * into a dial string and sends it as a call request through the shared web client. It first opens
 * DCAForm instead if no auth token or line id is set.
 */
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Outlook;
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace PelvoLio
{
    [ComVisible(true)]
    public class TelvirixRibbon : IRibbonExtensibility
    {
        #region .ctor

        public TelvirixRibbon() {
        }

        #endregion // .ctor

        private IRibbonUI ribbon;
        /// <summary>
        /// One client per ribbon instance; PhoneNumberClick reads its LastServerResponse right
        /// after each call to judge success.
        /// </summary>
        private WebCore.TelvirixWebClient webClient = new WebCore.TelvirixWebClient();
        private static string _contactReferrer = null;

        #region Ribbon event handlers

        /// <summary>
        /// Defines the RibbonXML for the ribbon.
        /// </summary>
        public string GetCustomUI(string ribbonID) {
            return GetResourceText("PelvoLio.TelvirixRibbon.xml");
        }

        /// <summary>
        /// Performs ribbon initialization.
        /// </summary>
        public void Ribbon_Load(IRibbonUI ribbonUI) {
            this.ribbon = ribbonUI;
        }

        #endregion // Ribbon event handlers

        #region Helpers

        /// <summary>
        /// Finds the resource by a case-insensitive scan of the manifest names, so the requested
        /// casing need not match exactly; returns null when no name matches.
        /// </summary>
        private static string GetResourceText(string resourceName) {
            Assembly asm = Assembly.GetExecutingAssembly();
            string[] resourceNames = asm.GetManifestResourceNames();
            for (int i = 0; i < resourceNames.Length; ++i) {
                if (string.Compare(resourceName, resourceNames[i], StringComparison.OrdinalIgnoreCase) == 0) {
                    using (StreamReader resourceReader = new StreamReader(asm.GetManifestResourceStream(resourceNames[i]))) {
                        if (resourceReader != null) {
                            return resourceReader.ReadToEnd();
                        }
                    }
                }
            }

            return null;
        }

        private ContactItem GetSelectedContact(IRibbonControl control) {
            ContactItem contact = null;

            try {

                // Both lookups go through the dynamic ribbon context, and any COM or binder
                // exception is swallowed, leaving contact null.
                dynamic activeExplorer = ((dynamic)control.Context).Application.ActiveExplorer();
                dynamic activeInspector = ((dynamic)control.Context).Application.ActiveInspector();

                // Outlook selections are 1-based, so [1] is the first selected item. If that item
                // is not a contact, the result is null and the open inspector is not consulted.
                if (activeExplorer != null && activeExplorer.Selection.Count > 0) {
                    contact = (activeExplorer.Selection[1] as ContactItem);
                } else {
                    if (activeInspector != null && activeInspector.CurrentItem is ContactItem) {
                        contact = activeInspector.CurrentItem as ContactItem;
                    }
                }

            } catch {
                // Ignore
            }

            if (contact != null && _contactReferrer == null) {
                _contactReferrer = (contact.AssistantTelephoneNumber ?? string.Empty)
                                    + (contact.Business2TelephoneNumber ?? string.Empty)
                                    + (contact.BusinessTelephoneNumber ?? string.Empty)
                                    + (contact.CallbackTelephoneNumber ?? string.Empty)
                                    + (contact.CarTelephoneNumber ?? string.Empty)
                                    + (contact.CompanyMainTelephoneNumber ?? string.Empty)
                                    + (contact.Home2TelephoneNumber ?? string.Empty)
                                    + (contact.HomeTelephoneNumber ?? string.Empty)
                                    + (contact.MobileTelephoneNumber ?? string.Empty)
                                    + (contact.OtherTelephoneNumber ?? string.Empty)
                                    + (contact.PrimaryTelephoneNumber ?? string.Empty)
                                    + (contact.RadioTelephoneNumber ?? string.Empty)
                                    + (contact.TTYTDDTelephoneNumber ?? string.Empty);
            }

            return contact;
        }

        private string GetPhoneNumber(IRibbonControl control) {
            ContactItem contact = GetSelectedContact(control);
            if (contact == null) return null;

            // Maps the control to a contact property by name: an id such as
            // "Mobile_Telephone_Number" becomes MobileTelephoneNumber. An unknown id yields null,
            // which hides the control.
            var propInfo = typeof(_ContactItem)
                .GetProperties()
                .FirstOrDefault(p => p.Name == control.Id.Replace("_", ""));
            if (propInfo == null) return null;

            return FormatPhoneNumber(propInfo.GetValue(contact) as string);
        }

        private string FormatPhoneNumber(string phone) {
            // Groups are 1 and 2 for an optional leading 1 or +1, 3 to 5 for area, exchange and
            // line, 6 and 7 for the extension marker, and 8 for the extension digits.
            var phoneNumberRegex = new Regex(@"^((\+1)|1)?[ .-]?\(?(\d{3})\)?[ .-]?(\d{3})[ .-]?(\d{4})( ?(ext\.? ?|x|,) ?(\d*))?$");
            if (!string.IsNullOrWhiteSpace(phone)) {
                // Remove leading/trailing whitespace
                phone = phone.Trim();

                var results = phoneNumberRegex.Matches(phone);
                // A match is anchored by ^ and $, so there is either exactly one or none. Text
                // that does not fit, such as "+44 20 7946 0958", falls through unchanged.
                if (results.Count == 1) {
                    var result = results[0];
                    var resultGroups = result.Groups;
                    if (resultGroups.Count > 8) {
                        // Example: "+1 555.123.4567 ext 89" becomes "(555) 123-4567 x89". The
                        // country prefix is dropped, and " x" is added only when extension digits
                        // were captured.
                        return "(" + resultGroups[3].Value + ") " + resultGroups[4] + "-" + resultGroups[5] + (!string.IsNullOrEmpty(resultGroups[8].Value) ? " x" + resultGroups[8] : "");
                    }
                }
            }

            // Otherwise, just return the phone number as is
            return phone;
        }

        #endregion // Helpers

        #region Callbacks

        public Image GetIcon(IRibbonControl control) {
            return ThisAddIn.ADDIN_IMG;
        }

        public string GetLabel(IRibbonControl control) {
            // The "Menu" control gets a fixed caption. Every other control shows its Tag followed
            // by the formatted number, or just the Tag and a space when none exists.
            switch (control.Id.Replace("_", "")) {
                case "Menu": return "101LINK";
            }

            return string.Format("{0} {1}", control.Tag, GetPhoneNumber(control) ?? string.Empty);
        }

        public bool GetVisible(IRibbonControl control) {
            // A control shows only while the current contact has a non-empty value in the property
            // its id names.
            return !string.IsNullOrEmpty(GetPhoneNumber(control));
        }

        public void PhoneNumberClick(IRibbonControl control) {

            if (string.IsNullOrEmpty(Globals.ThisAddIn.AuthToken) || string.IsNullOrEmpty(Globals.ThisAddIn.LineID)) {
                DCAForm.RunNonModal();
                return;
            }

            string phonenumber = GetPhoneNumber(control);
            if (string.IsNullOrEmpty(phonenumber)) return;

            // These prefix flags are taken before digits are extracted, because the + itself is
            // discarded with the other non-digits.
            bool phoneStartsWithPlus = phonenumber.StartsWith("+");
            bool phoneStartsWithPlus1 = phonenumber.StartsWith("+1");
            // A trailing extension, such as the " x89" that FormatPhoneNumber writes, is not dialed.
            string mainNumber = Regex.Replace(phonenumber, @" ?(ext\.? ?|x|,) ?\d*$", "", RegexOptions.IgnoreCase);
            string phoneDigits = new string((mainNumber.Where(c => c >= '0' && c <= '9')).ToArray());
            string phoneDigitsStarPound = new string(mainNumber.Where(c => (c >= '0' && c <= '9') || c == '*' || c == '#').ToArray());
            string target = string.Empty;

            // 10 to 20 digits (counting just 0-9)
            if (phoneDigits.Length >= 10 && phoneDigits.Length <= 20) {
                if (phoneStartsWithPlus1) {
                    target = phoneDigitsStarPound;
                } else if (phoneStartsWithPlus) {
                    // An unformatted "+44 20 7946 0958" has 12 digits and becomes
                    // "011442079460958".
                    target = "011" + phoneDigitsStarPound; // Include * and #!
                } else {
                    target = phoneDigitsStarPound; // Include * and #!
                }
            }

            if (string.IsNullOrEmpty(target)) {
                MessageBox.Show($"Invalid phone number \"{phonenumber}\"", "101LINK");
            } else {

                // The line id serves as both the source number and the first caller id, and the
                // target as the called number and the second caller id.
                WebModels.TelvirixPhoneCallResponse resp = webClient.MakeServerCall(new WebModels.TelvirixCallRequest() {
                    auth_token = Globals.ThisAddIn.AuthToken,
                    call = new WebModels.TelvirixCallRequest.Call() {
                        stype = "phone",
                        snumber = Globals.ThisAddIn.LineID,
                        cnumber = target,
                        callerid1 = Globals.ThisAddIn.LineID,
                        callerid2 = target
                    }
                });

                // Success is judged only by the HTTP status from the client's last response:
                // anything outside 200-299 shows the code and body, then stops.
                if ((int)webClient.LastServerResponse.Code < 200 || (int)webClient.LastServerResponse.Code > 299) {
                    MessageBox.Show(string.Format("Server error code {0}({1})\r\n{2}",
                        webClient.LastServerResponse.Code, (int)webClient.LastServerResponse.Code, webClient.LastServerResponse.ResponseText),
                        "101LINK");
                    return;
                }

                // After a successful request, DCAForm is opened.
                DCAForm.RunNonModal();
            }
        }
        #endregion
    }
}
