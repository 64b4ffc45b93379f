/*
 * Tests for single-value custom fields: text box types, yes/no, money and upload fields. They
 * cover create, edit, update, delete, the token check, search ranges, and cancel and close. Each
 * test builds the add page through postbacks, fills the form, clicks a button, and then compares
 * the row or its Options XML, read through Site, with what was typed. The database is shared by
 * every test in the "site" collection and never reset, so each test picks tokens no other test
 * uses.
 */
using System.Xml.Linq;
using Xunit;

namespace LanraVexNews.CustomFields.Tests
{
    [Collection("site")]
    public class SingleValueFieldTests
    {
        /// <summary>
        /// The field type list posts back to render that type's controls; the text box type, when
        /// given, needs a second postback to render its own controls.
        /// </summary>
        private static Browser NewField(string fieldType, string textBoxType = null)
        {
            var page = new Browser().Open("mmid=1").Set("ddlFieldType", fieldType).Post("ddlFieldType");
            return textBoxType == null ? page : page.Set("ddlTextBoxType", textBoxType).Post("ddlTextBoxType");
        }

        /// <summary>
        /// Yields 0 when no row has this token, which the tests use to assert that a refused save
        /// stored nothing.
        /// </summary>
        private static int FieldId(string token)
        {
            return Site.Execute("SELECT CustomFieldID FROM LanraVexNews_CustomFields WHERE Token = @p0", token);
        }

        /// <summary>
        /// Parses the field's Options column as XML and yields its root, whose child elements hold
        /// the per-type settings.
        /// </summary>
        private static XElement Options(string token)
        {
            return XDocument.Parse(Site.Scalar("SELECT Options FROM LanraVexNews_CustomFields WHERE Token = @p0", token)).Root;
        }

        [Fact]
        public void CreateTextFieldStoresEveryValueAndListsIt()
        {
            var page = NewField("1", "1")
                .Set("tbxCustomFieldName", "Grape variety").Set("tbxToken", "GRAPE")
                .Check("cbLabelVisible", true).Set("tbxLabelOfTheFeild", "Grape").Set("tbxLabelHelp", "The main grape")
                .Check("cbRequired", true).Set("tbxRequiredErrorMsg", "Name the grape")
                .Set("ddlValidationType", "2").Set("tbxRegularExpression", "^[A-Za-z ]+$")
                .Check("cbIsPublished", true).Check("cbIsHidden", true)
                .Set("tbxDefaultValue", "Merlot").Check("cbMultiLineTextBox", true)
                .Click("btnSaveField");

            Assert.Equal("The custom field was saved.", page.Text("lblSaveInfo"));
            // SQLite's || yields NULL if any part is NULL, so this single string also proves that
            // every listed column was filled; checked boxes are stored as 1.
            Assert.Equal("Grape variety|1|Grape|The main grape|1|Name the grape|2|^[A-Za-z ]+$|1|1|Merlot",
                Site.Scalar("SELECT Name || '|' || ControlTypeID || '|' || LabelValue || '|' || LabelHelp || '|' || IsRequired || '|' || ValidationErrorMsg || '|' || ValidationType || '|' || RegularExpression || '|' || IsPublished || '|' || IsHidden || '|' || DefText FROM LanraVexNews_CustomFields WHERE Token = 'GRAPE'"));
            Assert.Equal("true", Options("GRAPE").Element("MultiLineTextBox").Value);
            Assert.Contains("Grape variety", new Browser().Open("mmid=2").Html);

            var edit = new Browser().Open("mmid=2&cfid=" + FieldId("GRAPE"));
            // The edit page loads the validation type and the regular expression back into their
            // controls.
            Assert.Equal("2|^[A-Za-z ]+$", edit.Value("ddlValidationType") + "|" + edit.Value("tbxRegularExpression"));
            // Updating with only cbIsOrderable changed must keep the validation settings and set
            // IsOrderable to 1.
            edit.Check("cbIsOrderable", true).Click("btnUpdateField");
            Assert.Equal("2|^[A-Za-z ]+$|1", Site.Scalar("SELECT ValidationType || '|' || RegularExpression || '|' || IsOrderable FROM LanraVexNews_CustomFields WHERE Token = 'GRAPE'"));
            // ReadForm gives a checked box without a value attribute the value "on".
            Assert.Equal("on", new Browser().Open("mmid=2&cfid=" + FieldId("GRAPE")).Value("cbIsOrderable"));
        }

