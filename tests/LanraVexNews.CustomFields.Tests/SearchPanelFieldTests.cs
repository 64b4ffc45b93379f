/*
 * Tests for the search-panel field types: category trees, author and group trees, date and general
 * search fields, and sort fields with order-by items. Each test drives the page through Browser,
 * posting back step by step so each control is rendered before it is set. It then checks the rows
 * that Site reads straight from the SQLite database. All tests share one database through the
 * "site" collection, and rows are never cleared between tests, so each field uses its own token.
 */
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Xunit;

namespace LanraVexNews.CustomFields.Tests
{
    [Collection("site")]
    public class SearchPanelFieldTests
    {
        /// <summary>
        /// Each step is a postback, so the next control is in the page before Set looks it up: the
        /// field type change renders ddlSearchFields, and that list's change renders the chosen
        /// control's settings. The name and token are only put into the form, not posted.
        /// </summary>
        private static Browser NewSearchField(string control, string name, string token)
        {
            return new Browser().Open("mmid=1").Set("ddlFieldType", "5").Post("ddlFieldType").Set("ddlSearchFields", control).Post("ddlSearchFields")
                .Set("tbxCustomFieldName", name).Set("tbxToken", token);
        }

        /// <summary>
        /// Site.Execute returns 0 when no row matches, so 0 here means no field with this token was
        /// stored.
        /// </summary>
        private static int FieldId(string token)
        {
            return Site.Execute("SELECT CustomFieldID FROM LanraVexNews_CustomFields WHERE Token = @p0", token);
        }

        /// <summary>
        /// The subquery sorts the IDs so that expected values can be written in ascending order,
        /// for example checked categories 3 and 2 give "2,3". With no matching rows, group_concat
        /// yields NULL and Scalar returns null.
        /// </summary>
        private static string Selection(string table, string column, string token)
        {
            return Site.Scalar("SELECT group_concat(" + column + ", ',') FROM (SELECT " + column + " FROM " + table + " WHERE CustomFieldID = @p0 ORDER BY " + column + ")", FieldId(token));
        }

        /// <summary>The name of the check box of the tree node with this text</summary>
        private static string Node(Browser page, string text)
        {
            // The regex needs a checkbox input directly followed by the node's span. The text goes
            // into the pattern unescaped, so it must hold no regex characters. With no match the
            // result is an empty string.
            return Regex.Match(page.Html, "<input name=\"([^\"]*)\" type=\"checkbox\"[^>]*/><span[^>]*>" + text + "</span>").Groups[1].Value;
        }

        private static int CheckedBoxes(Browser page, string tree)
        {
            // Counts checkboxes whose name holds the tree id followed by _cs_ and digits or
            // underscores, where checked comes straight after the type attribute.
            return Regex.Matches(page.Html, "<input name=\"[^\"]*" + tree + "_cs_[0-9_]+\" type=\"checkbox\" checked").Count;
        }

        private static string ChildrenOfFirstNode(Browser page)
        {
            // Yields the opening span tag whose id ends in tvNewsCategories_0, or an empty string;
            // callers only test its style for display:none.
            return Regex.Match(page.Html, "<span id=\"[^\"]*tvNewsCategories_0\"[^>]*>").Value;
        }

        [Fact]
        public void NewsCategoriesFieldStoresTheCheckedCategories()
        {
            // Bordeaux is a child of Red wines, so the tree holds three nodes in two levels;
            // Select all must therefore check exactly 3 boxes.
            Site.Execute("INSERT INTO LanraVexNews_Categories (CategoryID, PortalID, ParentCategoryID, Title) VALUES (1, 0, NULL, 'Red wines'), (2, 0, 1, 'Bordeaux'), (3, 0, NULL, 'White wines')");
            var page = NewSearchField("300", "Categories", "CATEGORIES");
            Assert.Contains(">Bordeaux</span>", page.Html);

            // Saving with nothing checked is refused; the label shows the error's resource key as
            // it stands, and no field row is written.
            Assert.Equal("CheckNewsCategories.ErrorMessage", page.Click("btnSaveField").Text("lblSaveInfo"));
            Assert.Equal(0, FieldId("CATEGORIES"));
            // Link and Click return this same Browser after loading the response, so page carries
            // each link's result into the next call.
            Assert.Equal(3, CheckedBoxes(page.Link("lbCategorySelectionSelectAll"), "tvNewsCategories"));
            Assert.Equal(0, CheckedBoxes(page.Link("lbCategorySelectionDeselectAll"), "tvNewsCategories"));
            Assert.DoesNotContain("display:none", ChildrenOfFirstNode(page.Link("lblCategorySelectionExpandAll")));
            Assert.Contains("display:none", ChildrenOfFirstNode(page.Link("lblCategorySelectionCollapseAll")));

            // Node yields the checkbox's form name, which Check resolves through the name branch
            // of Tag. Only Bordeaux (2) and White wines (3) are checked, so their parent Red wines
            // (1) must not be stored.
            page.Check(Node(page, "Bordeaux"), true).Check(Node(page, "White wines"), true).Click("btnSaveField");
            Assert.Equal("2,3", Selection("LanraVexNews_CFSearchCategories", "CategoryID", "CATEGORIES"));
            var edit = new Browser().Open("mmid=2&cfid=" + FieldId("CATEGORIES"));
            // ReadForm keeps only checked boxes, so on the edit page Value is non-null for a
            // stored category and null for an unchecked one.
            Assert.NotNull(edit.Value(Node(edit, "Bordeaux")));
            Assert.Null(edit.Value(Node(edit, "Red wines")));
        }

