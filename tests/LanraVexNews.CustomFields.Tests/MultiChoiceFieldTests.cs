/*
 * xUnit tests of multi-choice custom fields: they create fields through the new field page
 * ("mmid=1", field type 3 and a control type), add elements, move and rename them, store defaults
 * and search options, and build child fields whose elements sit under a parent field's elements.
 * Results are checked both in the page and in the database, most often through the elements' texts
 * joined in position order. The tests share one site and database, and elements are looked up by
 * their text alone.
 */
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Xunit;

namespace LanraVexNews.CustomFields.Tests
{
    [Collection("site")]
    public class MultiChoiceFieldTests
    {
        /// <summary>
        /// Each dropdown is posted before the next step because the controls that follow depend on
        /// it; without a relation the name is simply set a second time, which keeps the call chain
        /// in one expression.
        /// </summary>
        private static Browser NewMultiField(string control, string name, string token, string relation = "0")
        {
            return new Browser().Open("mmid=1").Set("ddlFieldType", "3").Post("ddlFieldType").Set("ddlMultiControlType", control).Post("ddlMultiControlType")
                .Set("tbxCustomFieldName", name).Set("tbxToken", token).Set(relation == "0" ? "tbxCustomFieldName" : "rblIsParentOrChilde", relation == "0" ? name : relation).Click("btnSaveField");
        }

        private static Browser AddElements(Browser page, params string[] texts)
        {
            foreach (string text in texts)
                page.Set("tbxMultiControlElementText", text).Click("btnCreateDropDownElement");
            return page;
        }

        private static int Id(string table, string column, string value)
        {
            // Only the value is a parameter; table and column are written into the SQL. A missing
            // row gives 0.
            return Site.Execute("SELECT rowid FROM " + table + " WHERE " + column + " = @p0", value);
        }

        private static int Element(string text)
        {
            // The element is found by its text alone, across all fields.
            return Id("LanraVexNews_CFMultiElements", "Text", text);
        }

        private static string Order(string token)
        {
            // Elements are joined in Position order, for example "Red,White,Rose"; a field with no
            // elements gives null.
            return Site.Scalar("SELECT group_concat(Text, ',') FROM (SELECT e.Text FROM LanraVexNews_CFMultiElements e JOIN LanraVexNews_CustomFields f ON f.CustomFieldID = e.CustomFieldID WHERE f.Token = @p0 ORDER BY e.Position)", token);
        }

        private static string Row(Browser page, string text)
        {
            // Singleline lets "." cross line breaks and the lazy match ends each row at its first
            // "</tr>"; First throws when no row holds the text.
            return Regex.Matches(page.Html, "<tr[^>]*>(.*?)</tr>", RegexOptions.Singleline).Cast<Match>().Select(m => m.Value).First(r => r.Contains(text));
        }

        [Fact]
        public void DropDownFieldGetsElementsThatMoveRenameAndGiveTheDefault()
        {
            var page = NewMultiField("20", "Colour", "COLOUR");
            Assert.Equal("The custom field was saved.", page.Text("lblSaveInfo"));
            AddElements(page, "Red", "White", "Rose");
            Assert.Equal("The element 'Rose' was added.", page.Text("lblCreateMultiElementInfo"));
            Assert.Equal("Red,White,Rose", Order("COLOUR"));
            // The first row offers no Up and the last no Down.
            Assert.DoesNotContain(">Up<", Row(page, "Red"));
            Assert.DoesNotContain(">Down<", Row(page, "Rose"));

            // Moving Rose up turns "Red,White,Rose" into "Red,Rose,White"; moving Red down then
            // gives "Rose,Red,White".
            page.Command("Rose", "Up");
            Assert.Equal("Red,Rose,White", Order("COLOUR"));
            page.Command("Red", "Down");
            Assert.Equal("Rose,Red,White", Order("COLOUR"));

            // The edit row's text box has the same name as the element localization box.
            page.Command("White", "Edit").Set("txtThiredCultureElementText", "White wine").Command("White", "Update");
            Assert.Equal("Rose,Red,White wine", Order("COLOUR"));

            // The default is chosen by the element's row id; it is stored as IsSelected = 1 and
            // selected again when the field is reopened.
            page.Set("ddlDropDownListDefault", Element("Red").ToString()).Click("btnUpdateField");
            Assert.Equal("Red", Site.Scalar("SELECT Text FROM LanraVexNews_CFMultiElements WHERE IsSelected = 1 AND CustomFieldID = @p0", Id("LanraVexNews_CustomFields", "Token", "COLOUR")));
            Assert.Equal(Element("Red").ToString(), new Browser().Open("mmid=2&cfid=" + Id("LanraVexNews_CustomFields", "Token", "COLOUR")).Value("ddlDropDownListDefault"));
        }