        [Theory]
        [InlineData("3", "tbxDefaultValue", "42", "DefInteger", "42", true)]
        [InlineData("4", "tbxDefaultValue", "2.5", "DefDecimal", "2.5", true)]
        [InlineData("7", "tbxDefaultValue", "http://example.org/", "DefText", "http://example.org/", false)]
        [InlineData("9", "tbxDefaultValue", "12/24/2026", "DefDtime", "2026-12-24T00:00:00", true)]
        [InlineData("2", "rtbDefault", "<b>Dry</b>", "DefRichText", "<b>Dry</b>", false)]
        public void EachTextBoxTypeStoresItsDefault(string textBoxType, string box, string value, string column, string stored, bool orderable)
        {
            // Token TB plus the type keeps each theory case in its own row within the shared
            // database.
            string token = "TB" + textBoxType;
            var page = NewField("1", textBoxType);
            // The orderable flag says whether this text box type renders cbIsOrderable at all.
            Assert.Equal(orderable, page.Html.Contains("cbIsOrderable"));
            page.Set("tbxCustomFieldName", "Type " + textBoxType).Set("tbxToken", token).Set(box, value).Click("btnSaveField");

            Assert.Equal("The custom field was saved.", page.Text("lblSaveInfo"));
            // Each type keeps its default in its own column; for example the date 12/24/2026 comes
            // back as 2026-12-24T00:00:00.
            Assert.Equal(textBoxType + "|" + stored, Site.Scalar("SELECT ControlTypeID || '|' || " + column + " FROM LanraVexNews_CustomFields WHERE Token = @p0", token));
        }

        [Fact]
        public void TheTypesOwnOptionsAreStoredAndLoadBackOnEdit()
        {
            NewField("1", "6").Set("tbxCustomFieldName", "Contact").Set("tbxToken", "CONTACT").Check("cbHyperLinkOpenLinkInNewWindow", true).Click("btnSaveField");
            NewField("1", "9").Set("tbxCustomFieldName", "Tasting").Set("tbxToken", "TASTING").Check("cbShowTimePicker", true).Click("btnSaveField");
            // Ticking cbIsSearchable posts back to render the range step box; without that
            // postback Set would fail to find tbRangeSearchStepInteger.
            NewField("1", "3").Set("tbxCustomFieldName", "Bottles").Set("tbxToken", "BOTTLES").Check("cbIsSearchable", true).Post("cbIsSearchable")
                .Set("tbRangeSearchStepInteger", "6").Click("btnSaveField");

            Assert.Equal("true", Options("CONTACT").Element("OpenLinkInNewWindow").Value);
            Assert.Equal("true", Options("TASTING").Element("ShowTimePicker").Value);
            Assert.Equal("6", Options("BOTTLES").Element("RangeSearchStepInteger").Value);
            Assert.Equal("on", new Browser().Open("mmid=2&cfid=" + FieldId("CONTACT")).Value("cbHyperLinkOpenLinkInNewWindow"));
            Assert.Equal("on", new Browser().Open("mmid=2&cfid=" + FieldId("TASTING")).Value("cbShowTimePicker"));
            Assert.Equal("6", new Browser().Open("mmid=2&cfid=" + FieldId("BOTTLES")).Value("tbRangeSearchStepInteger"));
        }

        [Fact]
        public void CheckTokenTellsWhetherTheTokenIsFree()
        {
            // REGION is taken before the check, so the second check below is expected to find it
            // although the typed token contains a space.
            Site.Execute("INSERT INTO LanraVexNews_CustomFields (PortalID, ControlTypeID, Name, Token) VALUES (0, 1, 'Region', 'REGION')");
            var page = NewField("1", "1");

            Assert.Equal("The token is free.", page.Set("tbxToken", "COLOUR").Click("btnCheckToken").Text("lblCheckToken"));
            // Checking "REG ION" reports the token as taken by the field REGION inserted above.
            Assert.Equal("Another field has this token.", page.Set("tbxToken", "REG ION").Click("btnCheckToken").Text("lblCheckToken"));
        }