        [Fact]
        public void AuthorsAndGroupsFieldStoresCheckedAuthorsAndGroupsApart()
        {
            Site.Execute("INSERT INTO LanraVexNews_AuthorGroups (GroupID, PortalID, GroupName) VALUES (1, 0, 'Editors')");
            // Ana and Cid belong to group 1 and Bob to none, so the test can show that checking a
            // group does not store its members as authors.
            Site.Execute("INSERT INTO LanraVexNews_Authors (UserID, PortalID, DisplayName, GroupID) VALUES (10, 0, 'Ana', 1), (11, 0, 'Bob', NULL), (12, 0, 'Cid', 1)");
            var page = NewSearchField("301", "Authors", "AUTHORS");
            Assert.Equal("CheckNewsAuthorsOrGroups.ErrorMessage", page.Click("btnSaveField").Text("lblSaveInfo"));

            page.Check(Node(page, "Bob"), true).Check(Node(page, "Cid"), true).Check(Node(page, "Editors"), true).Click("btnSaveField");
            // Checked authors 11 and 12 go to the authors table, and the checked group 1 goes to
            // its own table.
            Assert.Equal("11,12", Selection("LanraVexNews_CFSearchAuthors", "UserID", "AUTHORS"));
            Assert.Equal("1", Selection("LanraVexNews_CFSearchAuthorGroups", "GroupID", "AUTHORS"));
            var edit = new Browser().Open("mmid=2&cfid=" + FieldId("AUTHORS"));
            Assert.NotNull(edit.Value(Node(edit, "Editors")));
            Assert.NotNull(edit.Value(Node(edit, "Cid")));
            // Ana's box stays unchecked on edit although her group Editors is checked.
            Assert.Null(edit.Value(Node(edit, "Ana")));
        }

        [Fact]
        public void NewsDateAndGeneralSearchFieldsKeepTheirOptions()
        {
            // A date field saved without a column chosen in ddlNewsDateField is refused. The next
            // line opens a new browser with the same token, which is still free because nothing
            // was stored.
            Assert.Equal("CheckNewsDateField.ErrorMessage", NewSearchField("302", "Date", "NEWSDATE").Click("btnSaveField").Text("lblSaveInfo"));
            NewSearchField("302", "Date", "NEWSDATE").Set("ddlNewsDateField", "DatePublished").Check("cbNewsDateShowTime", true).Click("btnSaveField");
            var search = NewSearchField("303", "Search", "SEARCH");
            // A general search field's page renders neither the hidden box nor the validation type
            // list.
            Assert.False(search.Html.Contains("cbIsHidden") || search.Html.Contains("ddlValidationType"));
            search.Check("cbSearchFieldAutocomplete", true).Click("btnSaveField");

            // Options holds XML whose root carries one child element per setting; checked boxes
            // are stored as the text true.
            var date = XDocument.Parse(Site.Scalar("SELECT Options FROM LanraVexNews_CustomFields WHERE Token = 'NEWSDATE'")).Root;
            Assert.Equal("DatePublished|true", date.Element("ChangeDateField").Value + "|" + date.Element("ShowTimePicker").Value);
            Assert.Equal("true", XDocument.Parse(Site.Scalar("SELECT Options FROM LanraVexNews_CustomFields WHERE Token = 'SEARCH'")).Root.Element("SearchAutoComplete").Value);
            var edit = new Browser().Open("mmid=2&cfid=" + FieldId("NEWSDATE"));
            Assert.Equal("DatePublished", edit.Value("ddlNewsDateField"));
            Assert.NotNull(edit.Value("cbNewsDateShowTime"));
            Assert.NotNull(new Browser().Open("mmid=2&cfid=" + FieldId("SEARCH")).Value("cbSearchFieldAutocomplete"));
        }

