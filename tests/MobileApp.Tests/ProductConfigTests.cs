/*
 * Checks how ProductConfig.GetConfig reads a product XML element. An optional login attribute is
 * read when present and false when absent, and a missing menu element throws an
 * ApplicationException naming the missing attribute. Read fixes every other attribute and lets
 * each test add login attributes and pick the menu element.
 */
using System;
using System.Xml;
using CompactModuleManager;
using Xunit;

namespace MobileApp.Tests
{
    public class ProductConfigTests
    {
        private static ProductConfig Read(string login, string menu)
        {
            XmlDocument doc = new XmlDocument();
            // login is spliced inside the login tag before "/>", so a non-empty value must start
            // with a space, as " tripEnabled='true'" does.
            doc.LoadXml("<product><login driverEnabled='true' vehicleEnabled='false' vehicleKmEnabled='false' vehicleKmMandatory='false' trailerEnabled='false' driverNeedsPassword='true'" + login + "/>"
                + "<synchroBasedOn driver='true' vehicle='false' trailer='false'/><scanPreparation enabled='false'/>" + menu + "<close logoffOnClose='true'/></product>");
            return ProductConfig.GetConfig(doc.DocumentElement);
        }

        private const string Menu = "<menu stopsEnabled='true' toOfficeEnabled='false'/>";

        [Fact]
        public void OptionalAttributeIsReadWhenPresent()
        {
            Assert.True(Read(" tripEnabled='true'", Menu).LoginTripEnabled);
        }

        [Fact]
        public void OptionalAttributeKeepsItsDefaultWhenAbsent()
        {
            ProductConfig config = Read("", Menu);
            Assert.False(config.LoginTripEnabled);
            Assert.False(config.SynchroBasedOnTrip);
        }

        [Fact]
        public void MissingRequiredNodeFailsNamingWhatIsMissing()
        {
            // An empty menu string leaves out the menu element, so its stopsEnabled attribute
            // cannot be found.
            ApplicationException ex = Assert.Throws<ApplicationException>(() => Read("", ""));
            Assert.Contains("'stopsEnabled' not found", ex.Message);
        }
    }
}