        [Theory]
        [InlineData("")]
        [InlineData("This text is far too long for an element")]
        public void AnElementWithoutTextOrWithTooLongATextIsNotAdded(string text)
        {
            // The long text is padded to 300 characters, over the limit the message gives; the
            // tokens become "CLOSURE0" and "CLOSURE300", so the two cases create separate fields.
            if (text.Length > 0)
                text = text.PadRight(300, '.');
            var page = AddElements(NewMultiField("20", "Closure " + text.Length, "CLOSURE" + text.Length), text);

            Assert.Equal("Enter the element's text (less than 300 characters).", page.Text("lblCreateMultiElementInfo"));
            Assert.Null(Order("CLOSURE" + text.Length));
        }

        [Fact]
        public void CheckBoxListKeepsItsDefaultsAndSearchOptions()
        {
            var page = AddElements(NewMultiField("23", "Aromas", "AROMAS"), "Cherry", "Oak", "Vanilla");
            // Items 0 and 2 are Cherry and Vanilla, which the query below must find as selected.
            page.Check("cblCheckBoxListDefault_0", true).Check("cblCheckBoxListDefault_2", true)
                .Check("cbIsSearchable", true).Set("rblSearchLogicalOperator", "1").Set("rblSearchMultiCheckBoxViewType", "1").Click("btnUpdateField");

            int id = Id("LanraVexNews_CustomFields", "Token", "AROMAS");
            Assert.Equal("Cherry,Vanilla", Site.Scalar("SELECT group_concat(Text, ',') FROM LanraVexNews_CFMultiElements WHERE IsSelected = 1 AND CustomFieldID = @p0", id));
            Assert.Equal("1", Site.Scalar("SELECT SearchLogicalOperator FROM LanraVexNews_CustomFields WHERE CustomFieldID = @p0", id));
            // The view type is stored in the field's Options XML under
            // RangeSearchFieldSeparator/ViewType.
            Assert.Equal("1", XDocument.Parse(Site.Scalar("SELECT Options FROM LanraVexNews_CustomFields WHERE CustomFieldID = @p0", id)).Root.Element("RangeSearchFieldSeparator").Element("ViewType").Value);

            var edit = new Browser().Open("mmid=2&cfid=" + id);
            // An unchecked box has no value, so the middle item reads as null.
            Assert.NotNull(edit.Value("cblCheckBoxListDefault_0"));
            Assert.Null(edit.Value("cblCheckBoxListDefault_1"));
            Assert.NotNull(edit.Value("cblCheckBoxListDefault_2"));
            Assert.Equal("1", edit.Value("rblSearchLogicalOperator"));
            Assert.Equal("1", edit.Value("rblSearchMultiCheckBoxViewType"));
        }

        [Fact]
        public void RadioButtonListKeepsItsDefaultAndViewType()
        {
            var page = AddElements(NewMultiField("21", "Sweetness", "SWEETNESS"), "Dry", "Sweet");
            page.Set("rblRadioButtonListDefault", Element("Sweet").ToString()).Set("rblSearchMultiCheckBoxViewType", "1").Click("btnUpdateField");

            var edit = new Browser().Open("mmid=2&cfid=" + Id("LanraVexNews_CustomFields", "Token", "SWEETNESS"));
            Assert.Equal(Element("Sweet").ToString(), edit.Value("rblRadioButtonListDefault"));
            Assert.Equal("1", edit.Value("rblSearchMultiCheckBoxViewType"));
        }

        [Fact]
        public void ElementSourceTellsWhatComesAfterTheFirstSave()
        {
            var page = new Browser().Open("mmid=1").Set("ddlFieldType", "3").Post("ddlFieldType").Set("ddlMultiControlType", "21").Post("ddlMultiControlType");
            Assert.Equal("Save the field first, then add its elements.", page.Text("lblInfoMultiPreSave"));

            // Switching the element source changes the notice, and saving the field with that
            // source fails with "NonExistantSource", writing no row.
            page.Set("rblStandardTypeSourceSelect", "1").Post("rblStandardTypeSourceSelect");
            Assert.Equal("Save the field first; its elements come from the portal's common data.", page.Text("lblInfoMultiPreSave"));
            Assert.Equal("NonExistantSource", page.Set("tbxCustomFieldName", "Shared").Set("tbxToken", "SHARED").Click("btnSaveField").Text("lblSaveInfo"));
            Assert.Equal(0, Id("LanraVexNews_CustomFields", "Token", "SHARED"));
        }

