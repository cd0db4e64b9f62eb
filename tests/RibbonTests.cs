/*
 * Checks the add-in's contact menu against the object model in use. The ribbon XML may name only
 * callbacks that TelvirixRibbon has, and only buttons that match contact phone fields. Labels,
 * icons and visibility must follow the selected contact, whether it comes from the explorer
 * selection or an open inspector.
 */
using System.Linq;
using System.Xml.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Outlook;
using Xunit;

namespace PelvoLio.Tests
{
    public class RibbonTests
    {
        [Fact]
        public void DefinitionNamesOnlyRibbonCallbacksAndContactPhoneFields()
        {
            XDocument ui = XDocument.Parse(StandIn.StartAddIn().GetCustomUI("Microsoft.Outlook.Explorer"));

            // Any attribute starting with "on" or "get", such as onAction or getLabel, is treated
            // as a callback, and GetMethod must find a public method of that name.
            var callbacks = ui.Descendants().Attributes()
                .Where(a => a.Name.LocalName.StartsWith("on") || a.Name.LocalName.StartsWith("get"));
            Assert.All(callbacks, a => Assert.NotNull(typeof(TelvirixRibbon).GetMethod(a.Value)));
            var buttons = ui.Descendants().Where(e => e.Name.LocalName == "button").ToList();
            Assert.Equal(26, buttons.Count);
            // Ids map to _ContactItem properties once underscores are removed, as
            // Mobile_TelephoneNumber maps to MobileTelephoneNumber. With 13 phone fields and 26
            // ids that must all differ, some fields are reached through ids that differ only in
            // underscore placement.
            Assert.All(buttons, b => Assert.NotNull(typeof(_ContactItem).GetProperty(b.Attribute("id").Value.Replace("_", ""))));
            var ids = ui.Descendants().Attributes("id").Select(a => a.Value).ToList();
            Assert.Equal(ids.Count, ids.Distinct().Count());
        }

        [Fact]
        public void MenuLabelsFormatsAndHidesTheSelectedContactsNumbers()
        {
            var ribbon = StandIn.StartAddIn();
            var contact = new ContactItem { MobileTelephoneNumber = "1-555-123-4567 ext. 89", HomeTelephoneNumber = " 020 7946 0000 " };

            Assert.Equal("101LINK", ribbon.GetLabel(StandIn.Selected("Menu", null, contact)));
            Assert.NotNull(ribbon.GetIcon(StandIn.Selected("Menu", null, contact)));
            // "1-555-123-4567 ext. 89" is expected as "(555) 123-4567 x89". The padded home number
            // is only trimmed, and the empty car number hides its button.
            Assert.Equal("Mobile (555) 123-4567 x89", ribbon.GetLabel(StandIn.Selected("Mobile_TelephoneNumber", "Mobile", contact)));
            Assert.Equal("Home 020 7946 0000", ribbon.GetLabel(StandIn.Selected("Home_Telephone_Number", "Home", contact)));
            Assert.True(ribbon.GetVisible(StandIn.Selected("Mobile_TelephoneNumber", "Mobile", contact)));
            Assert.False(ribbon.GetVisible(StandIn.Selected("Car_TelephoneNumber", "Car", contact)));
        }

        [Fact]
        public void WithoutAnExplorerSelectionTheOpenContactIsUsed()
        {
            var ribbon = StandIn.StartAddIn();
            var application = new Application();
            application.Explorer = new Explorer { Application = application };
            application.Inspector = new Inspector { Application = application, CurrentItem = new ContactItem { CarTelephoneNumber = "555.123.4567" } };

            // Here the context is the inspector, with no explorer selection, and its
            // "555.123.4567" is expected as "(555) 123-4567".
            Assert.Equal("Car (555) 123-4567", ribbon.GetLabel(new RibbonControl { Id = "Car_Telephone_Number", Tag = "Car", Context = application.Inspector }));
        }
    }
}