        [Theory]
        [InlineData("", "EMPTYNAME", "NameCannotBeEmpty.ErrorMessage")]
        [InlineData("No token", " ", "TokenCannotBeEmpty.ErrorMessage")]
        [InlineData("Taken token", "TAKEN", "Another field has this token.")]
        public void AFieldWithoutNameOrTokenOrWithATakenTokenIsNotStored(string name, string token, string message)
        {
            // This runs once per theory case, so TAKEN is inserted before each case; the count
            // below is taken after that insert, so only the save is measured.
            Site.Execute("INSERT INTO LanraVexNews_CustomFields (PortalID, ControlTypeID, Name, Token) VALUES (0, 1, 'Taken', 'TAKEN')");
            int before = Site.Execute("SELECT COUNT(*) FROM LanraVexNews_CustomFields");

            var page = NewField("1", "1").Set("tbxCustomFieldName", name).Set("tbxToken", token).Click("btnSaveField");

            Assert.Equal(message, page.Text("lblSaveInfo"));
            // An unchanged row count shows the refused save wrote nothing.
            Assert.Equal(before, Site.Execute("SELECT COUNT(*) FROM LanraVexNews_CustomFields"));
        }

        [Fact]
        public void NonAsciiTextIsStoredAsTyped()
        {
            // Browser encodes the form in the character set the page declares, so the umlaut and ß
            // must come back unchanged.
            NewField("1", "1").Set("tbxCustomFieldName", "Preis Größe").Set("tbxToken", "GROESSE").Click("btnSaveField");

            Assert.Equal("Preis Größe", Site.Scalar("SELECT Name FROM LanraVexNews_CustomFields WHERE Token = 'GROESSE'"));
        }

        [Fact]
        public void CreateYesNoFieldStoresItsDefault()
        {
            // cbLabelVisible and cbIsPublished are not touched here; they are stored as 1 because
            // the page renders them checked and ReadForm keeps them in the form.
            NewField("2").Set("tbxCustomFieldName", "Organic").Set("tbxToken", "ORGANIC").Set("tbxLabelOfTheFeild", "Organic wine").Check("cbDefaultValue", true).Click("btnSaveField");

            // The yes/no type chosen as "2" is stored with ControlTypeID 14.
            Assert.Equal("14|1|1|1|Organic wine", Site.Scalar("SELECT ControlTypeID || '|' || DefBool || '|' || IsPublished || '|' || ShowLabel || '|' || LabelValue FROM LanraVexNews_CustomFields WHERE Token = 'ORGANIC'"));
        }

        [Fact]
        public void EditLoadsTheFieldFromTheListOrTheUrlAndUpdateStoresTheChange()
        {
            NewField("1", "1").Set("tbxCustomFieldName", "Producer").Set("tbxToken", "PRODUCER").Check("cbMultiLineTextBox", true).Set("tbxDefaultValue", "Unknown").Click("btnSaveField");
            int id = FieldId("PRODUCER");

            // Command finds the first grid row holding the token and follows its Edit link.
            var fromList = new Browser().Open("mmid=2").Command("PRODUCER", "Edit");
            Assert.Equal("Producer", fromList.Value("tbxCustomFieldName"));
            Assert.Equal("Unknown", fromList.Value("tbxDefaultValue"));

            var page = new Browser().Open("mmid=2&cfid=" + id);
            Assert.Equal("Producer", page.Value("tbxCustomFieldName"));
            Assert.Equal("on", page.Value("cbMultiLineTextBox"));
            // Check false removes the box from the form, so the update posts it as unchecked and
            // Options stores false.
            page.Set("tbxCustomFieldName", "Wine producer").Set("tbxDefaultValue", "Estate").Check("cbMultiLineTextBox", false).Click("btnUpdateField");

            Assert.Equal("The custom field was updated.", page.Text("lblSaveInfo"));
            Assert.Equal("Wine producer|Estate", Site.Scalar("SELECT Name || '|' || DefText FROM LanraVexNews_CustomFields WHERE CustomFieldID = @p0", id));
            Assert.Equal("false", Options("PRODUCER").Element("MultiLineTextBox").Value);
            // A second update from the same page still writes to the same field id.
            page.Set("tbxCustomFieldName", "Wine maker").Click("btnUpdateField");
            Assert.Equal("Wine maker", Site.Scalar("SELECT Name FROM LanraVexNews_CustomFields WHERE CustomFieldID = @p0", id));
        }

