/*
 * Validates the range-search settings an administrator enters for a custom field and writes the
 * accepted values into the shared currentField object. ValidateRangeFilter reads the searchable
 * checkbox and two radio lists, sets currentField.RangeSource to null, false or true, and only in
 * the true case hands the from/to text boxes to CheckNumericRange (which uses TryParseRangeValue)
 * or CheckDateRange, depending on the field type. Those checks copy valid text into
 * currentField.FromValue/ToValue and append error messages to lblRangeSearchFromToManualInfo. The
 * Boolean result tells the caller whether saving may proceed. LoadSortFieldOptions separately
 * fills the sort dropdown with fixed entries plus orderable custom fields from the database.
 */
using System; 
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DotNetNuke.Services.Localization;
using EvriRen.Modules.LanraVexnews.Library;
using EvriRen.Modules.LanraVexNews.CommonHelper;
using System.Data;

namespace EvriRen.Modules.LanraVexNews.CustomFields.Administration
{
    /// <summary>
    /// Admin-Verwaltung sämtlicher Custom-Fields
    /// </summary>
    public partial class CustomFieldsManager : AdminModuleBase
    {
        /// <summary>
        /// Methode zur Prüfung der eingestellten Bereichs-Werte
        /// </summary>
        /// <returns>true = wenn der Bereich ok ist</returns>
        private Boolean ValidateRangeFilter(CFControlType typeOfCustomField)
        {
            // Starts true, so when the field is not searchable the method returns true without
            // touching currentField.
            Boolean isOk = true;

            // Nur, wenn Suchfeld aktiv ist
            if (cbIsSearchable.Checked)
            {
                // Radio values are compared with string-table entries; the first match clears
                // RangeSource to null and skips all from/to checks.
                if (rblSearchExtensionType.SelectedValue == Resources.StringTable.GetString(36))
                {
                    currentField.RangeSource = null;
                }
                else if (rblSearchExtensionType.SelectedValue == Resources.StringTable.GetString(1094))
                {
                    // The second radio list picks RangeSource false or true; only the true branch
                    // validates and stores from/to values.
                    if (rblCalculateFromDB.SelectedValue == Resources.StringTable.GetString(36))
                    {
                        currentField.RangeSource = false;
                    }
                    else if (rblCalculateFromDB.SelectedValue == Resources.StringTable.GetString(1094))
                    {
                        currentField.RangeSource = true;

                        // Von-/Bis-Werte je nach Feldtyp prüfen
                        if (!string.IsNullOrEmpty(tbxFromValue.Text.Trim()) || !string.IsNullOrEmpty(tbxToValue.Text.Trim()))
                        {
                            // Only Integer, Decimal, Money and DateTime are checked; any other
                            // type keeps isOk true and leaves FromValue/ToValue unchanged.
                            switch (typeOfCustomField)
                            {
                                case CFControlType.Integer:
                                    isOk = CheckNumericRange(true);
                                    break;
                                case CFControlType.Decimal:
                                case CFControlType.Money:
                                    isOk = CheckNumericRange(false);
                                    break;
                                case CFControlType.DateTime:
                                    isOk = CheckDateRange();
                                    break;
                            }
                        }
                        else
                        {
                            // Both boxes are blank after trimming, so any previously stored range
                            // is cleared.
                            currentField.FromValue = string.Empty;
                            currentField.ToValue = string.Empty;
                        }
                    }
                    else
                    {
                        // Reached when the inner radio value matches neither entry, e.g. nothing
                        // selected; the message goes to the range label.
                        isOk = false;
                        #region Verarbeitung des Textes für den Manuellen Bereich
                        lblRangeSearchFromToManualInfo.CssClass = Resources.StringTable.GetString(4096);
                        lblRangeSearchFromToManualInfo.Text = Resources.StringTable.GetString(4544);
                        #endregion
                    }
                }
                else
                {
                    // Same fallback for the outer radio list, but the message goes to the save
                    // label.
                    isOk = false;
                    #region Verarbeitung des Textes für den Hauptteil
                    lblSaveInfo.CssClass = Resources.StringTable.GetString(4096);
                    lblSaveInfo.Text = Resources.StringTable.GetString(4610);
                    #endregion
                }
            }

            return isOk;
        }

