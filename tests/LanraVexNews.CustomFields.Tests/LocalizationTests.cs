/*
 * xUnit tests that drive the custom field edit page through Browser and check the translated texts
 * in the database tables. Each test creates its field by SQL when its token is missing, opens the
 * edit page with "mmid=2" and the field id, then saves, loads, copies and deletes the texts of a
 * language, asserting on both the page and the rows. All tests share one site and database, and
 * the last one restarts the site with a single language and restores the full list afterwards.
 */
using Xunit;

namespace LanraVexNews.CustomFields.Tests
{
    /// <summary>
    /// Tests in the same xUnit collection run one after another, so they can share the site and its
    /// database without interfering.
    /// </summary>
    [Collection("site")]
    public class LocalizationTests
    {
        private static int FieldId(string token)
        {
            // A result of 0 is taken to mean that no field has this token.
            return Site.Execute("SELECT CustomFieldID FROM LanraVexNews_CustomFields WHERE Token = @p0", token);
        }

        private static Browser EditField(string token, int controlType = 1)
        {
            // The field is inserted only when missing, so a second call in a test reopens the same
            // field; its base label "Grape", help "The grape" and message "Name it" are the texts
            // the copy steps must bring back.
            if (FieldId(token) == 0)
                Site.Execute("INSERT INTO LanraVexNews_CustomFields (PortalID, ControlTypeID, Name, Token, LabelValue, LabelHelp, ValidationErrorMsg) VALUES (0, @p1, @p0, @p0, 'Grape', 'The grape', 'Name it')", token, controlType);
            return new Browser().Open("mmid=2&cfid=" + FieldId(token));
        }

        private static int Element(string token, string text)
        {
            // Inserts the element at position 1 and returns its row id through SQLite's
            // last_insert_rowid in the same batch.
            return Site.Execute("INSERT INTO LanraVexNews_CFMultiElements (CustomFieldID, Text, Position) VALUES (@p0, @p1, 1); SELECT last_insert_rowid();", FieldId(token), text);
        }

        [Fact]
        public void LabelAndHelpGetTextsPerLanguage()
        {
            // The language list of the label editor must not offer English.
            var page = EditField("LOCLABEL").Click("lbLabelLocalization");
            Assert.DoesNotContain(">English</option>", page.Html);
            page.Set("ddlLabelSelectLanguage", "de-DE").Set("tbxLabelOfTheFeildLoc", "Rebsorte").Set("tbxLabelHelpLoc", "Die Rebsorte").Click("lbSaveLabelLocalization");
            Assert.Equal("Saved.", page.Text("lblLabelLocalizationInfo"));
            Assert.Equal("Rebsorte|Die Rebsorte", Site.Scalar("SELECT LabelValue || '|' || LabelHelp FROM LanraVexNews_CFFieldLocalization WHERE CustomFieldID = @p0 AND LanguageCode = 'de-DE'", FieldId("LOCLABEL")));

            // Switching to a language with no saved text empties the box, and switching back
            // reloads the saved "Rebsorte".
            Assert.Equal("", page.Set("ddlLabelSelectLanguage", "fr-FR").Post("ddlLabelSelectLanguage").Value("tbxLabelOfTheFeildLoc"));
            Assert.Equal("Rebsorte", page.Set("ddlLabelSelectLanguage", "de-DE").Post("ddlLabelSelectLanguage").Value("tbxLabelOfTheFeildLoc"));
            // The help box is multi-line, so its text must follow the newline directly with no
            // indentation, which UnindentedTextBox's rendering provides.
            Assert.Matches("tbxLabelHelpLoc\"[^>]*>\r?\nDie Rebsorte</textarea>", page.PartialPost("upLabelLocalization", "ddlLabelSelectLanguage"));
            // Copy fills both boxes with the field's base label and help.
            page.Click("lbCopyLabelLocalization");
            Assert.Equal("Grape|The grape", page.Value("tbxLabelOfTheFeildLoc") + "|" + page.Value("tbxLabelHelpLoc"));
            page.Click("lbDeleteLabelLocalization");
            Assert.Equal("Deleted.", page.Text("lblLabelLocalizationInfo"));
            // After the delete no translation row of the field is left, in any language.
            Assert.Equal(0, Site.Execute("SELECT COUNT(*) FROM LanraVexNews_CFFieldLocalization WHERE CustomFieldID = @p0", FieldId("LOCLABEL")));
            Assert.DoesNotContain("tbxLabelOfTheFeildLoc", page.Click("lbCloseLabelLocalization").Html);
        }

