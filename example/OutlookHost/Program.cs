// The example host: does Outlook's part for the add-in and no more. It selects a contact whose phone
// fields come from the command line as Field=value, starts the add-in, renders its contact menu and
// docks its form region in one window.
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Office.Tools.Outlook;

namespace OutlookHost
{
    /// <summary>
    /// Main builds a minimal Outlook state by hand, then wires the add-in's ribbon callbacks and
    /// form regions into ordinary Windows Forms controls in one window.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// The onLoad callback only needs some IRibbonUI object, and this one offers no members to
        /// call back on.
        /// </summary>
        private class HostRibbonUI : IRibbonUI
        {
        }

        [STAThread]
        private static void Main(string[] args)
        {
            // The name is written out in full because System.Windows.Forms also has an Application
            // type and both namespaces are imported.
            var application = new Microsoft.Office.Interop.Outlook.Application();
            // The explorer points back to the same application, so code that goes from the menu's
            // context to the application finds this instance.
            application.Explorer = new Explorer { Application = application };
            var contact = new ContactItem();
            // Each argument is split at its first '=' only, so "MobileTelephoneNumber=+1 555 123
            // 4567" sets that property to "+1 555 123 4567" and a value may itself contain '='. An
            // argument without '=' fails on field[1], and a name that is not a ContactItem
            // property fails on SetValue.
            foreach (string[] field in args.Select(arg => arg.Split(new[] { '=' }, 2)))
                typeof(ContactItem).GetProperty(field[0]).SetValue(contact, field[1]);
            application.Explorer.Selection.Add(contact);

            var addIn = new PelvoLio.ThisAddIn(new Factory());
            var ribbon = (IRibbonExtensibility)addIn.RequestService(typeof(IRibbonExtensibility).GUID);
            // The ribbon XML is parsed once and is used both for onLoad here and for building the
            // contact menu below.
            XElement ui = XElement.Parse(ribbon.GetCustomUI("Microsoft.Outlook.Explorer"));
            // The onLoad callback is read from the root customUI element and runs before any menu
            // callback, as Office orders them.
            Call(ribbon, ui, "onLoad", new HostRibbonUI());

            var window = new Form { Text = "Contact", Size = new Size(720, 520) };
            var tabs = new TabControl { Dock = DockStyle.Fill, ImageList = new ImageList() };
            foreach (IFormRegionFactory factory in (IFormRegionFactory[])addIn.RequestService(typeof(IFormRegionFactory).GUID))
            {
                tabs.ImageList.Images.Add(factory.Manifest.Icons.Page);
                // The icon was added just above, so Count - 1 is its index; for example, the
                // second factory's page gets image 1.
                var page = new TabPage(factory.Manifest.FormRegionName) { ImageIndex = tabs.ImageList.Images.Count - 1 };
                // No Outlook FormRegion exists in this host, so null is passed.
                FormRegionBase region = factory.CreateFormRegion(null);
                region.Dock = DockStyle.Fill;
                page.Controls.Add(region);
                tabs.TabPages.Add(page);
            }
            window.Controls.Add(tabs);

            var menu = new FlowLayoutPanel { Dock = DockStyle.Left, Width = 300, FlowDirection = FlowDirection.TopDown };
            // The first child of the element whose idMso is ContextMenuContactItem is taken as the
            // add-in's menu; First throws if either is missing.
            XElement contextMenu = ui.Descendants().First(e => (string)e.Attribute("idMso") == "ContextMenuContactItem").Elements().First();
            // The menu element gets a button of its own, followed by one for each direct child;
            // deeper descendants are not shown.
            foreach (XElement element in new[] { contextMenu }.Concat(contextMenu.Elements()))
            {
                var control = new RibbonControl { Id = (string)element.Attribute("id"), Tag = (string)element.Attribute("tag"), Context = application.Explorer };
                // Only elements that declare getVisible can be hidden; all others are always
                // shown.
                if (element.Attribute("getVisible") != null && !(bool)Call(ribbon, element, "getVisible", control))
                    continue;
                var button = new Button { AutoSize = true, TextImageRelation = TextImageRelation.ImageBeforeText };
                // Labels and images are fetched for every shown element, so each one must name
                // both callbacks.
                button.Text = (string)Call(ribbon, element, "getLabel", control);
                button.Image = (Image)Call(ribbon, element, "getImage", control);
                if (element.Attribute("onAction") != null)
                    button.Click += (sender, e) => Call(ribbon, element, "onAction", control);
                menu.Controls.Add(button);
            }
            // Because it is added after the Fill-docked tabs, WinForms docks the menu first, and
            // the tabs fill only the space to its right.
            window.Controls.Add(menu);

            System.Windows.Forms.Application.Run(window);
        }

        /// <summary>
        /// Calls the ribbon callback that the element's attribute names, as Office does.
        /// </summary>
        private static object Call(object ribbon, XElement element, string attribute, object control)
        {
            // The attribute value is looked up as a method name on the ribbon's runtime type and
            // called with the control as its only argument. For example, getVisible="GetVisible"
            // runs ribbon.GetVisible(control), and its bool comes back boxed.
            return ribbon.GetType().GetMethod((string)element.Attribute(attribute)).Invoke(ribbon, new[] { control });
        }
    }
}