        /// <summary>
        /// Prüft die Von-/Bis-Werte eines Zahlenfeldes
        /// </summary>
        /// <param name="integerOnly">true = nur ganze Zahlen zulassen</param>
        /// <returns>true = wenn der Bereich ok ist</returns>
        private Boolean CheckNumericRange(Boolean integerOnly)
        {
            Boolean isOk = true;
            // Both values default to 0, which the one-sided checks below treat as "not given".
            decimal fromValue = 0;
            decimal toValue = 0;

            // The text is not trimmed here, so a whitespace-only box counts as filled and fails
            // parsing.
            if (!string.IsNullOrEmpty(tbxFromValue.Text))
            {
                if (TryParseRangeValue(tbxFromValue.Text, integerOnly, out fromValue))
                {
                    currentField.FromValue = tbxFromValue.Text;
                }
                else
                {
                    isOk = false;
                    // Assigns rather than appends, so this message replaces earlier label text;
                    // later errors use += to add to it.
                    lblRangeSearchFromToManualInfo.CssClass = Resources.StringTable.GetString(4096);
                    lblRangeSearchFromToManualInfo.Text = Resources.StringTable.GetString(4136);
                }
            }
            else
            {
                currentField.FromValue = string.Empty;
            }

            if (!string.IsNullOrEmpty(tbxToValue.Text))
            {
                if (TryParseRangeValue(tbxToValue.Text, integerOnly, out toValue))
                {
                    currentField.ToValue = tbxToValue.Text;
                }
                else
                {
                    isOk = false;
                    lblRangeSearchFromToManualInfo.CssClass = Resources.StringTable.GetString(4096);
                    lblRangeSearchFromToManualInfo.Text += Resources.StringTable.GetString(4184);
                }
            }
            else
            {
                currentField.ToValue = string.Empty;
            }

            // Both sides filled: the range must be strictly increasing. From 10 to 5 fails, 5 to 5
            // fails, 5 to 10 passes. A side that failed parsing compares as 0, so "abc" to 5 gets
            // only the parse message. The early return keeps the zero rules below for one-sided
            // ranges only.
            if (!string.IsNullOrEmpty(tbxFromValue.Text) && !string.IsNullOrEmpty(tbxToValue.Text))
            {
                if (fromValue > toValue)
                {
                    isOk = false;
                    lblRangeSearchFromToManualInfo.CssClass = Resources.StringTable.GetString(4096);
                    lblRangeSearchFromToManualInfo.Text += Resources.StringTable.GetString(4230);
                }
                else if (fromValue == toValue)
                {
                    isOk = false;
                    lblRangeSearchFromToManualInfo.CssClass = Resources.StringTable.GetString(4096);
                    lblRangeSearchFromToManualInfo.Text += Resources.StringTable.GetString(4320);
                }
                return isOk;
            }

            // Exactly one side is empty here, and that side is treated as 0.
            if (string.IsNullOrEmpty(tbxFromValue.Text))
            {
                fromValue = 0;
            }
            if (string.IsNullOrEmpty(tbxToValue.Text))
            {
                toValue = 0;
            }

            // From "0" with an empty to gives 0 and 0, so the range is cleared even though "0" was
            // stored a few lines above.
            if (fromValue == toValue && fromValue == 0)
            {
                currentField.FromValue = string.Empty;
                currentField.ToValue = string.Empty;
            }
            else if (fromValue == 0 && toValue <= 0)
            {
                // Empty from with a to of zero or less fails, e.g. to "-3".
                isOk = false;
                lblRangeSearchFromToManualInfo.CssClass = Resources.StringTable.GetString(4096);
                lblRangeSearchFromToManualInfo.Text += Resources.StringTable.GetString(4396);
            }
            else if (toValue == 0 && fromValue >= 0)
            {
                // The from == 0 case was already caught above, so this fails any positive from
                // with an empty to (from "5" fails), while a negative from such as "-5" with an
                // empty to passes.
                isOk = false;
                lblRangeSearchFromToManualInfo.CssClass = Resources.StringTable.GetString(4096);
                lblRangeSearchFromToManualInfo.Text += Resources.StringTable.GetString(4184);
            }

            return isOk;
        }

        /// <summary>
        /// Liest einen Bereichs-Wert als ganze oder als Dezimalzahl
        /// </summary>
        private static Boolean TryParseRangeValue(string text, Boolean integerOnly, out decimal value)
        {
            // Parses as int and widens to decimal; on failure int.TryParse sets number to 0, so
            // value is 0. Text outside the int range, or with a fractional part, fails.
            if (integerOnly)
            {
                int number;
                Boolean parsed = int.TryParse(text, out number);
                value = number;
                return parsed;
            }

            // decimal.TryParse without a format provider uses the current culture's number format.
            return decimal.TryParse(text, out value);
        }

