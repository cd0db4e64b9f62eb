/*
 * Sets up the add-in's entry object: constructing it stores the given factory and the instance
 * itself in Globals, where other code and the tests reach them. Its ribbon request is answered
 * with a new TelvirixRibbon, and it holds the add-in's icons and the session's sign-in token and
 * line.
 */
using System.Drawing;
using Microsoft.Office.Tools.Outlook;

namespace PelvoLio
{
    public partial class ThisAddIn : Microsoft.Office.Tools.Outlook.OutlookAddInBase
    {
        internal static readonly Icon ADDIN_ICON = Properties.Resources._bratevan;
        internal static readonly Image ADDIN_IMG = Properties.Resources._101_icon;

        /// <summary>
        /// The signed-in user's token and line, read from the widget page; PhoneNumberClick calls with them.
        /// </summary>
        public string AuthToken { get; set; }

        public string LineID { get; set; }

        /// <summary>
        /// Each construction overwrites both Globals properties, so the most recently built add-in
        /// is the one all later code sees.
        /// </summary>
        public ThisAddIn(Factory factory)
        {
            Globals.Factory = factory;
            Globals.ThisAddIn = this;
        }

        protected override Microsoft.Office.Core.IRibbonExtensibility CreateRibbonExtensibilityObject()
        {
            return new TelvirixRibbon();
        }
    }

    internal sealed partial class Globals
    {
        private Globals()
        {
        }

        internal static ThisAddIn ThisAddIn { get; set; }

        internal static Factory Factory { get; set; }
    }
}
