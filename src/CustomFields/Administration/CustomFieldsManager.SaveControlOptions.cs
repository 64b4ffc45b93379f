/*
 * Builds the settings XML for the custom field being edited and stores it on currentField.Options,
 * choosing what to write from the field's control type. Each branch reads that type's inputs on
 * the admin page, validates some of them, and wraps the values in a document with root "settings"
 * and a mode attribute of "1.0". Bad input sets a message in lblSaveInfo and returns false. Any
 * exception also returns false, with no message. Types that have no branch content leave Options
 * as it was and still return true.
 */
namespace EvriRen.Modules.LanraVexNews.CustomFields.Administration
{
    using EvriRen.Modules.LanraVexnews.Library;
    using EvriRen.Modules.LanraVexNews.CustomFields;
    using System;

    public partial class CustomFieldsManager : AdminModuleBase
    {
        /// <summary>
        /// Returns true when the options were built or none are needed, and false when the caller
        /// should not go on saving. currentField must already be set, since most branches write to
        /// it.
        /// </summary>
        bool SaveControlOptions(CFControlType cfType)
        {

            try
            {
                switch (cfType)
                {
                    case CFControlType.Label:
                        // no any settings to save
                        break;

                    // Stores the chosen date field's value and the time-picker flag.
                    // Checked.ToString() gives "True" or "False", so ToLower() turns it into the
                    // XML boolean form "true" or "false".
                    case CFControlType.SearchField_NewsDates:
                        currentField.Options = 
                            new System.Xml.Linq.XDocument(new System.Xml.Linq.XDeclaration("1.0", "utf-8", null), 
                            new System.Xml.Linq.XElement(
                                "settings",
                                new System.Xml.Linq.XAttribute("mode", "1.0"),                                
                                new System.Xml.Linq.XElement("ChangeDateField", ddlNewsDateField.SelectedValue),
                                new System.Xml.Linq.XElement("ShowTimePicker", cbNewsDateShowTime.Checked.ToString().ToLower())
                        ));

                        break;

                    // This case and the other empty cases below write nothing, so whatever Options
                    // the field already had is kept.
                    case CFControlType.Address:

                        break;

                    case CFControlType.Time:

                        break;

                    case CFControlType.CurrencySearchRange:

                        break;

                    case CFControlType.CurrencyWithListUnitSearchRange:

                        break;

                    case CFControlType.NumberSearchRange:

                        break;

                    case CFControlType.DateTime:

                        // Keeps only the time-picker flag, lower-cased in the same way as the
                        // news-date search field.
                        currentField.Options =
                            new System.Xml.Linq.XDocument(new System.Xml.Linq.XDeclaration("1.0", "utf-8", null),
                            new System.Xml.Linq.XElement(
                                "settings",
                                new System.Xml.Linq.XAttribute("mode", "1.0"),
                                new System.Xml.Linq.XElement("ShowTimePicker", cbShowTimePicker.Checked.ToString().ToLower())
                        ));

                        break;

                    case CFControlType.DateTimeSearchRange:

                        break;

                    case CFControlType.Switch:

                        break;

                    case CFControlType.Money:
                        int digits;
                        // Accepts only whole numbers from 0 to 4. Text such as "5", "-1" or "2.5"
                        // fails here, before Options is changed.
                        if (!(int.TryParse(tbxCurrencyDecimalDigits.Text, out digits) && digits >= 0 && digits <= 4))
                        {
                            lblSaveInfo.Text = "Incorrect value of Decimal Displays";
                            return false;
                        }

                        decimal stepDecimal = 0.01M;
                        // A blank or unparsable step quietly falls back to 0.01 instead of
                        // failing. NumberStyles.Currency with the invariant culture accepts input
                        // such as "$1.5".
                        if (!decimal.TryParse(tbRangeSearchStepDecimal.Text, System.Globalization.NumberStyles.Currency, System.Globalization.CultureInfo.InvariantCulture, out stepDecimal))
                            stepDecimal = 0.01M;

                        // The step is written with two fixed decimals in invariant form, so 1.5
                        // becomes "1.50" and 1.234 becomes "1.23".
                        currentField.Options =
                            new System.Xml.Linq.XDocument(new System.Xml.Linq.XDeclaration("1.0", "utf-8", null), 
                            new System.Xml.Linq.XElement(
                                "settings",
                                new System.Xml.Linq.XAttribute("mode", "1.0"),
                                new System.Xml.Linq.XElement("CurrencyDecimalDigits", digits.ToString()),
                                new System.Xml.Linq.XElement("RangeSearchStepDecimal", stepDecimal.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)) 
                        ));

                        break;

                    case CFControlType.TextBox:
                        // Stores whether the text box is multi-line, lower-cased as "true" or
                        // "false".
                        currentField.Options =
                            new System.Xml.Linq.XDocument(new System.Xml.Linq.XDeclaration("1.0", "utf-8", null),
                            new System.Xml.Linq.XElement(
                                "settings",
                                new System.Xml.Linq.XAttribute("mode", "1.0"),
                                new System.Xml.Linq.XElement("MultiLineTextBox", cbMultiLineTextBox.Checked.ToString().ToLower())
                        ));
                        break;

                    case CFControlType.Decimal:

                        // Uses the same fallback and formatting as the Money step, but without the
                        // decimal-digits check. It also reads from the same step text box.
                        decimal stepDecimal1 = new decimal(.01);
                        if (!decimal.TryParse(tbRangeSearchStepDecimal.Text, System.Globalization.NumberStyles.Currency, System.Globalization.CultureInfo.InvariantCulture, out stepDecimal1))
                        {
                            stepDecimal1 = new decimal(.01);
                        }

                        currentField.Options =
                            new System.Xml.Linq.XDocument(new System.Xml.Linq.XDeclaration("1.0", "utf-8", null),
                            new System.Xml.Linq.XElement(
                                "settings",
                                new System.Xml.Linq.XAttribute("mode", "1.0"),
                                new System.Xml.Linq.XElement("RangeSearchStepDecimal", stepDecimal1.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture))
                        ));
                        break;

                    case CFControlType.Integer:

                        // The integer step text is stored as typed, only lower-cased, with no
                        // parsing or range check.
                        currentField.Options =
                            new System.Xml.Linq.XDocument(new System.Xml.Linq.XDeclaration("1.0", "utf-8", null),
                            new System.Xml.Linq.XElement(
                                "settings",
                                new System.Xml.Linq.XAttribute("mode", "1.0"),
                                new System.Xml.Linq.XElement("RangeSearchStepInteger", tbRangeSearchStepInteger.Text.ToLower())
                        ));

                        break;

                    case CFControlType.CheckBoxList:

                        // The selected view type is placed inside a RangeSearchFieldSeparator
                        // element, not directly under settings. Code that reads this back has to
                        // look one level deeper.
                        currentField.Options =
                            new System.Xml.Linq.XDocument(new System.Xml.Linq.XDeclaration("1.0", "utf-8", null),
                            new System.Xml.Linq.XElement(
                                "settings",
                                new System.Xml.Linq.XAttribute("mode", "1.0"),                                
                                new System.Xml.Linq.XElement("RangeSearchFieldSeparator", new System.Xml.Linq.XElement(
                                    "ViewType", rblSearchMultiCheckBoxViewType.SelectedValue))
                        ));

                        break;

                    case CFControlType.RadioButtonList:

                        // Writes exactly the same structure and reads the same view-type list as
                        // the check-box-list branch.
                        currentField.Options =
                            new System.Xml.Linq.XDocument(new System.Xml.Linq.XDeclaration("1.0", "utf-8", null),
                            new System.Xml.Linq.XElement(
                                "settings",
                                new System.Xml.Linq.XAttribute("mode", "1.0"),
                                new System.Xml.Linq.XElement("RangeSearchFieldSeparator", new System.Xml.Linq.XElement(
                                    "ViewType", rblSearchMultiCheckBoxViewType.SelectedValue))
                        ));

                        break;

                    case CFControlType.Options:

                        break;

                    case CFControlType.CheckBox:

                        break;

                    case CFControlType.RadioButtonOptions:

                        break;

                    case CFControlType.DropDownListOptions:

                        break;

                    case CFControlType.YouTubeVideo:

                        break;

                    case CFControlType.YouTubeVideoList:

                        break;

                    case CFControlType.EmailAddress:

                        // The bool is passed straight in, and LINQ to XML writes it as "true" or
                        // "false", which matches the lower-cased strings used by the other
                        // branches.
                        currentField.Options =
                            new System.Xml.Linq.XDocument(new System.Xml.Linq.XDeclaration("1.0", "utf-8", null),
                            new System.Xml.Linq.XElement(
                                "settings",
                                new System.Xml.Linq.XAttribute("mode", "1.0"),
                                new System.Xml.Linq.XElement("OpenLinkInNewWindow", cbHyperLinkOpenLinkInNewWindow.Checked)                               
                        ));

                        break;

                    case CFControlType.HyperlinkList:

                        break;

                    case CFControlType.SearchField_GeneralSearch:

                        // Stores whether autocomplete is on for the general search field,
                        // lower-cased as "true" or "false".
                        currentField.Options =
                            new System.Xml.Linq.XDocument(new System.Xml.Linq.XDeclaration("1.0", "utf-8", null),
                            new System.Xml.Linq.XElement(
                                "settings",
                                new System.Xml.Linq.XAttribute("mode", "1.0"),
                                new System.Xml.Linq.XElement("SearchAutoComplete", cbSearchFieldAutocomplete.Checked.ToString().ToLower())
                        ));

                        break;

                    case CFControlType.RichTextBox:

                        break;

                    case CFControlType.PrivateHTMLEditor:

                        break;

                    case CFControlType.UploadAttachments:

                        int uploadFileSize;
                        string[] typeList;

                        // The size limit must parse as a whole number greater than zero, so "0",
                        // "abc" or an empty box is rejected with a message.
                        if (!(int.TryParse(tbxUploadFileSizeLimit.Text, out uploadFileSize) && uploadFileSize > 0))
                        {
                            lblSaveInfo.Text = "Incorrect value of Upload File Size";
                            return false;
                        }

                        // Splits on semicolons and spaces and drops empty pieces. For example,
                        // "jpg; .png  pdf" gives "jpg", ".png" and "pdf", while input that is only
                        // separators gives none and is rejected below.
                        typeList = tbxFileTypes.Text.Trim().Split(new char[] { ';', ' ' }, StringSplitOptions.RemoveEmptyEntries);
                        if (typeList.Length < 1)
                        {
                            lblSaveInfo.Text = "Incorrect value of File Types";
                            return false;
                        }

                        System.Xml.Linq.XElement fileTypeXmlElement = new System.Xml.Linq.XElement("FileTypes");
                        // Each extension becomes the name of an empty child element, with any
                        // leading dots removed, so ".png" becomes <png/>. A name that is not valid
                        // in XML, such as one starting with a digit, makes XElement throw, and the
                        // catch turns that into false.
                        foreach (string fileType in typeList)
                            fileTypeXmlElement.Add(new System.Xml.Linq.XElement(fileType.TrimStart('.')));

                        // Content type, size limit and the FileTypes list are written together,
                        // only after both checks above have passed.
                        currentField.Options =
                            new System.Xml.Linq.XDocument(new System.Xml.Linq.XDeclaration("1.0", "utf-8", null),
                            new System.Xml.Linq.XElement(
                                "settings",
                                new System.Xml.Linq.XAttribute("mode", "1.0"),
                                new System.Xml.Linq.XElement("FileContentType", rblUploadContentType.SelectedValue),
                                new System.Xml.Linq.XElement("FileSizeLimit", uploadFileSize.ToString()),
                                fileTypeXmlElement 
                        ));

                        break;

                    // Unlisted control types change nothing and still count as a success.
                    default:
                        break;
                }

                return true;
            }
            catch
            {
                // Any exception, such as from an invalid element name or an unset currentField, is
                // caught here and reported only as false. lblSaveInfo is left unchanged in this
                // case.
                return false;
            }
        }


    }
}
