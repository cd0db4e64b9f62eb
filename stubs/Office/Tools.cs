// Stand-in for the VSTO runtime's Outlook types (Microsoft.Office.Tools.Outlook): only the members
// that the add-in or the example host calls. The VSTO runtime itself is not here.
using System;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Office.Core;

namespace Microsoft.Office.Tools.Outlook
{
    public class Factory
    {
        public FormRegionManifest CreateFormRegionManifest()
        {
            return new FormRegionManifest();
        }
    }

    public class FormRegionManifest
    {
        public string FormRegionName { get; set; }

        public FormRegionManifestIcons Icons { get; } = new FormRegionManifestIcons();
    }

    public class FormRegionManifestIcons
    {
        public Image Page { get; set; }
    }

    [Guid("c82d05cb-4caa-47f4-b542-9d47d44e5c5d")]
    public interface IFormRegionFactory
    {
        FormRegionManifest Manifest { get; }

        FormRegionBase CreateFormRegion(Microsoft.Office.Interop.Outlook.FormRegion formRegion);
    }

    public class OutlookAddInBase
    {
        /// <summary>
        /// How the host asks the add-in for a service: its ribbon, or its form region factories.
        /// </summary>
        public object RequestService(Guid serviceGuid)
        {
            if (serviceGuid == typeof(IRibbonExtensibility).GUID)
                return CreateRibbonExtensibilityObject();
            if (serviceGuid == typeof(IFormRegionFactory).GUID)
                return GetType().Assembly.GetTypes()
                    .Where(t => typeof(IFormRegionFactory).IsAssignableFrom(t) && !t.IsAbstract)
                    .Select(t => (IFormRegionFactory)Activator.CreateInstance(t))
                    .ToArray();
            return null;
        }

        protected virtual IRibbonExtensibility CreateRibbonExtensibilityObject()
        {
            return null;
        }
    }

    /// <summary>
    /// A form region: raises FormRegionShowing when first shown and FormRegionClosed when the
    /// window holding it closes.
    /// </summary>
    public class FormRegionBase : UserControl
    {
        public FormRegionBase(Factory factory, Microsoft.Office.Interop.Outlook.FormRegion formRegion)
        {
        }

        public event EventHandler FormRegionShowing;

        public event EventHandler FormRegionClosed;

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            Form form = FindForm();
            if (form != null)
                form.FormClosed += (sender, args) => FormRegionClosed?.Invoke(this, EventArgs.Empty);
            FormRegionShowing?.Invoke(this, EventArgs.Empty);
        }
    }
}
