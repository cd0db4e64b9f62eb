// Stand-in for Outlook's object model (Microsoft.Office.Interop.Outlook): only the members that
// the add-in or the example host reaches. Outlook itself is not here; a host fills these in.
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Outlook
{
    public interface _ContactItem
    {
        string AssistantTelephoneNumber { get; set; }
        string Business2TelephoneNumber { get; set; }
        string BusinessTelephoneNumber { get; set; }
        string CallbackTelephoneNumber { get; set; }
        string CarTelephoneNumber { get; set; }
        string CompanyMainTelephoneNumber { get; set; }
        string Home2TelephoneNumber { get; set; }
        string HomeTelephoneNumber { get; set; }
        string MobileTelephoneNumber { get; set; }
        string OtherTelephoneNumber { get; set; }
        string PrimaryTelephoneNumber { get; set; }
        string RadioTelephoneNumber { get; set; }
        string TTYTDDTelephoneNumber { get; set; }
    }

    public class ContactItem : _ContactItem
    {
        public string AssistantTelephoneNumber { get; set; }
        public string Business2TelephoneNumber { get; set; }
        public string BusinessTelephoneNumber { get; set; }
        public string CallbackTelephoneNumber { get; set; }
        public string CarTelephoneNumber { get; set; }
        public string CompanyMainTelephoneNumber { get; set; }
        public string Home2TelephoneNumber { get; set; }
        public string HomeTelephoneNumber { get; set; }
        public string MobileTelephoneNumber { get; set; }
        public string OtherTelephoneNumber { get; set; }
        public string PrimaryTelephoneNumber { get; set; }
        public string RadioTelephoneNumber { get; set; }
        public string TTYTDDTelephoneNumber { get; set; }
    }

    public interface FormRegion
    {
    }

    public class Application
    {
        public Explorer Explorer { get; set; }

        public Inspector Inspector { get; set; }

        /// <summary>
        /// Returns whatever the host stored in Explorer. Outlook has no settable Explorer property
        /// and reports its foreground explorer window instead.
        /// </summary>
        public Explorer ActiveExplorer()
        {
            return Explorer;
        }

        public Inspector ActiveInspector()
        {
            return Inspector;
        }
    }

    public class Explorer
    {
        public Application Application { get; set; }

        public Selection Selection { get; } = new Selection();
    }

    /// <summary>
    /// The selected items; the indexer is 1-based, as in Outlook.
    /// </summary>
    public class Selection
    {
        private readonly List<object> items = new List<object>();

        public int Count
        {
            get { return items.Count; }
        }

        public object this[int index]
        {
            get { return items[index - 1]; }
        }

        /// <summary>
        /// Outlook's Selection has no Add; here the host fills the selection directly.
        /// </summary>
        public void Add(object item)
        {
            items.Add(item);
        }
    }

    public class Inspector
    {
        public Application Application { get; set; }

        public object CurrentItem { get; set; }
    }
}