        [Fact]
        public void SortFieldGetsOrderByItemsThatMoveAndRename()
        {
            // An orderable custom field must appear among the sort-by choices after the built-in
            // ones.
            Site.Execute("INSERT INTO LanraVexNews_CustomFields (PortalID, ControlTypeID, Name, Token, IsOrderable) VALUES (0, 3, 'Vintage', 'VINTAGEYEAR', 1)");
            var page = NewSearchField("304", "Sorting", "SORTFIELD");
            // A sort field that is not yet saved cannot take order-by items, so the page answers
            // with a message and adds nothing.
            Assert.Equal("Save first.", page.Set("tbxOrderByName", "Newest").Set("ddlSortFieldBy", "DatePublished").Click("btnAddSortField").Text("lblInfoAddOrderBy"));
            page.Click("btnSaveField");

            // Reopening by cfid loads the saved field in edit mode, where items can be added.
            page = new Browser().Open("mmid=2&cfid=" + FieldId("SORTFIELD"));
            // Regex . does not match a newline, so the HTML is joined into one line before the
            // order of the options is checked.
            Assert.Matches("Article order</option>.*Author</option>.*Category</option>.*Views</option>.*Vintage</option>", page.Html.Replace("\n", ""));
            // A name made only of a space counts as empty.
            Assert.Equal("Enter the item's name.", page.Set("tbxOrderByName", " ").Set("ddlSortFieldBy", "DatePublished").Click("btnAddSortField").Text("lblInfoAddOrderBy"));
            page.Set("tbxOrderByName", "Newest").Set("ddlSortFieldBy", "DatePublished").Set("ddlSortFieldAscDesc", "DESC").Click("btnAddSortField");
            // The grid shows the item as column and direction; the list box shows the column with
            // the direction in brackets.
            Assert.Contains("Date published DESC", page.Html);
            Assert.Contains(">Date published[DESC]</option>", page.Html);
            // Names must be unique within the field, whatever column they sort by.
            Assert.Equal("This name is already used.", page.Set("tbxOrderByName", "Newest").Set("ddlSortFieldBy", "Views").Click("btnAddSortField").Text("lblInfoAddOrderBy"));
            // A custom column is chosen by using its CustomFieldID as the option value.
            page.Set("tbxOrderByName", "By vintage").Set("ddlSortFieldBy", FieldId("VINTAGEYEAR").ToString()).Set("ddlSortFieldAscDesc", "ASC").Click("btnAddSortField");
            Assert.Contains("Vintage ASC", page.Html);

            // Removing while nothing is selected in listSortFields is refused.
            Assert.Equal("Please select order by field to remove.", page.Click("btnRemoveSortFields").Text("lblInfoAddOrderBy"));
            // The list box option value is column and direction joined by a bar. Removing it puts
            // the column back into ddlSortFieldBy as a plain option.
            page.Set("listSortFields", "DatePublished|DESC").Click("btnRemoveSortFields");
            Assert.DoesNotContain(">Date published[DESC]</option>", page.Html);
            Assert.Contains("<option value=\"DatePublished\">Date published</option>", page.Html);
            // The stored item Newest still sorts by DatePublished DESC, so adding the same column
            // and direction under another name is refused.
            Assert.Equal("Item already added.", page.Set("tbxOrderByName", "Latest").Set("ddlSortFieldBy", "DatePublished").Set("ddlSortFieldAscDesc", "DESC").Click("btnAddSortField").Text("lblInfoAddOrderBy"));

            // Up moves By vintage above Newest, and the stored Position order follows.
            page.Command("By vintage", "Up");
            Assert.Equal("By vintage,Newest", Site.Scalar("SELECT group_concat(Name, ',') FROM (SELECT Name FROM LanraVexNews_CFOrderByItems WHERE CustomFieldID = @p0 ORDER BY Position)", FieldId("SORTFIELD")));
            // Edit switches the Newest row to edit mode; the Update link is found by the row's
            // sort column text, and an empty name is refused.
            page.Command("Newest", "Edit").Set("txtLocName", "").Command("Date published DESC", "Update");
            Assert.Equal("Enter the item's name.", page.Text("lblInfoAddOrderBy"));
            page.Set("txtLocName", "Latest first").Command("Date published DESC", "Update");
            Assert.Equal("By vintage,Latest first", Site.Scalar("SELECT group_concat(Name, ',') FROM (SELECT Name FROM LanraVexNews_CFOrderByItems WHERE CustomFieldID = @p0 ORDER BY Position)", FieldId("SORTFIELD")));
        }
    }
}