        private static Browser RangeField(string textBoxType, string token, string from, string to)
        {
            // Each choice posts back to render the next control: searchable renders the extension
            // type, the extension type renders the range source, and the source renders the from
            // and to boxes.
            return NewField("1", textBoxType).Set("tbxCustomFieldName", token).Set("tbxToken", token)
                .Check("cbIsSearchable", true).Post("cbIsSearchable")
                .Set("rblSearchExtensionType", "1").Post("rblSearchExtensionType")
                .Set("rblCalculateFromDB", "1").Post("rblCalculateFromDB")
                .Set("tbxFromValue", from).Set("tbxToValue", to).Click("btnSaveField");
        }

        [Fact]
        public void ManualSearchRangeIsStoredAndLoadsBack()
        {
            RangeField("3", "VOLUME", "5", "10");

            // RangeSource 1 and the typed bounds are stored as given.
            Assert.Equal("1|5|10", Site.Scalar("SELECT RangeSource || '|' || FromValue || '|' || ToValue FROM LanraVexNews_CustomFields WHERE Token = 'VOLUME'"));
            var page = new Browser().Open("mmid=2&cfid=" + FieldId("VOLUME"));
            Assert.Equal("1", page.Value("rblSearchExtensionType"));
            Assert.Equal("1", page.Value("rblCalculateFromDB"));
            Assert.Equal("5", page.Value("tbxFromValue"));
            Assert.Equal("10", page.Value("tbxToValue"));

            page.Set("tbxToValue", "5").Click("btnUpdateField");
            // Equal bounds are refused; the save label stays empty, so no update took place.
            Assert.Equal("'From' and 'to' must differ.", page.Text("lblRangeSearchFromToManualInfo").Trim());
            Assert.Equal("", page.Text("lblSaveInfo"));
            page.Set("tbxToValue", "12").Click("btnUpdateField");
            Assert.Equal("", page.Text("lblRangeSearchFromToManualInfo"));
            Assert.Equal("The custom field was updated.", page.Text("lblSaveInfo"));
            page.Set("tbxFromValue", "x").Click("btnUpdateField");
            // A bound that is not a number is refused in the same way, with no save message.
            Assert.Equal("Invalid 'from' value.|", page.Text("lblRangeSearchFromToManualInfo").Trim() + "|" + page.Text("lblSaveInfo"));
        }

        [Theory]
        [InlineData("3", "10", "5", "'From' must be smaller than 'to'.")]
        [InlineData("4", "2.5", "2.5", "'From' and 'to' must differ.")]
        [InlineData("3", "x", "5", "Invalid 'from' value.")]
        [InlineData("3", "5", "", "Invalid 'to' value.")]
        [InlineData("9", "12/24/2026", "12/1/2026", "The 'from' date must be before the 'to' date.")]
        public void BadReversedOrEqualBoundsAreRejected(string textBoxType, string from, string to, string message)
        {
            // A random six-character token keeps the cases apart, so FieldId checks only this
            // case's refused save.
            string token = "BAD" + System.Guid.NewGuid().ToString("N").Substring(0, 6);
            var page = RangeField(textBoxType, token, from, to);

            Assert.Contains(message, page.Text("lblRangeSearchFromToManualInfo"));
            // The refused bounds leave no row with this token.
            Assert.Equal(0, FieldId(token));
        }

