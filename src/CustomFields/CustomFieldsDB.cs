/*
 * Reads and writes the news module's custom fields in SQLite through static methods, each of which
 * opens its own connection through the private helpers, binds positional parameters @p0, @p1 and
 * so on, and disposes everything before returning. A field row maps to and from
 * CustomFieldsController.CustomField through FieldColumns and FieldValues, which must list the
 * same columns in the same order. Multi-choice elements and order-by items keep a Position column:
 * new rows go after the highest position, and moving a row swaps its position with its
 * neighbour's. Localized texts live in separate per-language tables beside the base rows, and
 * deletes clear child tables before the rows they point at.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Xml.Linq;
using Mono.Data.Sqlite;

namespace EvriRen.Modules.LanraVexNews.CustomFields
{
    /// <summary>
    /// Data layer of the custom fields: the module's SQLite database (connection string "LanraVexNews").
    /// </summary>
    public class CustomFieldsDB
    {
        /// <summary>
        /// Label texts of a field in one language; GetFieldLabelLocalization returns an instance
        /// with both properties null when the language has no row.
        /// </summary>
        public class CFLabelLocalization
        {
            public string LabelValue { get; set; }
            public string LabelHelp { get; set; }
        }

        /// <summary>
        /// Column order shared by GetCustomField, InsertCustomField, UpdateCustomField and
        /// FieldValues: index 0 is the key, and the 33 columns after it are the stored values, so
        /// adding a column means changing the count 33 in both insert and update.
        /// </summary>
        private const string FieldColumns = "CustomFieldID, PortalID, ControlTypeID, Name, Token, IsPublished, IsHidden, IsSearchable, ShowLabel, IsOrderable, LabelValue, LabelHelp, IsRequired, ValidationType, RegularExpression, ValidationErrorMsg, ValidationFocusOnError, ShowAllMultiElements, DefText, DefRichText, DefInteger, DefDecimal, DefDtime, DefBool, ACode, DisplayFormat, IsChilde, IsParent, CommonDataID, SearchLogicalOperator, Options, RangeSource, FromValue, ToValue";

        #region data access

        /// <summary>
        /// Each call gets a fresh, opened connection that the caller disposes; a missing
        /// "LanraVexNews" connection string entry fails here with a null reference.
        /// </summary>
        private static SqliteConnection Open()
        {
            var connection = new SqliteConnection(ConfigurationManager.ConnectionStrings["LanraVexNews"].ConnectionString);
            connection.Open();
            return connection;
        }

        private static SqliteCommand Command(SqliteConnection connection, string sql, object[] args)
        {
            var command = new SqliteCommand(sql, connection);
            for (int i = 0; i < args.Length; i++)
                command.Parameters.AddWithValue("@p" + i, args[i] ?? DBNull.Value);
            return command;
        }

        /// <summary>
        /// Returns the count that ExecuteNonQuery reports; callers such as UpdateCustomField treat
        /// a count above 0 as success.
        /// </summary>
        private static int Execute(string sql, params object[] args)
        {
            using (var connection = Open())
            using (var command = Command(connection, sql, args))
                return command.ExecuteNonQuery();
        }

        /// <summary>
        /// Both "no row", where ExecuteScalar gives null, and a NULL column come back as null, so
        /// callers can cast straight to string or test for null.
        /// </summary>
        private static object Scalar(string sql, params object[] args)
        {
            using (var connection = Open())
            using (var command = Command(connection, sql, args))
            {
                object value = command.ExecuteScalar();
                return value == DBNull.Value ? null : value;
            }
        }

        /// <summary>
        /// Fills a DataSet on its own connection, so the returned data stays usable after the
        /// connection is closed.
        /// </summary>
        internal static DataSet Query(string sql, params object[] args)
        {
            var data = new DataSet();
            using (var connection = Open())
            using (var command = Command(connection, sql, args))
            using (var adapter = new SqliteDataAdapter(command))
                adapter.Fill(data);
            return data;
        }

        /// <summary>
        /// Only the first result table is read.
        /// </summary>
        private static IEnumerable<DataRow> Rows(string sql, params object[] args)
        {
            return Query(sql, args).Tables[0].Rows.Cast<DataRow>();
        }

        /// <summary>
        /// Turns both C# null and DBNull into a null int; any other value goes through
        /// Convert.ToInt32.
        /// </summary>
        private static int? NullableInt(object value)
        {
            return value == null || value == DBNull.Value ? (int?)null : Convert.ToInt32(value);
        }

        /// <summary>
        /// Maps DBNull to null; any other value is cast to string as it is.
        /// </summary>
        private static string Text(object value)
        {
            return value == DBNull.Value ? null : (string)value;
        }

        #endregion

        #region custom fields

        public static DataSet GetCustomFieldsList(int portalId, string controlTypeId)
        {
            int typeId;
            bool filter = int.TryParse(controlTypeId, out typeId);
            return Query(@"SELECT f.CustomFieldID, f.Name, f.Token, f.ControlTypeID, f.IsPublished, f.IsSearchable, f.IsRequired,
                (SELECT COUNT(*) FROM LanraVexNews_CFMultiElements c JOIN LanraVexNews_CFMultiElements p ON c.ParentElementID = p.FieldElementID
                 WHERE p.CustomFieldID = f.CustomFieldID AND c.CustomFieldID <> f.CustomFieldID) > 0 AS IsParent
                FROM LanraVexNews_CustomFields f WHERE f.PortalID = @p0 AND (@p1 = 0 OR f.ControlTypeID = @p2) ORDER BY f.Name",
                portalId, filter ? 1 : 0, typeId);
        }

        /// <summary>
        /// Runs in dependency order: element localizations are removed while the elements are still
        /// there for the subquery, and order-by item localizations before the items. Order-by items
        /// that sort by this field in other fields (CfIdOrderable) are removed as well as the
        /// field's own items.
        /// </summary>
        public static void DeleteCustomField(int CustomFieldID)
        {
            Execute(@"DELETE FROM LanraVexNews_CFElementLocalization WHERE FieldElementID IN (SELECT FieldElementID FROM LanraVexNews_CFMultiElements WHERE CustomFieldID = @p0);
                DELETE FROM LanraVexNews_CFMultiElements WHERE CustomFieldID = @p0;
                DELETE FROM LanraVexNews_CFFieldLocalization WHERE CustomFieldID = @p0;
                DELETE FROM LanraVexNews_CFSearchCategories WHERE CustomFieldID = @p0;
                DELETE FROM LanraVexNews_CFSearchAuthors WHERE CustomFieldID = @p0;
                DELETE FROM LanraVexNews_CFSearchAuthorGroups WHERE CustomFieldID = @p0;
                DELETE FROM LanraVexNews_CFFileUploads WHERE CustomFieldID = @p0;
                DELETE FROM LanraVexNews_CFOrderByItemLocalization WHERE OrderByItemID IN (SELECT Id FROM LanraVexNews_CFOrderByItems WHERE CfIdOrderable = @p0 OR CustomFieldID = @p0);
                DELETE FROM LanraVexNews_CFOrderByItems WHERE CfIdOrderable = @p0 OR CustomFieldID = @p0;
                DELETE FROM LanraVexNews_CustomFields WHERE CustomFieldID = @p0;", CustomFieldID);
        }

        /// <summary>
        /// Returns null when no row has the id. Boolean and integer columns are converted without
        /// null checks, so they are expected to hold values. DefDecimal and DefDtime are stored as
        /// invariant-culture text, which is why they are parsed back with the invariant culture.
        /// </summary>
        public static CustomFieldsController.CustomField GetCustomField(int customFieldId)
        {
            DataRow row = Rows("SELECT " + FieldColumns + " FROM LanraVexNews_CustomFields WHERE CustomFieldID = @p0", customFieldId).FirstOrDefault();
            if (row == null)
                return null;
            return new CustomFieldsController.CustomField
            {
                CustomFieldID = Convert.ToInt32(row["CustomFieldID"]),
                PortalID = Convert.ToInt32(row["PortalID"]),
                ControlTypeID = Convert.ToInt32(row["ControlTypeID"]),
                Name = Text(row["Name"]),
                Token = Text(row["Token"]),
                IsPublished = Convert.ToBoolean(row["IsPublished"]),
                IsHidden = Convert.ToBoolean(row["IsHidden"]),
                IsSearchable = Convert.ToBoolean(row["IsSearchable"]),
                ShowLabel = Convert.ToBoolean(row["ShowLabel"]),
                IsOrderable = Convert.ToBoolean(row["IsOrderable"]),
                LabelValue = Text(row["LabelValue"]),
                LabelHelp = Text(row["LabelHelp"]),
                IsRequired = Convert.ToBoolean(row["IsRequired"]),
                ValidationType = Convert.ToInt32(row["ValidationType"]),
                RegularExpression = Text(row["RegularExpression"]),
                ValidationErrorMsg = Text(row["ValidationErrorMsg"]),
                ValidationFocusOnError = Convert.ToBoolean(row["ValidationFocusOnError"]),
                ShowAllMultiElements = Convert.ToBoolean(row["ShowAllMultiElements"]),
                DefText = Text(row["DefText"]),
                DefRichText = Text(row["DefRichText"]),
                DefInteger = NullableInt(row["DefInteger"]),
                DefDecimal = row["DefDecimal"] == DBNull.Value ? (decimal?)null : decimal.Parse(row["DefDecimal"].ToString(), System.Globalization.CultureInfo.InvariantCulture),
                DefDtime = row["DefDtime"] == DBNull.Value ? (DateTime?)null : DateTime.Parse(row["DefDtime"].ToString(), System.Globalization.CultureInfo.InvariantCulture),
                DefBool = Convert.ToBoolean(row["DefBool"]),
                ACode = Text(row["ACode"]),
                DisplayFormat = Text(row["DisplayFormat"]),
                IsChilde = Convert.ToBoolean(row["IsChilde"]),
                IsParent = Convert.ToBoolean(row["IsParent"]),
                CommonDataID = NullableInt(row["CommonDataID"]),
                SearchLogicalOperator = Convert.ToByte(row["SearchLogicalOperator"]),
                Options = row["Options"] == DBNull.Value ? null : XDocument.Parse(row["Options"].ToString()),
                RangeSource = row["RangeSource"] == DBNull.Value ? (bool?)null : Convert.ToBoolean(row["RangeSource"]),
                FromValue = Text(row["FromValue"]),
                ToValue = Text(row["ToValue"])
            };
        }

        private static object[] FieldValues(CustomFieldsController.CustomField field)
        {
            return new object[]
            {
                field.CustomFieldID, field.PortalID, field.ControlTypeID, field.Name, field.Token, field.IsPublished, field.IsHidden,
                field.IsSearchable, field.ShowLabel, field.IsOrderable, field.LabelValue, field.LabelHelp, field.IsRequired,
                field.ValidationType, field.RegularExpression, field.ValidationErrorMsg, field.ValidationFocusOnError,
                field.ShowAllMultiElements, field.DefText, field.DefRichText, field.DefInteger,
                field.DefDecimal == null ? null : ((decimal)field.DefDecimal).ToString(System.Globalization.CultureInfo.InvariantCulture),
                field.DefDtime == null ? null : ((DateTime)field.DefDtime).ToString("s"),
                field.DefBool, field.ACode, field.DisplayFormat, field.IsChilde, field.IsParent, field.CommonDataID,
                field.SearchLogicalOperator, field.Options == null ? null : field.Options.Declaration + field.Options.ToString(),
                field.RangeSource, field.FromValue, field.ToValue
            };
        }

        public static int InsertCustomField(CustomFieldsController.CustomField field)
        {
            string columns = FieldColumns.Substring(FieldColumns.IndexOf(',') + 1);
            string values = string.Join(", ", Enumerable.Range(1, 33).Select(i => "@p" + i));
            return Convert.ToInt32(Scalar("INSERT INTO LanraVexNews_CustomFields (" + columns + ") VALUES (" + values + "); SELECT last_insert_rowid();", FieldValues(field)));
        }

        public static bool UpdateCustomField(CustomFieldsController.CustomField field)
        {
            string[] columns = FieldColumns.Split(',').Select(c => c.Trim()).ToArray();
            string assignments = string.Join(", ", Enumerable.Range(1, 33).Select(i => columns[i] + " = @p" + i));
            return Execute("UPDATE LanraVexNews_CustomFields SET " + assignments + " WHERE CustomFieldID = @p0", FieldValues(field)) > 0;
        }

        /// <summary>true when no custom field of the portal has the token</summary>
        public static bool CheckTokenAveilibility(string token, int portalId)
        {
            // A null token matches no row, because Token = NULL is never true, so it counts as
            // free.
            return Convert.ToInt32(Scalar("SELECT COUNT(*) FROM LanraVexNews_CustomFields WHERE PortalID = @p0 AND Token = @p1", portalId, token)) == 0;
        }

        /// <summary>
        /// Lists a portal's fields of one control type, leaving out the field whose id is given;
        /// FieldID repeats the id under a second column name.
        /// </summary>
        public static DataSet GetCustomFieldsByControlType(int portalId, int controlTypeId, int exceptCustomFieldId)
        {
            return Query("SELECT CustomFieldID, Name, CustomFieldID AS FieldID FROM LanraVexNews_CustomFields WHERE PortalID = @p0 AND ControlTypeID = @p1 AND CustomFieldID <> @p2 ORDER BY Name",
                portalId, controlTypeId, exceptCustomFieldId);
        }

        /// <summary>
        /// Finds, without repeats, the fields that own the parent elements of this field's
        /// elements, that is, the fields this one is a child of.
        /// </summary>
        public static DataSet GetParentCustomFieldsByChildeCFID(int customFieldId)
        {
            return Query(@"SELECT DISTINCT f.CustomFieldID, f.Name FROM LanraVexNews_CFMultiElements c
                JOIN LanraVexNews_CFMultiElements p ON c.ParentElementID = p.FieldElementID
                JOIN LanraVexNews_CustomFields f ON f.CustomFieldID = p.CustomFieldID
                WHERE c.CustomFieldID = @p0 ORDER BY f.Name", customFieldId);
        }

        /// <summary>
        /// Lists only fields with IsOrderable set, sorted by name.
        /// </summary>
        public static List<CustomFieldItem> GetOrderableCustomFields(int portalId)
        {
            return Rows("SELECT CustomFieldID, Name FROM LanraVexNews_CustomFields WHERE PortalID = @p0 AND IsOrderable = 1 ORDER BY Name", portalId)
                .Select(r => new CustomFieldItem { Id = Convert.ToInt32(r["CustomFieldID"]), Name = Text(r["Name"]) }).ToList();
        }

        #endregion

        #region localization of fields

        /// <summary>
        /// Returns an empty CFLabelLocalization rather than null when no row exists.
        /// </summary>
        public static CFLabelLocalization GetFieldLabelLocalization(int customFieldId, string language)
        {
            DataRow row = Rows("SELECT LabelValue, LabelHelp FROM LanraVexNews_CFFieldLocalization WHERE CustomFieldID = @p0 AND LanguageCode = @p1", customFieldId, language).FirstOrDefault();
            return row == null ? new CFLabelLocalization() : new CFLabelLocalization { LabelValue = Text(row["LabelValue"]), LabelHelp = Text(row["LabelHelp"]) };
        }

        /// <summary>
        /// The insert makes sure a row exists for the field and language, and the update then sets
        /// only the label columns, so a stored validation message is kept. The final delete removes
        /// every row in the table whose three texts are all null, not just this one, so clearing
        /// both labels where there is no message removes the row.
        /// </summary>
        public static void InsertUpdateFieldLabelLocalization(int customFieldId, string language, string labelValue, string labelHelp)
        {
            Execute(@"INSERT OR IGNORE INTO LanraVexNews_CFFieldLocalization (CustomFieldID, LanguageCode) VALUES (@p0, @p1);
                UPDATE LanraVexNews_CFFieldLocalization SET LabelValue = @p2, LabelHelp = @p3 WHERE CustomFieldID = @p0 AND LanguageCode = @p1;
                DELETE FROM LanraVexNews_CFFieldLocalization WHERE LabelValue IS NULL AND LabelHelp IS NULL AND ValidationErrorMsg IS NULL;",
                customFieldId, language, labelValue, labelHelp);
        }

        /// <summary>
        /// Null when there is no row for the language or its message is NULL.
        /// </summary>
        public static string GetFieldValidationLocalization(int customFieldId, string language)
        {
            return (string)Scalar("SELECT ValidationErrorMsg FROM LanraVexNews_CFFieldLocalization WHERE CustomFieldID = @p0 AND LanguageCode = @p1", customFieldId, language);
        }

        /// <summary>
        /// Same pattern as the label method, but it sets only ValidationErrorMsg, leaving the label
        /// texts as they are, and drops rows that end up with all three texts null.
        /// </summary>
        public static void InsertUpdateValidationLocalization(int customFieldId, string language, string validationErrorMsg)
        {
            Execute(@"INSERT OR IGNORE INTO LanraVexNews_CFFieldLocalization (CustomFieldID, LanguageCode) VALUES (@p0, @p1);
                UPDATE LanraVexNews_CFFieldLocalization SET ValidationErrorMsg = @p2 WHERE CustomFieldID = @p0 AND LanguageCode = @p1;
                DELETE FROM LanraVexNews_CFFieldLocalization WHERE LabelValue IS NULL AND LabelHelp IS NULL AND ValidationErrorMsg IS NULL;",
                customFieldId, language, validationErrorMsg);
        }

        #endregion

        #region multi control elements

        private const string ElementSelect = @"SELECT e.FieldElementID, e.CustomFieldID, e.Position, e.ParentElementID,
            COALESCE(l.Text, e.Text) AS Text,
            EXISTS (SELECT 1 FROM LanraVexNews_CFMultiElements c WHERE c.ParentElementID = e.FieldElementID) AS HasChildes
            FROM LanraVexNews_CFMultiElements e
            LEFT JOIN LanraVexNews_CFElementLocalization l ON l.FieldElementID = e.FieldElementID AND l.LanguageCode = @p1 ";

        /// <summary>
        /// ParentElementID is selected by ElementSelect but is not copied into the result.
        /// </summary>
        private static CFMultiElementInfo Element(DataRow row)
        {
            return new CFMultiElementInfo
            {
                FieldElementID = Convert.ToInt32(row["FieldElementID"]),
                CustomFieldID = Convert.ToInt32(row["CustomFieldID"]),
                Text = Text(row["Text"]),
                Position = Convert.ToInt32(row["Position"]),
                HasChildes = Convert.ToBoolean(row["HasChildes"])
            };
        }

        /// <summary>The elements of a multi-choice field, their texts in the language (its own texts for "")</summary>
        public static List<CFMultiElementInfo> GetMultiControlsElementsLoc(int customFieldId, string language)
        {
            // A null language is replaced with "" before binding, since comparing with NULL would
            // match no localization row.
            return Rows(ElementSelect + "WHERE e.CustomFieldID = @p0 ORDER BY e.Position", customFieldId, language ?? "").Select(Element).ToList();
        }

        /// <summary>
        /// Empty or null text leaves the element unchanged; the element must also belong to the
        /// given field for the update to match.
        /// </summary>
        public static void UpdateMultiControlElement(int FieldElementID, int CustomFieldID, string Text)
        {
            if (!string.IsNullOrEmpty(Text))
                Execute("UPDATE LanraVexNews_CFMultiElements SET Text = @p2 WHERE FieldElementID = @p0 AND CustomFieldID = @p1", FieldElementID, CustomFieldID, Text);
        }

        public static bool CheckIfMultiCFHasElements(int customFieldId)
        {
            return Convert.ToInt32(Scalar("SELECT COUNT(*) FROM LanraVexNews_CFMultiElements WHERE CustomFieldID = @p0", customFieldId)) > 0;
        }

        /// <summary>
        /// Inserts an element (fieldElementId 0) at the end of the field's elements, or updates the element's text and parent.
        /// </summary>
        /// <returns>the id of the element, 0 when nothing was stored</returns>
        public static int IUMultiControlElementManualyWithoutODS(int customFieldId, int fieldElementId, int? parentElementId, bool isParent, string text, bool isSelected, int position)
        {
            // Text that is null or empty stores nothing and returns 0.
            if (string.IsNullOrEmpty(text))
                return 0;
            if (fieldElementId == 0)
            {
                // The new position is one past the field's highest, so the first element gets 1;
                // for example, positions 1, 2 and 5 give the new element 6.
                return Convert.ToInt32(Scalar(@"INSERT INTO LanraVexNews_CFMultiElements (CustomFieldID, ParentElementID, IsParent, Text, IsSelected, Position)
                    VALUES (@p0, @p1, @p2, @p3, @p4, (SELECT COALESCE(MAX(Position), 0) + 1 FROM LanraVexNews_CFMultiElements WHERE CustomFieldID = @p0));
                    SELECT last_insert_rowid();", customFieldId, parentElementId, isParent, text, isSelected));
            }
            // On update only the text and the parent change. A null parentElementId keeps the
            // current parent through COALESCE, so a parent can't be cleared here;
            // ResetMultiElementsParent does that.
            int changed = Execute("UPDATE LanraVexNews_CFMultiElements SET Text = @p1, ParentElementID = COALESCE(@p2, ParentElementID) WHERE FieldElementID = @p0",
                fieldElementId, text, parentElementId);
            return changed > 0 ? fieldElementId : 0;
        }

        /// <summary>Moves an element one place up or down among the field's elements (among the children of the parent element when one is given)</summary>
        public static void ExchangeMultiElementsPositions(bool up, int fieldElementId, int customFieldId, int? parentElementId = null)
        {
            // A null parentElementId makes "@p1 IS NULL" true, so all the field's elements take
            // part in the swap, not just siblings.
            SwapWithNeighbour("LanraVexNews_CFMultiElements", "FieldElementID", fieldElementId, up, Rows(@"SELECT FieldElementID, Position FROM LanraVexNews_CFMultiElements
                WHERE CustomFieldID = @p0 AND (@p1 IS NULL OR ParentElementID = @p1) ORDER BY Position", customFieldId, parentElementId).ToList());
        }

        /// <summary>Swaps the positions of the row with the id and of its neighbour above or below it among the rows (id, Position) in their order</summary>
        private static void SwapWithNeighbour(string table, string idColumn, int id, bool up, List<DataRow> rows)
        {
            // Column 0 of each row is the id. For example, with positions [1, 2, 5], moving the
            // third row up gives it 2 and gives its neighbour 5.
            int index = rows.FindIndex(r => Convert.ToInt32(r[0]) == id);
            int other = up ? index - 1 : index + 1;
            // Nothing changes when the id is not in the list, when the first row is moved up or
            // when the last row is moved down.
            if (index < 0 || other < 0 || other >= rows.Count)
                return;
            // Both rows get the other's old position in one command; positions don't have to be
            // consecutive.
            Execute("UPDATE " + table + " SET Position = @p1 WHERE " + idColumn + " = @p0; UPDATE " + table + " SET Position = @p3 WHERE " + idColumn + " = @p2;",
                rows[index][0], rows[other]["Position"], rows[other][0], rows[index]["Position"]);
        }

        /// <summary>
        /// Returns the selected element with the lowest position, or null when none is selected.
        /// </summary>
        public static CustomFieldsController.CustomFieldMultiElement GetSelectedMultiControlsElement(int customFieldId)
        {
            return GetSelectedMultiControlsElements(customFieldId).FirstOrDefault();
        }

        public static List<CustomFieldsController.CustomFieldMultiElement> GetSelectedMultiControlsElements(int customFieldId)
        {
            return Rows("SELECT FieldElementID FROM LanraVexNews_CFMultiElements WHERE CustomFieldID = @p0 AND IsSelected = 1 ORDER BY Position", customFieldId)
                .Select(r => new CustomFieldsController.CustomFieldMultiElement { FieldElementID = Convert.ToInt32(r["FieldElementID"]) })
                .ToList();
        }

        /// <summary>
        /// Selecting one element through the list form also clears IsSelected on the field's other
        /// elements.
        /// </summary>
        public static void UpdateSelectedMultiElement(int fieldElementId, int customFieldId)
        {
            UpdateSelectedMultiElements(fieldElementId.ToString(), customFieldId);
        }

        /// <summary>Marks the elements whose ids the ';'-separated list holds as the field's default choices</summary>
        public static void UpdateSelectedMultiElements(string fieldElementIds, int customFieldId)
        {
            // Both sides are wrapped in ';' so whole ids are compared. For example, "3;12" becomes
            // ";3;12;", which matches "%;12;%" but not "%;1;%". A null or empty list clears every
            // selection of the field, and an id written with spaces around it won't match.
            Execute("UPDATE LanraVexNews_CFMultiElements SET IsSelected = (';' || @p1 || ';') LIKE ('%;' || FieldElementID || ';%') WHERE CustomFieldID = @p0",
                customFieldId, fieldElementIds ?? "");
        }

        /// <summary>
        /// Clears the parent of every element of the field at once.
        /// </summary>
        public static void ResetMultiElementsParent(int customFieldId)
        {
            Execute("UPDATE LanraVexNews_CFMultiElements SET ParentElementID = NULL WHERE CustomFieldID = @p0", customFieldId);
        }

        /// <summary>Child elements of the field, filtered by parent field and parent element (0: no filter)</summary>
        public static DataSet GetChildeParentElements(int customFieldId, int parentCustomFieldId, int parentElementId)
        {
            // A value of 0 for parentCustomFieldId or parentElementId turns that filter off. A
            // non-zero parent field filter drops elements without a parent, since p.CustomFieldID
            // is NULL for them. ParentId is 0 for root elements, while Parent keeps the NULL.
            return Query(@"SELECT e.FieldElementID AS Id, COALESCE(e.ParentElementID, 0) AS ParentId, e.CustomFieldID, e.FieldElementID, e.Text,
                e.ParentElementID AS Parent, COALESCE(p.Text, '') AS ParentElementName, COALESCE(f.Name, '') AS ParentCFName,
                EXISTS (SELECT 1 FROM LanraVexNews_CFMultiElements c WHERE c.ParentElementID = e.FieldElementID) AS HasChildes
                FROM LanraVexNews_CFMultiElements e
                LEFT JOIN LanraVexNews_CFMultiElements p ON p.FieldElementID = e.ParentElementID
                LEFT JOIN LanraVexNews_CustomFields f ON f.CustomFieldID = p.CustomFieldID
                WHERE e.CustomFieldID = @p0 AND (@p1 = 0 OR p.CustomFieldID = @p1) AND (@p2 = 0 OR e.ParentElementID = @p2)
                ORDER BY e.Position", customFieldId, parentCustomFieldId, parentElementId);
        }

        public static void UpdateChildeParentElement(int Id, int ParentId, string Text)
        {
            // Looks up the element's own field first, so the field check in
            // UpdateMultiControlElement passes; when the element is unknown, Convert.ToInt32(null)
            // gives 0 and the update matches nothing.
            UpdateMultiControlElement(Id, Convert.ToInt32(Scalar("SELECT CustomFieldID FROM LanraVexNews_CFMultiElements WHERE FieldElementID = @p0", Id)), Text);
        }

        public static List<CFMultiElementShort> GetCustomFieldsElementsSibblingsByParentElementID(int parentElementId)
        {
            // Returns every element of the field that owns the given element, that element
            // included, in position order.
            return Rows(@"SELECT s.FieldElementID, s.CustomFieldID, s.Text FROM LanraVexNews_CFMultiElements s
                JOIN LanraVexNews_CFMultiElements p ON p.CustomFieldID = s.CustomFieldID WHERE p.FieldElementID = @p0 ORDER BY s.Position", parentElementId)
                .Select(r => new CFMultiElementShort { FieldElementID = Convert.ToInt32(r["FieldElementID"]), CustomFieldID = Convert.ToInt32(r["CustomFieldID"]), Text = Text(r["Text"]) })
                .ToList();
        }

        public static string GetMultiControlsElementLocalizedText(int fieldElementId, string language)
        {
            // Null when the element has no text stored for that language.
            return (string)Scalar("SELECT Text FROM LanraVexNews_CFElementLocalization WHERE FieldElementID = @p0 AND LanguageCode = @p1", fieldElementId, language);
        }

        public static void InsertUpdateMultiControlElementLoc(int fieldElementId, string text, string language)
        {
            // A null text removes the localization, while an empty string is stored as it is.
            if (text == null)
                DeleteMultiControlElementLoc(fieldElementId, language);
            else
                Execute("INSERT OR REPLACE INTO LanraVexNews_CFElementLocalization (FieldElementID, LanguageCode, Text) VALUES (@p0, @p1, @p2)", fieldElementId, language, text);
        }

        public static void DeleteMultiControlElementLoc(int fieldElementId, string language)
        {
            Execute("DELETE FROM LanraVexNews_CFElementLocalization WHERE FieldElementID = @p0 AND LanguageCode = @p1", fieldElementId, language);
        }

        #endregion

        #region currencies

        public static List<FieldsCurrency> CurrencyList()
        {
            // All currencies, sorted by their code.
            return Rows("SELECT ACode, Currency FROM LanraVexNews_Currencies ORDER BY ACode")
                .Select(r => new FieldsCurrency { ACode = Text(r["ACode"]), Currency = Text(r["Currency"]) }).ToList();
        }

        public static bool BaseCurrencyExists(int portalId)
        {
            return BaseCurrencySettings(portalId) != null;
        }

        public static CurrencyBaseSettings BaseCurrencySettings(int portalId)
        {
            // Null when the portal has no row or a NULL code, and then BaseCurrencyExists is
            // false.
            string code = (string)Scalar("SELECT ACodeBase FROM LanraVexNews_PortalBaseCurrency WHERE PortalID = @p0", portalId);
            return code == null ? null : new CurrencyBaseSettings { ACodeBase = code };
        }

        #endregion

        #region search fields

        /// <summary>
        /// Replaces the whole selection: the existing rows are deleted, then each non-empty
        /// ';'-separated entry is inserted, trimmed; for example "5;;7;5" inserts 5 and 7. A null
        /// or empty list leaves the field with no selection.
        /// </summary>
        private static void ReplaceSelection(string table, string column, int customFieldId, string ids)
        {
            Execute("DELETE FROM " + table + " WHERE CustomFieldID = @p0", customFieldId);
            foreach (string id in (ids ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Distinct())
                Execute("INSERT INTO " + table + " (CustomFieldID, " + column + ") VALUES (@p0, @p1)", customFieldId, id.Trim());
        }

        private static List<string> Selection(string table, string column, int customFieldId)
        {
            // Values come back as strings whatever the column type.
            return Rows("SELECT " + column + " FROM " + table + " WHERE CustomFieldID = @p0", customFieldId).Select(r => r[0].ToString()).ToList();
        }

        public static void InsertUpdateSearchCustomFieldNewsCategories(int customFieldId, string categoryIds)
        {
            ReplaceSelection("LanraVexNews_CFSearchCategories", "CategoryID", customFieldId, categoryIds);
        }

        public static void InsertUpdateSearchCustomFieldNewsAuthors(int customFieldId, string userIds)
        {
            ReplaceSelection("LanraVexNews_CFSearchAuthors", "UserID", customFieldId, userIds);
        }

        public static void InsertUpdateSearchCustomFieldNewsAuthorGroups(int customFieldId, string groupIds)
        {
            ReplaceSelection("LanraVexNews_CFSearchAuthorGroups", "GroupID", customFieldId, groupIds);
        }

        public static List<string> GetSelectedCategories(int customFieldId)
        {
            return Selection("LanraVexNews_CFSearchCategories", "CategoryID", customFieldId);
        }

        public static List<string> GetSelectedAuthors(int customFieldId)
        {
            return Selection("LanraVexNews_CFSearchAuthors", "UserID", customFieldId);
        }

        public static List<string> GetSelectedGroups(int customFieldId)
        {
            // The column argument is an SQL expression here, so group ids come back prefixed, for
            // example 4 as "group_4".
            return Selection("LanraVexNews_CFSearchAuthorGroups", "'group_' || GroupID", customFieldId);
        }

        #endregion

        #region order by items

        public static List<OrderByItem> GetOrderByItems(int customFieldId)
        {
            // Items come in Position order. The LEFT JOIN finds the sorted custom field's name
            // only for items sorting by a custom field.
            return Rows(@"SELECT o.Id, o.CustomFieldID, o.Name, o.CfIdOrderable, o.SysIdOrderable, o.SortOrder, f.Name AS FieldName
                FROM LanraVexNews_CFOrderByItems o LEFT JOIN LanraVexNews_CustomFields f ON f.CustomFieldID = o.CfIdOrderable
                WHERE o.CustomFieldID = @p0 ORDER BY o.Position", customFieldId)
                .Select(r => new OrderByItem
                {
                    Id = Convert.ToInt32(r["Id"]),
                    CustomFieldID = Convert.ToInt32(r["CustomFieldID"]),
                    Name = Text(r["Name"]),
                    CfIdOrderable = NullableInt(r["CfIdOrderable"]),
                    SysIdOrderable = NullableInt(r["SysIdOrderable"]),
                    SortOrder = Text(r["SortOrder"]),
                    OrderByDefinition = r["FieldName"] == DBNull.Value ? null : r["FieldName"] + " " + r["SortOrder"]
                }).ToList();
        }

        /// <summary>true when the field already has an order-by item of that name</summary>
        public static bool CheckOrderByItemNameAveilibility(int customFieldId, string name)
        {
            // Returns true when the name is already used by the field's items, and false when it
            // is free.
            return Convert.ToInt32(Scalar("SELECT COUNT(*) FROM LanraVexNews_CFOrderByItems WHERE CustomFieldID = @p0 AND Name = @p1", customFieldId, name)) > 0;
        }

        public static bool CheckOrderByItemAlreadyAdded(OrderByItem item)
        {
            // COALESCE turns null into 0 on both sides so a null id matches a null one. For
            // example, an item with CfIdOrderable null and SysIdOrderable 4 matches a stored item
            // with the same system sort and SortOrder.
            return Convert.ToInt32(Scalar(@"SELECT COUNT(*) FROM LanraVexNews_CFOrderByItems WHERE CustomFieldID = @p0
                AND COALESCE(CfIdOrderable, 0) = COALESCE(@p1, 0) AND COALESCE(SysIdOrderable, 0) = COALESCE(@p2, 0) AND SortOrder = @p3",
                item.CustomFieldID, item.CfIdOrderable, item.SysIdOrderable, item.SortOrder)) > 0;
        }

        public static int InsertOrderByItem(OrderByItem item)
        {
            // The position is one past the field's highest, so items are listed in the order they
            // were added.
            return Convert.ToInt32(Scalar(@"INSERT INTO LanraVexNews_CFOrderByItems (CustomFieldID, Name, CfIdOrderable, SysIdOrderable, SortOrder, Position)
                VALUES (@p0, @p1, @p2, @p3, @p4, (SELECT COALESCE(MAX(Position), 0) + 1 FROM LanraVexNews_CFOrderByItems WHERE CustomFieldID = @p0));
                SELECT last_insert_rowid();", item.CustomFieldID, item.Name, item.CfIdOrderable, item.SysIdOrderable, item.SortOrder));
        }

        public static void ExchangeOrderByItemsPositions(int up, int id, int customFieldId)
        {
            // up equal to 1 moves the item up; any other value moves it down.
            SwapWithNeighbour("LanraVexNews_CFOrderByItems", "Id", id, up == 1,
                Rows("SELECT Id, Position FROM LanraVexNews_CFOrderByItems WHERE CustomFieldID = @p0 ORDER BY Position", customFieldId).ToList());
        }

        public static void UpdateOrderByItem(int OrderByItemId, int Id, string Name)
        {
            // Only the Name of the item whose Id is OrderByItemId changes.
            Execute("UPDATE LanraVexNews_CFOrderByItems SET Name = @p1 WHERE Id = @p0", OrderByItemId, Name);
        }

        public static void DeleteOrderByItems(int customFieldId)
        {
            // Deletes only the items owned by the field, with their localizations first; items of
            // other fields that sort by it stay, unlike in DeleteCustomField.
            Execute(@"DELETE FROM LanraVexNews_CFOrderByItemLocalization WHERE OrderByItemID IN (SELECT Id FROM LanraVexNews_CFOrderByItems WHERE CustomFieldID = @p0);
                DELETE FROM LanraVexNews_CFOrderByItems WHERE CustomFieldID = @p0;", customFieldId);
        }

        public static string OrderByItemLocalizedName(int orderByItemId, string language)
        {
            // Null when the item has no name stored for the language.
            return (string)Scalar("SELECT Name FROM LanraVexNews_CFOrderByItemLocalization WHERE OrderByItemID = @p0 AND LanguageCode = @p1", orderByItemId, language);
        }

        public static void InsertUpdateOrderByItemLoc(int orderByItemId, string name, string language)
        {
            // A null name deletes the localization, while any other value inserts or replaces it.
            if (name == null)
                DeleteOrderByItemLoc(orderByItemId, language);
            else
                Execute("INSERT OR REPLACE INTO LanraVexNews_CFOrderByItemLocalization (OrderByItemID, LanguageCode, Name) VALUES (@p0, @p1, @p2)", orderByItemId, language, name);
        }

        public static void DeleteOrderByItemLoc(int orderByItemId, string language)
        {
            Execute("DELETE FROM LanraVexNews_CFOrderByItemLocalization WHERE OrderByItemID = @p0 AND LanguageCode = @p1", orderByItemId, language);
        }

        #endregion

        public static List<CFFileUploadInfo> GetCFFileUploadFileNamesByCustomFieldID(int customFieldId)
        {
            // One entry per stored upload row of the field, holding the article id and file name.
            return Rows("SELECT ArticleID, FileName FROM LanraVexNews_CFFileUploads WHERE CustomFieldID = @p0", customFieldId)
                .Select(r => new CFFileUploadInfo { ArticleID = Convert.ToInt32(r["ArticleID"]), FileName = Text(r["FileName"]) }).ToList();
        }
    }
}
