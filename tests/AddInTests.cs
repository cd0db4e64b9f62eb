/*
 * Checks that constructing the add-in registers it in Globals, and that RequestService hands back
 * a TelvirixRibbon and exactly one form region factory named 101LINK. That factory must have a
 * page icon and build a TelvirixWebFormRegion.
 */
using Microsoft.Office.Core;
using Microsoft.Office.Tools.Outlook;
using Xunit;

namespace PelvoLio.Tests
{
    public class AddInTests
    {
        [Fact]
        public void StartRegistersTheAddInAndHandsTheHostItsRibbonAndFormRegion()
        {
            var addIn = new ThisAddIn(new Factory());

            Assert.Same(addIn, Globals.ThisAddIn);
            Assert.IsType<TelvirixRibbon>(addIn.RequestService(typeof(IRibbonExtensibility).GUID));

            var factory = Assert.Single((IFormRegionFactory[])addIn.RequestService(typeof(IFormRegionFactory).GUID));
            Assert.Equal("101LINK", factory.Manifest.FormRegionName);
            Assert.NotNull(factory.Manifest.Icons.Page);
            Assert.IsType<TelvirixWebFormRegion>(factory.CreateFormRegion(null));
        }
    }
}