        [Fact]
        public void MoneyNeedsTheBaseCurrencyThenOffersCurrenciesAndTheirCultures()
        {
            var page = NewField("1", "5");
            // Without a base currency for portal 0, the page shows a notice with a link to the
            // currencies control.
            Assert.Contains("The portal has no base currency yet", page.Text("lblInfoWhenControlSelected"));
            Assert.Contains("ctl=currencies", page.Text("lblInfoWhenControlSelected"));

            Site.Execute("INSERT INTO LanraVexNews_PortalBaseCurrency (PortalID, ACodeBase) VALUES (0, 'EUR')");
            Site.Execute("INSERT INTO LanraVexNews_Currencies (ACode, Currency) VALUES ('EUR', 'Euro'), ('USD', 'US Dollar')");
            page = NewField("1", "5").Set("tbxCustomFieldName", "Price").Set("tbxToken", "PRICE");
            Assert.Equal("EUR", page.Text("lblBasePortalCurrencyValue"));
            // The currency list numbers its entries, so USD, the second currency, shows as "2."
            // with its code and name.
            Assert.Contains(">2. Code: USD, Currency: US Dollar<", page.Html);
            // Saving without a currency chosen in ddlMoneyDefSelect is refused.
            Assert.Equal("MoneyValueHasToBeSelected.ErrorMessage", page.Click("btnSaveField").Text("lblSaveInfo"));

            // Choosing EUR posts back and renders ddlCurrencySimbol, whose options are cultures
            // such as de-DE.
            page = NewField("1", "5").Set("tbxCustomFieldName", "Price").Set("tbxToken", "PRICE").Set("ddlMoneyDefSelect", "EUR").Post("ddlMoneyDefSelect");
            Assert.Contains(">de-DE, ", page.Html);
            page.Set("ddlCurrencySimbol", "de-DE").Set("tbxCurrencyDecimalDigits", "3").Set("tbxDefaultValue", "9.5").Click("btnSaveField");
            // The currency code, the culture and the decimal default are columns of the row, while
            // the decimal digits go into Options.
            Assert.Equal("EUR|de-DE|9.5", Site.Scalar("SELECT ACode || '|' || DisplayFormat || '|' || DefDecimal FROM LanraVexNews_CustomFields WHERE Token = 'PRICE'"));
            Assert.Equal("3", Options("PRICE").Element("CurrencyDecimalDigits").Value);
            Assert.Equal("de-DE", new Browser().Open("mmid=2&cfid=" + FieldId("PRICE")).Value("ddlCurrencySimbol"));
        }

        [Fact]
        public void UploadFieldStoresItsOptionsAndLoadsThemBack()
        {
            // A size limit that is not a number is refused, and so is a file type list that is
            // only a space.
            Assert.Equal("Incorrect value of Upload File Size", NewField("6").Set("tbxCustomFieldName", "Label scan").Set("tbxToken", "SCAN").Set("tbxUploadFileSizeLimit", "big").Set("tbxFileTypes", "pdf").Click("btnSaveField").Text("lblSaveInfo"));
            Assert.Equal("Incorrect value of File Types", NewField("6").Set("tbxCustomFieldName", "Label scan").Set("tbxToken", "SCAN").Set("tbxUploadFileSizeLimit", "500").Set("tbxFileTypes", " ").Click("btnSaveField").Text("lblSaveInfo"));
            // Both refused saves stored nothing under SCAN.
            Assert.Equal(0, FieldId("SCAN"));

            NewField("6").Set("tbxCustomFieldName", "Label scan").Set("tbxToken", "SCAN").Set("rblUploadContentType", "1").Set("tbxUploadFileSizeLimit", "500").Set("tbxFileTypes", "pdf; .jpg").Click("btnSaveField");
            var options = Options("SCAN");
            // "pdf; .jpg" is split into types with the dot and the spaces dropped, each stored as
            // a child element of FileTypes: pdf,jpg.
            Assert.Equal("1|500|pdf,jpg", options.Element("FileContentType").Value + "|" + options.Element("FileSizeLimit").Value + "|" + string.Join(",", System.Linq.Enumerable.Select(options.Element("FileTypes").Elements(), e => e.Name.LocalName)));

            var page = new Browser().Open("mmid=2&cfid=" + FieldId("SCAN"));
            Assert.Equal("500", page.Value("tbxUploadFileSizeLimit"));
            // Loading back joins the types, each followed by a semicolon: "pdf;jpg;".
            Assert.Equal("pdf;jpg;", page.Value("tbxFileTypes"));
            Assert.Equal("1", page.Value("rblUploadContentType"));
        }