        [Fact]
        public void ChildFieldGetsElementsUnderTheParentsElements()
        {
            AddElements(NewMultiField("20", "Country", "COUNTRY"), "France", "Italy");
            // Passing "childField" sets the relation list, which stores IsChilde = 1.
            var page = NewMultiField("20", "Wine region", "WINEREGION", "childField");
            Assert.Equal("1", Site.Scalar("SELECT IsChilde FROM LanraVexNews_CustomFields WHERE Token = 'WINEREGION'"));

            // Posting the chosen parent field fills the parent element list with its elements.
            page.Set("ddlParentCFSelect", Id("LanraVexNews_CustomFields", "Token", "COUNTRY").ToString()).Post("ddlParentCFSelect");
            Assert.Contains(">Italy</option>", page.Html);
            // These two saves must fail, first with no parent element chosen and then with an
            // empty text, each with its own message.
            Assert.Equal("Najprej izberi nadelement, ki smo ga ustvarili", page.Set("tbxElementWithParentText", "Provence").Click("btnSaveElementWithParent").Text("lblSaveElementWithParentInfo"));
            Assert.StartsWith("Fokus je na vnosnem polju", page.Set("ddlSelectPerentElement", Element("France").ToString()).Set("tbxElementWithParentText", "").Click("btnSaveElementWithParent").Text("lblSaveElementWithParentInfo"));

            page.Set("ddlSelectPerentElement", Element("France").ToString()).Set("tbxElementWithParentText", "Provence").Click("btnSaveElementWithParent");
            Assert.Equal("Šifrant 'Provence' je bil uspešno dodan.", page.Text("lblSaveElementWithParentInfo"));
            page.Set("ddlSelectPerentElement", Element("France").ToString()).Set("tbxElementWithParentText", "Alsace").Click("btnSaveElementWithParent");
            // The partial post returns the update panel's markup; newlines are removed so the
            // pattern can cross lines, and it expects the filter set to Italy, the parent just
            // used, with France's Provence not listed.
            string redrawn = page.Set("ddlSelectPerentElement", Element("Italy").ToString()).Set("tbxElementWithParentText", "Tuscany").PartialPost("upCreateChildeElement", "btnSaveElementWithParent", true);
            Assert.Matches("ddlFilterByCFELParentID.*selected=\"selected\" value=\"" + Element("Italy") + "\".*Country / Italy", redrawn.Replace("\n", ""));
            Assert.DoesNotContain("Provence", redrawn);

            page.Set("ddlFilterByCFELParentID", Element("France").ToString()).Post("ddlFilterByCFELParentID");
            Assert.Contains(">Alsace<", page.Html);
            Assert.DoesNotContain(">Tuscany<", page.Html);
            // Alsace was added after Provence, so moving it up gives "Alsace,Provence,Tuscany".
            page.Set("ddlSelectPerentElement", Element("France").ToString()).Command("Alsace", "Up");
            Assert.Equal("Alsace,Provence,Tuscany", Order("WINEREGION"));

            // Filter "0" shows the elements of every parent; the edit row's parent list shows
            // France selected for Alsace.
            page.Set("ddlFilterByCFELParentID", "0").Post("ddlFilterByCFELParentID").Command("Alsace", "Edit");
            Assert.Matches("selected=\"selected\" value=\"" + Element("France") + "\">France<", Row(page, "Alsace"));
            // Changing Provence's parent to Italy rewrites its ParentElementID.
            page.Command("Alsace", "Cancel").Command("Provence", "Edit")
                .Set("ddlParentControls", Element("Italy").ToString()).Command("Provence", "Update");
            Assert.Equal(Element("Italy"), Site.Execute("SELECT ParentElementID FROM LanraVexNews_CFMultiElements WHERE Text = 'Provence'"));

            // Reset clears the parent of every element of the child field; COUNT(ParentElementID)
            // counts only the values that are not null.
            page.Link("lbResetParentCF");
            Assert.Equal(0, Site.Execute("SELECT COUNT(ParentElementID) FROM LanraVexNews_CFMultiElements WHERE CustomFieldID = @p0", Id("LanraVexNews_CustomFields", "Token", "WINEREGION")));
        }
    }
}
