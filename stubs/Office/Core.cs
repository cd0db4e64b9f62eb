// Stand-in for Office's ribbon interfaces (Microsoft.Office.Core): only the members that the
// add-in or the example host calls. Office itself is not here.
using System.Runtime.InteropServices;

namespace Microsoft.Office.Core
{
    [Guid("f4be1910-4e2e-4369-9b5e-7b652980490b")]
    public interface IRibbonExtensibility
    {
        string GetCustomUI(string RibbonID);
    }

    public interface IRibbonUI
    {
    }

    public interface IRibbonControl
    {
        string Id { get; }

        string Tag { get; }

        object Context { get; }
    }

    /// <summary>
    /// The control that the ribbon runtime hands to each callback.
    /// </summary>
    public class RibbonControl : IRibbonControl
    {
        public string Id { get; set; }

        public string Tag { get; set; }

        public object Context { get; set; }
    }
}