        /// <summary>
        /// Prüft die Von-/Bis-Werte eines Datumsfeldes
        /// </summary>
        /// <returns>true = wenn der Bereich ok ist</returns>
        private Boolean CheckDateRange()
        {
            Boolean isOk = true;
            // Unlike the numeric check, empty boxes are not skipped; whatever GetValidatedValue
            // returns for empty text decides.
            DateTime? fromDate = DateTimeHelper.GetValidatedValue(tbxFromValue.Text);
            DateTime? toDate = DateTimeHelper.GetValidatedValue(tbxToValue.Text);

            if (fromDate.HasValue)
            {
                currentField.FromValue = tbxFromValue.Text;
            }
            else
            {
                // Both failure branches assign the same message with =, so two invalid dates show
                // it only once.
                isOk = false;
                lblRangeSearchFromToManualInfo.CssClass = Resources.StringTable.GetString(4096);
                lblRangeSearchFromToManualInfo.Text = Resources.StringTable.GetString(4136);
            }

            if (toDate.HasValue)
            {
                currentField.ToValue = tbxToValue.Text;
            }
            else
            {
                isOk = false;
                lblRangeSearchFromToManualInfo.CssClass = Resources.StringTable.GetString(4096);
                lblRangeSearchFromToManualInfo.Text = Resources.StringTable.GetString(4136);
            }

            // Lifted comparisons on nullable dates: > is false when either side is null, but == is
            // true when both are null, so two invalid dates also append the equal-range message.
            // With only one null neither branch fires.
            if (fromDate > toDate)
            {
                isOk = false;
                lblRangeSearchFromToManualInfo.CssClass = Resources.StringTable.GetString(4096);
                lblRangeSearchFromToManualInfo.Text += Resources.StringTable.GetString(4446);
            }
            else if (fromDate == toDate)
            {
                isOk = false;
                lblRangeSearchFromToManualInfo.CssClass = Resources.StringTable.GetString(4096);
                lblRangeSearchFromToManualInfo.Text += Resources.StringTable.GetString(4320);
            }

            return isOk;
        }

        /// <summary>
        /// Builds the sort-by dropdown from eleven fixed entries plus the portal's orderable custom
        /// fields.
        /// </summary>
        private void LoadSortFieldOptions()
        {
            //Liste der Standardfelder
            var fields = new List<ListItem>();

            // Each fixed entry shows text localized through LocalResourceFile, keyed by a
            // string-table entry, and uses another string-table entry as its value.
            fields.Add(new ListItem(Localization.GetString(Resources.StringTable.GetString(4724), LocalResourceFile), Resources.StringTable.GetString(4764)));
            fields.Add(new ListItem(Localization.GetString(Resources.StringTable.GetString(4790), LocalResourceFile), Resources.StringTable.GetString(4834)));
            fields.Add(new ListItem(Localization.GetString(Resources.StringTable.GetString(4864), LocalResourceFile), Resources.StringTable.GetString(4904)));
            fields.Add(new ListItem(Localization.GetString(Resources.StringTable.GetString(4930), LocalResourceFile), Resources.StringTable.GetString(4966)));
            fields.Add(new ListItem(Localization.GetString(Resources.StringTable.GetString(4988), LocalResourceFile), Resources.StringTable.GetString(5026)));
            fields.Add(new ListItem(Localization.GetString(Resources.StringTable.GetString(5050), LocalResourceFile), Resources.StringTable.GetString(5092)));
            fields.Add(new ListItem(Localization.GetString(Resources.StringTable.GetString(5120), LocalResourceFile), Resources.StringTable.GetString(5170)));
            fields.Add(new ListItem(Localization.GetString(Resources.StringTable.GetString(5206), LocalResourceFile), Resources.StringTable.GetString(5234)));
            fields.Add(new ListItem(Localization.GetString(Resources.StringTable.GetString(5248), LocalResourceFile), Resources.StringTable.GetString(5278)));
            fields.Add(new ListItem(Localization.GetString(Resources.StringTable.GetString(5294), LocalResourceFile), Resources.StringTable.GetString(5338)));
            fields.Add(new ListItem(Localization.GetString(Resources.StringTable.GetString(5368), LocalResourceFile), Resources.StringTable.GetString(5414)));

            // Sortierbare CustomFields aus der DB holen
            List<CustomFieldItem> cfitems = CustomFieldsDB.GetOrderableCustomFields(PortalId);

            // CustomFields in die Sortierungsliste hinzufügen
            foreach (CustomFieldItem cfitem in cfitems)
            {
                // Custom field entries use the raw field name as text and the numeric Id as value,
                // so their values differ in form from the fixed entries.
                fields.Add(new ListItem(cfitem.Name, cfitem.Id.ToString()));
            }

            // Fixed and custom entries are merged into one list ordered by CompareListItemTexts.
            fields.Sort(CompareListItemTexts);

            // Items are cleared before binding, so repeated calls do not leave earlier entries in
            // the list.
            ddlSortFieldBy.Items.Clear();
            ddlSortFieldBy.DataSource = fields;
            // The bound field names come from the string table and must name properties of
            // ListItem for DataBind to work.
            ddlSortFieldBy.DataTextField = Resources.StringTable.GetString(92);
            ddlSortFieldBy.DataValueField = Resources.StringTable.GetString(5446);
            ddlSortFieldBy.DataBind();
        }
    }
}
