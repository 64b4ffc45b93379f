/*
 * Checks that the add page (mmid=1) offers the field type chooser without listing fields, and that
 * the list page (mmid=2) shows the portal's fields by name and token.
 */
using Xunit;

namespace LanraVexNews.CustomFields.Tests
{
    [Collection("site")]
    public class OpenPageTests
    {
        [Fact]
        public void AddModeShowsTheFieldTypeChooserAndListModeTheFieldsOfThePortal()
        {
            Site.Execute("INSERT INTO LanraVexNews_CustomFields (PortalID, ControlTypeID, Name, Token) VALUES (0, 1, 'Acidity', 'ACIDITY')");

            var add = new Browser().Open("mmid=1");
            Assert.Contains("Create a new custom field", add.Html);
            Assert.Contains(">Upload field</option>", add.Html);
            // The field inserted above exists in the database, yet the add page must not show it;
            // only the list page below names it.
            Assert.DoesNotContain("Acidity", add.Html);

            var list = new Browser().Open("mmid=2");
            Assert.Contains("Custom fields of the portal", list.Html);
            Assert.Contains("List of custom fields</a>", list.Html);
            Assert.Contains("Acidity", list.Html);
            Assert.Contains("ACIDITY", list.Html);
        }
    }
}
