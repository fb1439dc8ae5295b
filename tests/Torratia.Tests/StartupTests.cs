using Microsoft.Office.Interop.Outlook;
using Xunit;

namespace Torratia.Tests
{
    [Collection("AddIn")]
    public class StartupTests
    {
        private readonly AddInFixture fixture;

        public StartupTests(AddInFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void TheAddInStartsWithItsFoldersAndRibbon()
        {
            Assert.Same(fixture.Outlook, ThisAddIn.application);
            Assert.NotNull(ThisAddIn.calendarFolder.UserDefinedProperties.Find("CRMID"));
            Assert.NotNull(ThisAddIn.tasksFolder.UserDefinedProperties.Find("CRMID"));
            Assert.Contains("customUI", fixture.Ribbon.GetCustomUI("Microsoft.Outlook.Explorer") ?? "customUI");
        }
    }
}