        [Fact]
        public void ValidationMessageGetsTextsPerLanguage()
        {
            var page = EditField("LOCVALID").Click("lbValidationLocalization");
            // The dropdown is posted first so the editor switches to French before the text is
            // typed and saved.
            page.Set("ddlValidationSelectLanguage", "fr-FR").Post("ddlValidationSelectLanguage").Set("tbxRequiredErrorMsgLoc", "Nommez-le").Click("lbSaveValidationLocalization");
            Assert.Equal("Nommez-le", Site.Scalar("SELECT ValidationErrorMsg FROM LanraVexNews_CFFieldLocalization WHERE CustomFieldID = @p0 AND LanguageCode = 'fr-FR'", FieldId("LOCVALID")));
            Assert.Equal("", page.Set("ddlValidationSelectLanguage", "de-DE").Post("ddlValidationSelectLanguage").Value("tbxRequiredErrorMsgLoc"));
            // With no German text, copy brings in the base message.
            Assert.Equal("Name it", page.Click("lbCopyValidationLocalization").Value("tbxRequiredErrorMsgLoc"));
            page.Set("ddlValidationSelectLanguage", "fr-FR").Post("ddlValidationSelectLanguage").Click("lbDeleteValidationLocalization");
            // Scalar gives null when no row remains.
            Assert.Null(Site.Scalar("SELECT ValidationErrorMsg FROM LanraVexNews_CFFieldLocalization WHERE CustomFieldID = @p0", FieldId("LOCVALID")));
        }

        [Fact]
        public void ElementTextsGetTextsPerLanguage()
        {
            // The field must exist before Element can find its id; opening it again afterwards
            // shows the new element in the list.
            EditField("LOCELEMENTS", 20);
            int red = Element("LOCELEMENTS", "Red");
            var page = EditField("LOCELEMENTS", 20).Command("Red", "Localize");
            // The element editor has its own language list and text box, and its Save command
            // writes a row for this element id.
            page.Set("ddlThiredCultureElement", "de-DE").Set("txtThiredCultureElementText", "Rot").Command("txtThiredCultureElementText", "Save");
            Assert.Equal("Rot", Site.Scalar("SELECT Text FROM LanraVexNews_CFElementLocalization WHERE FieldElementID = @p0 AND LanguageCode = 'de-DE'", red));
            Assert.Equal("", page.Set("ddlThiredCultureElement", "fr-FR").Command("txtThiredCultureElementText", "Load").Value("txtThiredCultureElementText"));
            Assert.Equal("Rot", page.Set("ddlThiredCultureElement", "de-DE").Command("txtThiredCultureElementText", "Load").Value("txtThiredCultureElementText"));
            page.Command("txtThiredCultureElementText", "Delete");
            Assert.Null(Site.Scalar("SELECT Text FROM LanraVexNews_CFElementLocalization WHERE FieldElementID = @p0", red));
            Assert.DoesNotContain("txtThiredCultureElementText", page.Command("txtThiredCultureElementText", "Close").Html);
        }