        [Fact]
        public void DeleteRemovesTheFieldItsOrderByItemsAndUploadedFiles()
        {
            // A sort field and an orderable field AGE, so deleting AGE can be seen to touch only
            // the order-by items that point at it.
            Site.Execute("INSERT INTO LanraVexNews_CustomFields (PortalID, ControlTypeID, Name, Token, IsOrderable) VALUES (0, 304, 'Sorting', 'SORTING', 0), (0, 3, 'Age', 'AGE', 1)");
            int id = FieldId("SORTING"), age = FieldId("AGE");
            // Oldest sorts by the custom field AGE through CfIdOrderable; Newest sorts by a
            // built-in column through SysIdOrderable.
            Site.Execute("INSERT INTO LanraVexNews_CFOrderByItems (CustomFieldID, Name, SysIdOrderable, CfIdOrderable, SortOrder, Position) VALUES (@p0, 'Oldest', NULL, @p1, 'DESC', 1), (@p0, 'Newest', 2, NULL, 'DESC', 2)", id, age);
            Site.Execute("INSERT INTO LanraVexNews_CFOrderByItemLocalization (OrderByItemID, LanguageCode, Name) SELECT Id, 'de-DE', 'Älteste' FROM LanraVexNews_CFOrderByItems WHERE CfIdOrderable = @p0", age);
            Site.Execute("INSERT INTO LanraVexNews_CFFileUploads (CustomFieldID, ArticleID, FileName) VALUES (@p0, 7, 'scan.pdf')", id);
            // The upload of article 7 is written under the portal's CFFIL_7 folder, so the delete
            // can be seen to remove the file from disk.
            string file = System.IO.Path.Combine(Site.Root, "run", "www", "Portals", "0", "CFFIL_7", "scan.pdf");
            System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(file));
            System.IO.File.WriteAllText(file, "scan");

            new Browser().Open("mmid=2").Command("AGE", "Delete");
            // Deleting AGE removes Oldest and its German name, and Newest stays.
            Assert.Equal("Newest", Site.Scalar("SELECT group_concat(Name) FROM LanraVexNews_CFOrderByItems WHERE CustomFieldID = @p0", id));
            Assert.Equal(0, Site.Execute("SELECT COUNT(*) FROM LanraVexNews_CFOrderByItemLocalization WHERE Name = 'Älteste'"));
            // The remaining item still renders as Date published DESC on the sort field's edit
            // page.
            Assert.Contains("Date published DESC", new Browser().Open("mmid=2&cfid=" + id).Html);

            var page = new Browser().Open("mmid=2").Command("SORTING", "Delete");

            Assert.DoesNotContain("SORTING", page.Html);
            Assert.Equal(0, FieldId("SORTING"));
            // Deleting the sort field removes its order-by items, its upload rows and the uploaded
            // file.
            Assert.Equal(0, Site.Execute("SELECT COUNT(*) FROM LanraVexNews_CFOrderByItems WHERE CustomFieldID = @p0", id));
            Assert.Equal(0, Site.Execute("SELECT COUNT(*) FROM LanraVexNews_CFFileUploads WHERE CustomFieldID = @p0", id));
            Assert.False(System.IO.File.Exists(file));
        }

        [Fact]
        public void CancelReturnsToTheCustomFieldsAndCloseToTheNewsPage()
        {
            Site.Execute("INSERT INTO LanraVexNews_CustomFields (PortalID, ControlTypeID, Name, Token) VALUES (0, 1, 'Closure', 'CLOSURE')");
            string edit = "mmid=2&cfid=" + FieldId("CLOSURE");

            var cancelled = new Browser().Open(edit).Click("btnCancel");
            // Cancel redirects; Url is the address after the redirect, with the custom fields
            // control and settings view in its query.
            Assert.Contains("ctl=customfields", cancelled.Url.Query);
            Assert.Contains("view=settings", cancelled.Url.Query);
            Assert.Contains("Create a new custom field", cancelled.Html);

            var closed = NewField("1", "1").Click("btnClose");
            // Close leaves the module for the page's own URL, with tabid=1 as its only query.
            Assert.Equal("?tabid=1", closed.Url.Query);
        }
    }
}
