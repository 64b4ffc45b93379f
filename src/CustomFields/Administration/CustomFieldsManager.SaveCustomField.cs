/*
 * Saves the custom field edited in the admin form, and changes which form panels are shown as the
 * user picks field types. SaveCustomField reads the field type and control type from the
 * drop-downs and checks the name and token. On update it reloads the stored record into the shared
 * currentField; otherwise it fills currentField for an insert. It then copies the common form
 * values and runs a per-type branch that may call SaveControlOptions, ValidateRangeFilter and the
 * multi-element helpers. Only when every check leaves dataIsOK true is the record written through
 * CustomFieldsDB, followed by search-panel links, button switching, cache clearing and a grid
 * rebind.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using DotNetNuke.Services.Localization;
using System.IO;
using System.Xml;

namespace EvriRen.Modules.LanraVexNews.CustomFields.Administration
{
    public partial class CustomFieldsManager : EvriRen.Modules.LanraVexnews.Library.AdminModuleBase
    {
        #region Local methods

        /// <summary>
        /// Returns false on any early check or failed branch check, with lblSaveInfo holding the
        /// reason, and true once all checks pass, whatever the insert or update call reports.
        /// isUpdate chooses between reloading the stored field through GetCurrentFieldId and
        /// filling currentField for a new insert. shouldClearMultiElements is passed on to
        /// ResetMultiElementParent and SetParentChildOptions for multi-control fields.
        /// </summary>
        private bool SaveCustomField(bool isUpdate, bool shouldClearMultiElements)
        {
            // The initial value only satisfies the compiler, since TryParseEnum assigns the out
            // parameter either way. A failed parse stops the save before any other control is
            // read.
            CFFieldType fieldType = CFFieldType.FieldsSelectList;
            if (!StringHelpers.TryParseEnum<CFFieldType>(ddlFieldType.SelectedValue, out fieldType))
            {
                lblSaveInfo.Text = Localization.GetString("FiledType.ErrorMessage", base.LocalResourceFile); 
                return false;
            }

            // ControlType comes from a different drop-down for each field type. Text box,
            // multi-control and search panel types read their own list, while CheckBox and Special
            // have fixed control types.
            CFControlType ControlType = CFControlType.TextBox;
                
            if(fieldType == CFFieldType.TextBox )
            {   
                if (!StringHelpers.TryParseEnum<CFControlType>(ddlTextBoxType.SelectedValue, out ControlType))
                {
                    lblSaveInfo.Text = "Control Type could not be parsed!"; 
                    return false;
                }
            }
            else if (fieldType == CFFieldType.MultiControl)
            {
                if (!StringHelpers.TryParseEnum<CFControlType> (ddlMultiControlType.SelectedValue, out ControlType))
                {
                    lblSaveInfo.Text = "Control Type could not be parsed!"; 
                    return false;
                }
            }
            else if (fieldType == CFFieldType.SearchPanel)
            {
                if (!StringHelpers.TryParseEnum<CFControlType>(ddlSearchFields.SelectedValue, out ControlType))
                {
                    lblSaveInfo.Text = "Control Type could not be parsed!";
                    return false;
                }
            }
            else if (fieldType == CFFieldType.CheckBox)
            {
                // A plain check box field has no sub-type list, so its control type is fixed here.
                ControlType = CFControlType.CheckBox;
            }
            else if (fieldType == CFFieldType.Special)
            {
                // Special fields are always stored with the UploadAttachments control type,
                // matching what ddlFieldType_SelectedIndexChanged loads for them.
                ControlType = CFControlType.UploadAttachments;
            }
            else
            {
                // Field types without a branch above, such as FieldsSelectList and PortalSpecific,
                // end the save here.
                lblSaveInfo.Text = "Control Type could not be parsed!"; 
                return false;
            }

            // The name is checked after trimming, so a name of only spaces is rejected; the
            // trimmed value is also what gets stored.
            if (tbxCustomFieldName.Text.Trim().Length == 0)
            {
                lblSaveInfo.Text = "NameCannotBeEmpty.ErrorMessage";  
                return false;
            }

            // The cleaned token is written back into the text box, so the user sees the stored
            // form, and every later check and the saved value use this cleaned text.
            tbxToken.Text = StringHelpers.RemoveEmptySpaceStripTabsAndNewlines(tbxToken.Text);

            if (tbxToken.Text.Trim().Length == 0)
            {
                lblSaveInfo.Text = "TokenCannotBeEmpty.ErrorMessage";  
                return false;
            }

            if (isUpdate)
            {
                // On update the stored record replaces currentField, so properties the form does
                // not set, such as ControlTypeID, keep their saved values. The id comes from the
                // same store that SetCurrentFieldId fills after an insert.
                currentField = CustomFieldsDB.GetCustomField(GetCurrentFieldId());
                if (currentField == null)
                {
                    lblSaveInfo.Text = "ErrorColdNotFindEntity.ErrorMessage";  
                    return false;
                }
            }
            else
            {
                // For an insert the control type is taken from the form; on update the stored
                // control type is left as it is.
                currentField.ControlTypeID = (int)ControlType;
            }

            // The availability check covers the whole portal and includes the field being edited,
            // so an unchanged token on update also reports as taken.
            if (!CustomFieldsDB.CheckTokenAveilibility(tbxToken.Text, base.PortalId))
            {
                // Example: editing a field whose token is 'price' and keeping 'price' passes this
                // check. Renaming it to a token another field already uses fails, and so does
                // inserting with any used token.
                if (!(isUpdate && tbxToken.Text == currentField.Token))
                {
                    lblSaveInfo.Text = Localization.GetString("TokeAlreadyExistsInCF.ErrorMessage", base.LocalResourceFile); 
                    return false;
                }
            }

            // These common properties are copied for every field type. The type branches below may
            // then overwrite some of them, such as IsSearchable, IsRequired or
            // ShowAllMultiElements.
            currentField.PortalID = base.PortalId;
            currentField.Name = tbxCustomFieldName.Text.Trim();
            currentField.Token = tbxToken.Text;
            currentField.IsPublished = cbIsPublished.Checked;
            currentField.IsHidden = cbIsHidden.Checked;
            currentField.IsSearchable = cbIsSearchable.Checked;
            currentField.ShowLabel = cbLabelVisible.Checked;
            currentField.IsOrderable = cbIsOrderable.Checked;

            // Label text and help are copied only when the label is shown. With the label hidden,
            // an update keeps the previously stored label values.
            if (cbLabelVisible.Checked)
            {
                currentField.LabelValue = tbxLabelOfTheFeild.Text;
                currentField.LabelHelp = tbxLabelHelp.Text;
            }

            currentField.IsRequired = cbRequired.Checked;
            // Convert.ToInt16 throws on an empty or non-numeric value, so the validation list
            // needs a numeric item selected.
            currentField.ValidationType = Convert.ToInt16(ddlValidationType.SelectedValue);
            currentField.RegularExpression = tbxRegularExpression.Text;
            currentField.ValidationErrorMsg = tbxRequiredErrorMsg.Text;
            // Focus-on-error is always stored as true, regardless of the form.
            currentField.ValidationFocusOnError = true;
            currentField.ShowAllMultiElements = cbShowAllMultiElements.Checked;

            // dataIsOK collects the result of the checks in the type branches. A check can set it
            // to false without returning, so later checks in the same branch still run, but the
            // record is saved only if it ends true.
            bool dataIsOK = true;

            // Search-panel selections are gathered inside the switch but written only after the
            // field row is saved, because the link calls need the field's id.
            string SelectedNewsCategories = string.Empty;
            string SelectedNewsAuthors = string.Empty;
            string SelectedNewsAuthorGroups = string.Empty;

            // The outer switch works on the field type and the inner switches on ControlType. A
            // combination not listed keeps only the common values copied above.
            switch (fieldType)
            {
                case CFFieldType.TextBox:
                    switch (ControlType)
                    {
                        case CFControlType.TextBox:
                            // Plain text keeps the typed default exactly as entered, without
                            // trimming.
                            currentField.DefText = tbxDefaultValue.Text;
                            if (!SaveControlOptions(ControlType))
                            {
                                dataIsOK = false;
                            }
                            break;
                        case CFControlType.RichTextBox:
                            // Rich text fields are forced out of search even when the searchable
                            // box was checked.
                            currentField.IsSearchable = false;
                            currentField.DefRichText = rtbDefault.Text;
                            break;
                        case CFControlType.Integer:
                            // An empty default clears DefInteger. A value that does not parse,
                            // such as '12.5' or 'abc', also clears it and blocks the save.
                            // Example: ' 42 ' is trimmed and stored as 42.
                            if (string.IsNullOrEmpty(tbxDefaultValue.Text))
                            {
                                currentField.DefInteger = null;
                            }
                            else if (int.TryParse(tbxDefaultValue.Text.Trim(), out int defIntVal))
                            {
                                currentField.DefInteger = defIntVal;
                            }
                            else
                            {
                                currentField.DefInteger = null;
                                dataIsOK = false;
                                lblSaveInfo.Text = "IntegerValueHasToBeInteger.ErrorMessage";
                            }

                            // The range filter and the control options are still checked after a
                            // bad default, so dataIsOK reflects all three checks.
                            if (!ValidateRangeFilter(CFControlType.Integer))
                            {
                                dataIsOK = false;
                            }

                            if (!SaveControlOptions(ControlType))
                            {
                                dataIsOK = false;
                            }

                            break;
                        case CFControlType.Decimal:
                            // Same pattern as Integer. decimal.TryParse uses the current culture,
                            // so whether '1,5' or '1.5' is accepted depends on the culture of the
                            // request.
                            if (string.IsNullOrEmpty(tbxDefaultValue.Text))
                            {
                                currentField.DefDecimal = null;
                            }
                            else if (decimal.TryParse(tbxDefaultValue.Text.Trim(), out decimal decVal))
                            {
                                currentField.DefDecimal = decVal;
                            }
                            else
                            {
                                currentField.DefDecimal = null;
                                dataIsOK = false;
                                lblSaveInfo.Text = "DecimalValueHasToBeDecimal.ErrorMessage";
                            }

                            if (!ValidateRangeFilter(CFControlType.Decimal))
                            {
                                dataIsOK = false;
                            }

                            if (!SaveControlOptions(ControlType))
                            {
                                dataIsOK = false;
                            }

                            break;
                        case CFControlType.Money:
                            // Money defaults are read only when a currency code other than ZERO is
                            // chosen, and the chosen code is stored in ACode.
                            if (ddlMoneyDefSelect.SelectedValue != ZERO)
                            {
                                if (string.IsNullOrEmpty(tbxDefaultValue.Text))
                                {
                                    currentField.DefDecimal = null;
                                }
                                else if (decimal.TryParse(tbxDefaultValue.Text.Trim(), out decimal decValMoney))
                                {
                                    currentField.DefDecimal = decValMoney;
                                }
                                else
                                {
                                    currentField.DefDecimal = null;
                                    dataIsOK = false;
                                    lblSaveInfo.Text = "MoneyValueHasToBeDecimal.ErrorMessage";
                                }

                                currentField.ACode = ddlMoneyDefSelect.SelectedValue;
                                // An empty symbol selection leaves DisplayFormat unchanged, so an
                                // update keeps the stored format.
                                if (!string.IsNullOrEmpty(ddlCurrencySimbol.SelectedValue))
                                {
                                    currentField.DisplayFormat = ddlCurrencySimbol.SelectedValue;
                                }

                                if (!ValidateRangeFilter(CFControlType.Money))
                                {
                                    dataIsOK = false;
                                }
                            }
                            else
                            {
                                // Without a currency the default and the code are cleared and the
                                // save is blocked. The message is appended instead of replacing
                                // existing text. Example: a label reading 'X' becomes 'X;
                                // MoneyValueHasToBeSelected.ErrorMessage'.
                                currentField.DefDecimal = null;
                                currentField.ACode = "";
                                dataIsOK = false;
                                if (!string.IsNullOrEmpty(lblSaveInfo.Text))
                                {
                                    lblSaveInfo.Text += "; ";
                                }

                                lblSaveInfo.Text += "MoneyValueHasToBeSelected.ErrorMessage";
                            }
                            // Control options are saved for Money fields whether or not a currency
                            // was chosen.
                            if (!SaveControlOptions(ControlType))
                            {
                                dataIsOK = false;
                            }
                            break;
                        // Text areas and e-mail fields always store a null default text.
                        case CFControlType.TextArea:
                            currentField.DefText = null;
                            break;
                        case CFControlType.EmailAddress:
                            currentField.DefText = null;
                            if (!SaveControlOptions(ControlType))
                            {
                                dataIsOK = false;
                            }
                            break;
                        // Link, image and file fields store the default text as typed, with no
                        // control options or range check.
                        case CFControlType.Link:
                            currentField.DefText = tbxDefaultValue.Text;
                            break;
                        case CFControlType.Image:
                            currentField.DefText = tbxDefaultValue.Text;
                            break;
                        case CFControlType.File:
                            currentField.DefText = tbxDefaultValue.Text;
                            break;
                        case CFControlType.DateTime:
                            // An empty default leaves DefDtime as it was, so an update keeps the
                            // stored date; any other text goes through GetValidatedValue.
                            if(!string.IsNullOrEmpty(tbxDefaultValue.Text))
                            {
                                currentField.DefDtime = CommonHelper.DateTimeHelper.GetValidatedValue(tbxDefaultValue.Text);
                            }                            
                            if (!ValidateRangeFilter(CFControlType.DateTime))
                            {
                                dataIsOK = false;
                            }
                            if (!SaveControlOptions(ControlType))
                            {
                                dataIsOK = false;
                            }
                            break;
                    }
                    break;
                case CFFieldType.CheckBox:                    
                    // Check box fields are never required and never show multi elements. This
                    // overrides whatever the common section copied from the form.
                    currentField.IsRequired = false;
                    currentField.ValidationErrorMsg = string.Empty;
                    currentField.DefBool = cbDefaultValue.Checked;
                    currentField.ShowAllMultiElements = false;
                    break;
                case CFFieldType.MultiControl:

                    // On update, each multi-control type first resets parent links and then
                    // records its parent/child settings. The result of SetParentChildOptions
                    // replaces dataIsOK instead of being combined with it.
                    switch (ControlType)
                    {
                        case CFControlType.DropDownList:
                            if (isUpdate)
                            {
                                ResetMultiElementParent(shouldClearMultiElements);
                            }
                            // shouldClearMultiElements is what SetParentChildOptions receives as
                            // its isUpdate argument.
                            dataIsOK = SetParentChildOptions(shouldClearMultiElements);
                            if (isUpdate)
                            {
                                // The default choice is saved only for an existing field, because
                                // a new field has no id yet to attach it to.
                                SaveSelectedMultiElement(ddlDropDownListDefault.SelectedValue, currentField.CustomFieldID);
                            }
                            break;

                        case CFControlType.RadioButtonList:
                            // Radio lists need their control options saved first. If that fails,
                            // the parent reset, the parent/child settings and the default choice
                            // are all skipped.
                            if (SaveControlOptions(ControlType))
                            {
                                if (isUpdate)
                                {
                                    ResetMultiElementParent(shouldClearMultiElements);
                                }

                                dataIsOK = SetParentChildOptions(shouldClearMultiElements);
                                if (isUpdate)
                                {
                                    SaveSelectedMultiElement(rblRadioButtonListDefault.SelectedValue, currentField.CustomFieldID);
                                }
                            }
                            else
                            {
                                dataIsOK = false;
                            }
                            break;

                        case CFControlType.CheckBox:
                            if (isUpdate)
                            {
                                ResetMultiElementParent(shouldClearMultiElements);
                            }
                            dataIsOK = SetParentChildOptions(shouldClearMultiElements);
                            break;

                        case CFControlType.CheckBoxList:
                            if (SaveControlOptions(ControlType))
                            {
                                if (isUpdate)
                                {
                                    ResetMultiElementParent(shouldClearMultiElements);
                                }
                                dataIsOK = SetParentChildOptions(shouldClearMultiElements);

                                // The logical operator is read from the radio list as a byte, so
                                // its values must be numeric and fit in 0 to 255.
                                currentField.SearchLogicalOperator = Convert.ToByte(rblSearchLogicalOperator.SelectedValue);
                                if (isUpdate)
                                {
                                    // Selected default items are joined with ';'. Example: items A
                                    // (selected), B and C (selected) give 'A;C;', and the trailing
                                    // separator is removed so 'A;C' is stored.
                                    string DefSelectedCBXLChoices = string.Empty;
                                    if (cblCheckBoxListDefault.Items.Count > 0)
                                    {
                                        foreach (ListItem item in cblCheckBoxListDefault.Items)
                                        {
                                            if (item.Selected)
                                            {
                                                DefSelectedCBXLChoices += item.Value + ";";
                                            }
                                        }
                                        if (DefSelectedCBXLChoices.Length > 0)
                                        {
                                            DefSelectedCBXLChoices = DefSelectedCBXLChoices.Remove(DefSelectedCBXLChoices.Length - 1);
                                        }
                                        // When no item is selected, an empty string is written,
                                        // which replaces any earlier stored defaults.
                                        CustomFieldsDB.UpdateSelectedMultiElements(DefSelectedCBXLChoices, currentField.CustomFieldID);
                                    }
                                    else
                                    {
                                        // With no items in the list at all, the stored defaults
                                        // are cleared the same way.
                                        CustomFieldsDB.UpdateSelectedMultiElements(string.Empty, currentField.CustomFieldID);
                                    }
                                }
                            }
                            else
                            {
                                dataIsOK = false;
                            }
                            break;
                    }

                    break;

                case CFFieldType.SearchPanel:
                    
                    // Search panel fields are always searchable. Each branch makes its own options
                    // panel visible again, so the form still shows that panel after a rejected
                    // save.
                    switch (ControlType)
                    {
                        case CFControlType.SearchField_NewsCategories:
                            {
                                pnlSpecificOptions.Visible = true;
                                pnlNewsCategories.Visible = true;
                                currentField.IsSearchable = true;

                                // Checked categories are accumulated into SelectedNewsCategories
                                // through the ref argument, and an empty result blocks the save.
                                AppendCheckedNodeValues(this.tvNewsCategories.Nodes, ref SelectedNewsCategories);

                                if (string.IsNullOrEmpty(SelectedNewsCategories))
                                {
                                    dataIsOK = false;
                                    lblSaveInfo.CssClass = "CommandButton Important";
                                    lblSaveInfo.Text = "CheckNewsCategories.ErrorMessage";
                                }

                                break;
                            }
                        case CFControlType.SearchField_NewsAuthorsOrGroups:
                            {
                                pnlSpecificOptions.Visible = true;
                                pnlAuthorAndGroupSelection.Visible = true;
                                currentField.IsSearchable = true;
                                // Authors and groups come from the same tree but are collected
                                // into separate strings. At least one of the two must be
                                // non-empty.
                                AppendCheckedAuthorValues(this.tvAuthorAndGroupSelection.Nodes, ref SelectedNewsAuthors);
                                AppendCheckedGroupValues(this.tvAuthorAndGroupSelection.Nodes, ref SelectedNewsAuthorGroups);

                                if (string.IsNullOrEmpty(SelectedNewsAuthors) && string.IsNullOrEmpty(SelectedNewsAuthorGroups))
                                {
                                    dataIsOK = false;
                                    lblSaveInfo.CssClass = "CommandButton Important";
                                    lblSaveInfo.Text = "CheckNewsAuthorsOrGroups.ErrorMessage";
                                }


                                break;
                            }
                        case CFControlType.SearchField_NewsDates:
                            {
                                pnlSpecificOptions.Visible = true;
                                pnlNewsDate.Visible = true;
                                currentField.IsSearchable = true;

                                if (!SaveControlOptions(ControlType))
                                {
                                    dataIsOK = false;
                                }
                                // A date search field needs a date column chosen. This check runs
                                // even when the options save has already failed.
                                if (string.IsNullOrEmpty(ddlNewsDateField.SelectedValue))
                                {
                                    dataIsOK = false;
                                    lblSaveInfo.CssClass = "CommandButton Important";
                                    lblSaveInfo.Text = "CheckNewsDateField.ErrorMessage";
                                }

                                break;
                            }
                        case CFControlType.SearchField_GeneralSearch:
                            {
                                currentField.IsSearchable = true;
                                pnlSpecificOptions.Visible = true;
                                pnlSearchField.Visible = true;
                                if (!SaveControlOptions(ControlType))
                                {
                                    dataIsOK = false;
                                }
                            }
                            break;
                        case CFControlType.SearchField_NewsSortField:
                            {
                                pnlSpecificOptions.Visible = true;
                                pnlSortField.Visible = true;
                                currentField.IsSearchable = true;

                                // Sort field options are loaded before SaveControlOptions runs for
                                // this control type.
                                LoadSortFieldOptions();

                                if (!SaveControlOptions(ControlType))
                                {
                                    dataIsOK = false;
                                }
                            }
                            break;
                        default:
                            lblSaveInfo.CssClass = "CommandButton Important";
                            lblSaveInfo.Text = "CheckCFControlType.ErrorMessage";
                            break;
                    }

                    break;

                case CFFieldType.Special:
                    // Special fields only save their control options, because no default value
                    // applies to them.
                    if (!SaveControlOptions(ControlType))
                    {
                        dataIsOK = false;
                    }
                    break;
            }

            // Nothing reaches the database unless every check above succeeded; otherwise the
            // method falls through and returns false.
            if (dataIsOK)
            {
                // InsertResult stays 0 on update, which is how the checks below tell a fresh
                // insert apart from an update.
                int InsertResult = 0;
                if (isUpdate)
                {
                    if (CustomFieldsDB.UpdateCustomField(currentField))
                    {
                        // Search link rows are written only after the field row has been saved,
                        // using the field's id.
                        if (ControlType == CFControlType.SearchField_NewsCategories)
                        {
                            CustomFieldsDB.InsertUpdateSearchCustomFieldNewsCategories(currentField.CustomFieldID, SelectedNewsCategories);

                        }
                        else if (ControlType == CFControlType.SearchField_NewsAuthorsOrGroups)
                        {
                            // Authors and groups are written independently. An empty selection
                            // makes no call, so links already stored for that list stay as they
                            // were.
                            if (!string.IsNullOrEmpty(SelectedNewsAuthors))
                            {
                                CustomFieldsDB.InsertUpdateSearchCustomFieldNewsAuthors(currentField.CustomFieldID, SelectedNewsAuthors);
                            }
                            if (!string.IsNullOrEmpty(SelectedNewsAuthorGroups))
                            {
                                CustomFieldsDB.InsertUpdateSearchCustomFieldNewsAuthorGroups(currentField.CustomFieldID, SelectedNewsAuthorGroups);
                            }
                        }
                        lblSaveInfo.CssClass = "CommandButton Normal";
                        lblSaveInfo.Text = Localization.GetString("CustomFieldUpdated.Confirm", base.LocalResourceFile);
                    }
                    else
                    {
                        lblSaveInfo.CssClass = "CommandButton Important";
                        lblSaveInfo.Text = "CustomFieldNotUpdated.ErrorMessage";
                    }
                }
                else
                {
                    // InsertCustomField returns the new id, and any value of 0 or below is treated
                    // as a failed insert.
                    InsertResult = CustomFieldsDB.InsertCustomField(currentField);
                    if (InsertResult > 0)
                    {
                        // Storing the new id means later saves from this form reload and update
                        // this field through GetCurrentFieldId, instead of inserting a second one.
                        SetCurrentFieldId(InsertResult);

                        // The id is also set on the in-memory record, because the search link
                        // calls below read it from currentField.
                        currentField.CustomFieldID = InsertResult;

                        if (ControlType == CFControlType.SearchField_NewsCategories)
                        {
                            CustomFieldsDB.InsertUpdateSearchCustomFieldNewsCategories(currentField.CustomFieldID, SelectedNewsCategories);

                        }
                        else if (ControlType == CFControlType.SearchField_NewsAuthorsOrGroups)
                        {
                            if (!string.IsNullOrEmpty(SelectedNewsAuthors))
                            {
                                CustomFieldsDB.InsertUpdateSearchCustomFieldNewsAuthors(currentField.CustomFieldID, SelectedNewsAuthors);
                            }
                            if (!string.IsNullOrEmpty(SelectedNewsAuthorGroups))
                            {
                                CustomFieldsDB.InsertUpdateSearchCustomFieldNewsAuthorGroups(currentField.CustomFieldID, SelectedNewsAuthorGroups);
                            }
                        }
                        lblSaveInfo.CssClass = "CommandButton Normal";
                        lblSaveInfo.Text = Localization.GetString("CustomFieldInserted.Confirm", base.LocalResourceFile);
                    }
                    else
                    {
                        lblSaveInfo.CssClass = "CommandButton Important";
                        lblSaveInfo.Text = Localization.GetString("CustomFieldNotInserted.ErrorMessage", base.LocalResourceFile);
                    }
                }

                // This runs for every update that reached this point and for any nonzero insert
                // result. The form switches to edit mode with Update and Cancel, and the portal's
                // news and rotator caches are cleared so cached output does not keep the old
                // field.
                if (isUpdate || InsertResult != 0)
                {
                    btnUpdateField.Visible = true;
                    btnCancel.Visible = true;
                    btnSaveField.Visible = false;
                    btnClose.Visible = false;

                    edsCacheManager.ClearNewsAndRotatorCacheByPortal(base.PortalId);
                }


                // Only control type ids 16 through 24 take these branches. Example: a newly
                // inserted field with ControlTypeID 18 and InsertResult 7 is reloaded into the
                // form and its type lists are locked. An update of the same type only reruns the
                // parent/child handler.
                if (currentField.ControlTypeID > 15 && currentField.ControlTypeID < 25 && InsertResult > 0)
                {
                    LoadCustomFieldIntoForm(fieldType, ControlType);

                    ddlFieldType.Enabled = false;
                    ddlMultiControlType.Enabled = false;
                }
                else if (currentField.ControlTypeID > 15 && currentField.ControlTypeID < 25)
                {
                    if (isUpdate)
                    {
                        // The selection-changed handler is called directly with null arguments, so
                        // it must not rely on its sender or event args.
                        this.rblIsParentOrChilde_SelectedIndexChanged(null, null);
                    }
                }

                // The field list grid is rebound so it shows the saved record.
                this.gvListOfCustomFields.DataBind();
                return true;
            }
            return false;
        }

        /// <summary>
        /// The parameter named isUpdate receives shouldClearMultiElements from SaveCustomField.
        /// When it is true, the only change is clearing IsParent; otherwise the parent/child radio
        /// list decides. Returns false only when a common data source is required but none is
        /// chosen.
        /// </summary>
        private bool SetParentChildOptions(bool isUpdate)
        {
            bool dataIsOK = true;
            if (isUpdate)
            {
                currentField.IsParent = false;
            }
            else
            {
                if (rblIsParentOrChilde.SelectedValue == "childField")
                {
                    currentField.IsChilde = true;
                    // A child field that names a parent, meaning any value other than ZERO, drops
                    // its common data link.
                    if (ddlParentCFSelect.SelectedValue != null && ddlParentCFSelect.SelectedValue != ZERO)
                    {
                        currentField.CommonDataID = null;
                    }
                }
                else if (rblIsParentOrChilde.SelectedValue == "0")
                {
                    // For a field marked '0', a standard source of '0' clears IsChilde. Any other
                    // source must name a portal common data entry, whose id is stored in
                    // CommonDataID.
                    if (rblStandardTypeSourceSelect.SelectedValue == "0")
                    {
                        currentField.IsChilde = false;
                    }
                    else if (!string.IsNullOrEmpty(ddlPortalCommonData.SelectedValue))
                    {
                        currentField.CommonDataID = Convert.ToInt32(ddlPortalCommonData.SelectedValue);
                    }
                    else
                    {
                        // The message is set here, and the false result replaces dataIsOK in the
                        // caller, which blocks the save.
                        dataIsOK = false;
                        lblSaveInfo.Text = "NonExistantSource";
                    }
                }
            }
            return dataIsOK;
        }

        /// <summary>
        /// Clears the parent link of the field's multi elements in the database and turns off
        /// IsChilde. It runs when the caller asks for clearing, or when a field stored as a child
        /// is now marked '0'. Example: a child drop-down switched to '0' stops being a child field.
        /// </summary>
        private void ResetMultiElementParent(bool shouldClearMultiElements)
        {
            if (shouldClearMultiElements || (currentField.IsChilde && this.rblIsParentOrChilde.SelectedValue == "0"))
            {
                currentField.IsChilde = false;

                CustomFieldsDB.ResetMultiElementsParent(currentField.CustomFieldID);
                // The elements grid is rebound after the reset so it reflects the changed rows.
                gvMultiControlElements.DataBind();
            }
        }

        #endregion
        #region Selection data changed

        /// <summary>
        /// Hides every type-specific panel, then shows the one for the chosen field type. For most
        /// types it clears the sub-type list, so the user must pick a sub-type whose own handler
        /// loads the form. CheckBox and Special have no sub-type and load the form at once. Errors
        /// are logged, not shown.
        /// </summary>
        protected void ddlFieldType_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                pnlTextBoxData.Visible = false;
                pnlTextBoxDefault.Visible = false;
                pnlControlOptions.Visible = false;
                pnlMultiControlData.Visible = false;
                pnlPortalSpecificData.Visible = false;
                pnlSearchFields.Visible = false;
                pnlFieldsList.Visible = true;

                CFFieldType eType = CFFieldType.FieldsSelectList;
                // A choice that does not parse leaves only the fields list visible.
                if (!StringHelpers.TryParseEnum<CFFieldType>(ddlFieldType.SelectedValue, out eType))
                {
                    return;
                }

                switch (eType)
                {
                    case CFFieldType.TextBox:
                        pnlTextBoxData.Visible = true;
                        // Clearing the selection makes the user pick a text box type again, which
                        // raises ddlTextBoxType_SelectedIndexChanged and loads the matching
                        // options.
                        ddlTextBoxType.SelectedIndex = -1;
                        pnlTextBoxDefault.Visible = true;
                        break;
                    case CFFieldType.CheckBox:
                        pnlFieldsList.Visible = false;
                        // default(CFControlType) is the enum's zero value, because SaveCustomField
                        // sets the control type for check box fields itself.
                        LoadCustomFieldIntoForm((CFFieldType)Convert.ToInt16(ddlFieldType.SelectedValue), default(CFControlType));

                        break;
                    case CFFieldType.MultiControl:
                        pnlMultiControlData.Visible = true;
                        ddlMultiControlType.SelectedIndex = -1;
                        break;
                    case CFFieldType.PortalSpecific:
                        pnlPortalSpecificData.Visible = true;
                        ddlPortalSpecificData.SelectedIndex = -1;
                        break;
                    case CFFieldType.SearchPanel:
                        pnlSearchFields.Visible = true;
                        ddlSearchFields.SelectedIndex = -1;
                        break;
                    case CFFieldType.Special:
                        pnlFieldsList.Visible = false;
                        // Special fields load with UploadAttachments, the same control type that
                        // SaveCustomField stores for them.
                        LoadCustomFieldIntoForm((CFFieldType)Convert.ToInt16(ddlFieldType.SelectedValue), CFControlType.UploadAttachments);

                        break;
                }
            }
            catch (Exception exc)
            {
                DataAccess.LogException(exc, "Error in changing control type from 'Field Type' selection list", base.UserId, base.PortalSettings);
            }
        }

        /// <summary>
        /// Shows the control options for the chosen text box type and loads the form for it, while
        /// an empty choice returns to the fields list. Both the field type and the sub-type values
        /// must be numeric, because Convert.ToInt16 throws otherwise.
        /// </summary>
        protected void ddlTextBoxType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(ddlTextBoxType.SelectedValue))
            {
                pnlFieldsList.Visible = true;
                pnlControlOptions.Visible = false;
            }
            else
            {
                pnlFieldsList.Visible = false;
                pnlControlOptions.Visible = true;
                // Both range step panels are hidden on every text box type change before the form
                // is loaded.
                pnlRangeSearchStepInteger.Visible = false;
                pnlRangeSearchStepDecimal.Visible = false;
                LoadCustomFieldIntoForm((CFFieldType)Convert.ToInt16(ddlFieldType.SelectedValue), (CFControlType)Convert.ToInt16(ddlTextBoxType.SelectedValue));

            }
        }

        /// <summary>
        /// Same pattern as the text box handler, with the sub-type read from the multi-control
        /// list.
        /// </summary>
        protected void ddlMultiControlType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(ddlMultiControlType.SelectedValue))
            {
                pnlFieldsList.Visible = true;
                pnlControlOptions.Visible = false;
            }
            else
            {
                pnlFieldsList.Visible = false;
                pnlControlOptions.Visible = true;
                LoadCustomFieldIntoForm((CFFieldType)Convert.ToInt16(ddlFieldType.SelectedValue), (CFControlType)Convert.ToInt16(ddlMultiControlType.SelectedValue));

            }
        }

        /// <summary>
        /// Same pattern as the text box handler, with the sub-type read from the portal specific
        /// data list.
        /// </summary>
        protected void ddlPortalSpecificData_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(ddlPortalSpecificData.SelectedValue))
            {
                pnlFieldsList.Visible = true;
                pnlControlOptions.Visible = false;
            }
            else
            {
                pnlFieldsList.Visible = false;
                pnlControlOptions.Visible = true;
                LoadCustomFieldIntoForm((CFFieldType)Convert.ToInt16(ddlFieldType.SelectedValue), (CFControlType)Convert.ToInt16(ddlPortalSpecificData.SelectedValue));

            }
        }

        /// <summary>
        /// Same pattern for search panel fields. The chosen value is the CFControlType that
        /// SaveCustomField later parses from ddlSearchFields.
        /// </summary>
        protected void ddlSearchFields_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(ddlSearchFields.SelectedValue))
            {
                pnlFieldsList.Visible = true;
                pnlControlOptions.Visible = false;
            }
            else
            {
                pnlFieldsList.Visible = false;
                pnlControlOptions.Visible = true;
                LoadCustomFieldIntoForm((CFFieldType)Convert.ToInt16(ddlFieldType.SelectedValue), (CFControlType)Convert.ToInt16(ddlSearchFields.SelectedValue));

            }
        }
        #endregion

    }
}