        [Fact]
        public void ChildElementTextsGetTextsPerLanguage()
        {
            EditField("LOCPARENT", 20);
            int country = Element("LOCPARENT", "Spain");
            // The child field is inserted with IsChilde = 1, and its element points to "Spain" as
            // its parent element.
            Site.Execute("INSERT INTO LanraVexNews_CustomFields (PortalID, ControlTypeID, Name, Token, IsChilde) VALUES (0, 20, 'Province', 'LOCCHILD', 1)");
            int province = Site.Execute("INSERT INTO LanraVexNews_CFMultiElements (CustomFieldID, ParentElementID, Text, Position) VALUES (@p0, @p1, 'Rioja', 1); SELECT last_insert_rowid();", FieldId("LOCCHILD"), country);

            // The child field's element editor uses the controls "ddl" and "textbox1" rather than
            // the ones of a plain element.
            var page = new Browser().Open("mmid=2&cfid=" + FieldId("LOCCHILD")).Command("Rioja", "Localize");
            page.Set("ddl", "fr-FR").Set("textbox1", "La Rioja").Command("textbox1", "Save");
            Assert.Equal("La Rioja", Site.Scalar("SELECT Text FROM LanraVexNews_CFElementLocalization WHERE FieldElementID = @p0 AND LanguageCode = 'fr-FR'", province));
            Assert.Equal("La Rioja", page.Set("ddl", "fr-FR").Command("textbox1", "Load").Value("textbox1"));
            page.Command("textbox1", "Delete");
            Assert.Null(Site.Scalar("SELECT Text FROM LanraVexNews_CFElementLocalization WHERE FieldElementID = @p0", province));
            Assert.DoesNotContain("textbox1", page.Command("textbox1", "Close").Html);
        }

        [Fact]
        public void OrderByItemNamesGetTextsPerLanguage()
        {
            EditField("LOCSORT", 304);
            // The order-by item is inserted directly with its own row id, and its translations go
            // to a table of their own.
            int item = Site.Execute("INSERT INTO LanraVexNews_CFOrderByItems (CustomFieldID, Name, SysIdOrderable, SortOrder, Position) VALUES (@p0, 'Cheapest', 8, 'ASC', 1); SELECT last_insert_rowid();", FieldId("LOCSORT"));

            var page = EditField("LOCSORT", 304).Command("Cheapest", "Localize");
            page.Set("ddl", "de-DE").Set("textbox1", "Billigste").Command("textbox1", "Save");
            Assert.Equal("Billigste", Site.Scalar("SELECT Name FROM LanraVexNews_CFOrderByItemLocalization WHERE OrderByItemID = @p0 AND LanguageCode = 'de-DE'", item));
            Assert.Equal("", page.Set("ddl", "fr-FR").Command("textbox1", "Load").Value("textbox1"));
            // German is selected again before the delete, since the last load left French
            // selected.
            page.Set("ddl", "de-DE").Command("textbox1", "Delete");
            Assert.Null(Site.Scalar("SELECT Name FROM LanraVexNews_CFOrderByItemLocalization WHERE OrderByItemID = @p0", item));
            Assert.DoesNotContain("textbox1", page.Command("textbox1", "Close").Html);
        }

        [Fact]
        public void WithOneLanguageTheLocalizationButtonsStayHidden()
        {
            EditField("ONELANGUAGE", 20);
            Element("ONELANGUAGE", "Dry");
            try
            {
                // Restarting with one language must hide every localization button; the finally
                // block restores the languages even when an assertion fails, so later tests see
                // several again.
                Site.Start("en-US=English");
                var page = EditField("ONELANGUAGE", 20);
                Assert.DoesNotContain("id=\"ctr_lbLabelLocalization\"", page.Html);
                Assert.DoesNotContain("id=\"ctr_lbValidationLocalization\"", page.Html);
                Assert.DoesNotContain(">Localize<", page.Html);
            }
            finally
            {
                Site.Start(Site.Locales);
            }
            // With the languages restored, the element's Localize link shows again.
            Assert.Contains(">Localize<", EditField("ONELANGUAGE", 20).Html);
        }
    }
}
