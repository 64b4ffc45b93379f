/*
 * Event handlers for the custom-field administration form. They react to list and radio changes by
 * filling, enabling or showing dependent controls, save or update a field through SaveCustomField,
 * and add list elements (top-level or under a parent element) through CustomFieldsDB. They also
 * load a stored field into the form for editing. currentField is the shared state: LoadCustomField
 * sets it from the database, the save handlers read it, and both element-adding handlers refuse to
 * work while its CustomFieldID is 0. Loading and resetting replay the form's own
 * SelectedIndexChanged handlers with null arguments, so the dependent panels follow the same rules
 * as a user's changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web;
using EvriRen.Modules.LanraVexnews.Library;
using EvriRen.Modules.LanraVexNews.LinkManager;
using EvriRen.Modules.LanraVexNews.CustomFields.Administration;
using EvriRen.Modules.LanraVexNews;

namespace EvriRen.Modules.LanraVexNews.CustomFields.Administration
{
    public partial class CustomFieldsManager : EvriRen.Modules.LanraVexnews.Library.AdminModuleBase
    {
        #region methods

        /// <summary>
        /// Rebuilds the parent-element list from the elements of the field chosen in
        /// ddlParentCFSelect, so the list only offers elements that belong to that field.
        /// </summary>
        protected void ddlParentCFSelect_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Cleared first so that repeated changes of the parent field never pile items from
            // several fields into one list.
            ddlSelectPerentElement.Items.Clear();

            // The ZERO placeholder or an empty value means no parent field. The element list then
            // holds a single ZERO item and is disabled, which btnSaveElementWithParent_Click
            // treats as no parent chosen.
            if (ddlParentCFSelect.SelectedValue == ZERO || string.IsNullOrEmpty(ddlParentCFSelect.SelectedValue))
            {
                ddlSelectPerentElement.Items.Add(new System.Web.UI.WebControls.ListItem("Najprej izberi šifrant", ZERO));
                ddlSelectPerentElement.Enabled = false;
                return;
            }

            int parentId = 0;
            // If the value does not parse, nothing is added and the list stays empty after the
            // Clear above.
            if (int.TryParse(ddlParentCFSelect.SelectedValue, out parentId))  // not zero and not empty
            {
                List<CFMultiElementInfo> sezNadschifranta = CustomFieldsDB.GetMultiControlsElementsLoc(parentId, "");

                if (sezNadschifranta.Count > 0)
                {
                    ddlSelectPerentElement.Enabled = true;
                    // A leading ZERO item makes the user pick an element explicitly, because ZERO
                    // is rejected when an element with a parent is saved.
                    ddlSelectPerentElement.Items.Add(new System.Web.UI.WebControls.ListItem("Izberi nadelement", ZERO));
                    foreach (CFMultiElementInfo item in sezNadschifranta)
                    {
                        // The item value is FieldElementID, which btnSaveElementWithParent_Click
                        // later parses as the parent id.
                        ddlSelectPerentElement.Items.Add(new System.Web.UI.WebControls.ListItem(item.Text, item.FieldElementID.ToString()));
                    }
                }
                else
                {
                    // A parent field with no elements gets the same placeholder-and-disabled state
                    // as no selection at all.
                    ddlSelectPerentElement.Items.Add(new System.Web.UI.WebControls.ListItem("Najprej izberi šifrant", ZERO));
                    ddlSelectPerentElement.Enabled = false;
                }
            }
        }


        /// <summary>
        /// Only the value "1" shows the manual from/to range panel. Any other value, including none
        /// selected, hides it.
        /// </summary>
        protected void rblCalculateFromDB_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (rblCalculateFromDB.SelectedValue == "1")
            {
                pnlRangeSearchFromToManual.Visible = true;
            }
            else
            {
                pnlRangeSearchFromToManual.Visible = false;
            }
        }


        /// <summary>
        /// With a real money definition selected, the currency list is enabled and rebound from
        /// GetCulturesForCurrency. With ZERO, the list is only disabled and keeps whatever items it
        /// had.
        /// </summary>
        protected void ddlMoneyDefSelect_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ddlMoneyDefSelect.SelectedValue != null && ddlMoneyDefSelect.SelectedValue != ZERO)
            {
                ddlCurrencySimbol.Enabled = true;
                ddlCurrencySimbol.Items.Clear();
                ddlCurrencySimbol.DataSource = GetCulturesForCurrency(ddlMoneyDefSelect.SelectedValue);
                // The bound items must expose Value and Text properties, because these names are
                // used for binding.
                ddlCurrencySimbol.DataValueField = "Value";
                ddlCurrencySimbol.DataTextField = "Text";
                ddlCurrencySimbol.DataBind();
            }
            else
            {
                ddlCurrencySimbol.Enabled = false;
            }
        }

        protected void rblSearchExtensionType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // ZERO means the distinct search type and hides the range panel. Every other value
            // shows it.
            if (rblSearchExtensionType.SelectedValue == ZERO)//distinct
            {
                pnlRangeSearch.Visible = false;
            }
            else //range
            {
                pnlRangeSearch.Visible = true;
            }
        }

        /// <summary>
        /// Stores which element is the selected one for a field. A fieldElementId that does not
        /// parse leaves elementId at 0, and that 0 is still passed on.
        /// </summary>
        private void SaveSelectedMultiElement(string fieldElementId, int customFieldId)
        {
            int elementId;
            int.TryParse(fieldElementId, out elementId);
            CustomFieldsDB.UpdateSelectedMultiElement(elementId, customFieldId);
        }

        #region ADD or UPDATE custom field

        /// <summary>
        /// Saves a new field. When SaveCustomField(false, false) reports failure, the form is left
        /// exactly as the user filled it.
        /// </summary>
        protected void btnSaveField_Click(object sender, EventArgs e)
        {
            if (!this.SaveCustomField(false, false))
                return;

            // The control type is read from currentField as it stands after the save.
            var ct = (CFControlType)currentField.ControlTypeID;

            //here we need to return controll to user, when pressing insert container element
            //or new multicontrol
            //also controll return in datasource type, for next use
            if (ct == CFControlType.CheckBoxList || ct == CFControlType.DropDownList
                || ct == CFControlType.RadioButtonList ||
                ct == CFControlType.SQLdatasource)
            {
                // Of the list types, only SQLdatasource reloads the form with its datasource
                // settings. CheckBoxList, DropDownList and RadioButtonList leave the form
                // unchanged, so their elements can be added next.
                if (ct == CFControlType.SQLdatasource)
                {//view datasource customshfield settings
                    lblSaveBeforeInsert.Text = string.Empty;
                    lblSaveBeforeInsert.Visible = false;
                    this.LoadCustomFieldIntoForm(CFFieldType.MultiControl, CFControlType.SQLdatasource);
                }
            }
            else
            {
                // Every other control type needs no follow-up step, so the form goes back to
                // add-new mode.
                this.ResetFieldForm();
                pnlLabelLocalization.Visible = false;
            }
        }



        protected void btnUpdateField_Click(object sender, EventArgs e)
        {
            // The first argument true selects update instead of insert. The result is ignored and
            // the form stays in edit mode either way.
            this.SaveCustomField(true, false);
        }
        #endregion

        /// <summary>
        /// Returns to the custom fields control, passing view=single or view=settings according to
        /// CurrentPageType.
        /// </summary>
        protected void btnCancel_Click(object sender, EventArgs e)
        {
            List<string> parameters = new List<string>();
            if (CurrentPageType == PageType.Single)
            {
                parameters.Add("view=single");
            }
            else
            {
                parameters.Add("view=settings");
            }
            this.Redirect(UrlResolve.GetUrl(this.TabId, this.ModuleId, CUSTOM_FIELDS_CONTROL_KEY, AdminNoSkinUrl, parameters));
        }

        protected void btnCheckToken_Click(object sender, EventArgs e)
        {
            // The token is normalised and written back before the check, so the textbox shows
            // exactly the value whose availability is reported.
            tbxToken.Text = tbxToken.Text.RemoveEmptySpaceStripTabsAndNewlines();

            bool tokenAveilible = CustomFieldsDB.CheckTokenAveilibility(tbxToken.Text, this.PortalId);
            lblCheckToken.Text = !tokenAveilible ? (DotNetNuke.Services.Localization.Localization.GetString("TokenNotAveilible", LocalResourceFile)) : (DotNetNuke.Services.Localization.Localization.GetString("TokenAveilible", LocalResourceFile));
            // The label text and the CSS class are chosen from the same flag, so the message and
            // its colour always agree.
            lblCheckToken.CssClass = tokenAveilible ? "LanraVexnewsOK" : "NormalRed";
        }


        /// <summary>
        /// Adds a top-level element with no parent to the current list field, and reports the
        /// outcome in lblCreateMultiElementInfo.
        /// </summary>
        protected void btnCreateDropDownElement_Click(object sender, EventArgs e)
        {
            // Elements are stored against CustomFieldID, so a field that has not been saved yet
            // (id 0) cannot receive them.
            if (currentField.CustomFieldID == 0)
            {
                lblCreateMultiElementInfo.Text = DotNetNuke.Services.Localization.Localization.GetString("lblNeedValidCustomfieldID.Text", LocalResourceFile);
                lblCreateMultiElementInfo.CssClass = "CFerrorInfo";
                return;
            }

            // Accepts text from 1 to 299 characters. For example, a 300-character entry falls to
            // the error branch below.
            if (!string.IsNullOrEmpty(tbxMultiControlElementText.Text) && tbxMultiControlElementText.Text.Length < 300)
            {
                // The parent id is null here, and the returned element id is 0 when the insert
                // fails.
                int MultiControlElementID = CustomFieldsDB.IUMultiControlElementManualyWithoutODS(currentField.CustomFieldID,
                    0, null, //parentID null
                    false, tbxMultiControlElementText.Text, false, 0);
                if (MultiControlElementID != 0)
                {
                    // The element grid is rebound so the new element shows at once. The textbox is
                    // cleared only on success, so failed text stays for correction.
                    BindMultiControlElements(currentField.CustomFieldID, false);
                    lblCreateMultiElementInfo.Text = string.Format(DotNetNuke.Services.Localization.Localization.GetString("lblUstvaril_in_dodal_nov_element.Text", LocalResourceFile), tbxMultiControlElementText.Text);
                    lblCreateMultiElementInfo.CssClass = "LanraVexnewsOK";
                    tbxMultiControlElementText.Text = "";
                }
                else
                {
                    lblCreateMultiElementInfo.Text = string.Format(DotNetNuke.Services.Localization.Localization.GetString("lblCreateMultiElementError.Text", LocalResourceFile), tbxMultiControlElementText.Text);
                    lblCreateMultiElementInfo.CssClass = "CFerrorInfo";
                    return;
                }
            }
            else
            {
                lblCreateMultiElementInfo.Text = DotNetNuke.Services.Localization.Localization.GetString("lblVpisiElement.Text", LocalResourceFile);
                lblCreateMultiElementInfo.CssClass = "CFerrorInfo";
                return;
            }
        }


        /// <summary>
        /// Puts the form back into add-new mode; it is the counterpart of the edit-mode switch at
        /// the end of LoadCustomField.
        /// </summary>
        private void ResetFieldForm()
        {
            pnlFieldsList.Visible = true;
            rblIsParentOrChilde.Enabled = true;
            ddlParentCFSelect.Enabled = true;

            ResetFields(0);
            btnSaveField.Visible = true;
            btnClose.Visible = true; btnUpdateField.Visible = false; btnCancel.Visible = false;
            ddlFieldType.Enabled = true; ddlTextBoxType.Enabled = true; ddlMultiControlType.Enabled = true;
            ddlFieldType.SelectedValue = ZERO;
            // Replaying the field-type handler with ZERO selected lets that handler hide the
            // type-specific panels, just as a user selection would.
            ddlFieldType_SelectedIndexChanged(null, null);
            // Also closes the label and validation localization panels, so no stale localization
            // stays open for the next field.
            lbCloseLabelLocalization_Click(null, null);
            lbCloseValidationLocalization_Click(null, null);
        }


        protected void btnClose_Click(object sender, EventArgs e)
        {
            // Navigates to the current tab with a single empty parameter, which leaves the admin
            // view of the module.
            int tabID = this.PortalSettings.ActiveTab.TabID;
            string url = ""; //target
            string[] parameters = { ""}; //contentKey
            this.Redirect(DotNetNuke.Common.Globals.NavigateURL(tabID, url, parameters));
        }


        /// <summary>
        /// Adds an element that is linked to an element of another field. On success it also syncs
        /// the two filter lists so the new element is visible.
        /// </summary>
        protected void btnSaveElementWithParent_Click(object sender, EventArgs e)
        {
            // Like the top-level insert, this needs a saved field (CustomFieldID not 0).
            if (currentField.CustomFieldID == 0)
            {
                lblSaveElementWithParentInfo.Text = LocalizedMessage("lblNeedValidCustomfieldID.Text");
                return;
            }
            if (!string.IsNullOrEmpty(tbxElementWithParentText.Text) && tbxElementWithParentText.Text.Length < 300)
            {
                int parentID = 0;
                // Both lists must hold a real, non-ZERO choice, and the parent element value must
                // parse. parentID then holds the parent element's FieldElementID, not the parent
                // field's id.
                if (!string.IsNullOrEmpty(ddlParentCFSelect.SelectedValue) && ddlParentCFSelect.SelectedValue != ZERO &&
                    !string.IsNullOrEmpty(ddlSelectPerentElement.SelectedValue) && ddlSelectPerentElement.SelectedValue != ZERO &&
                    int.TryParse(ddlSelectPerentElement.SelectedValue, out parentID))
                {//parent Control exists

                    // The fourth argument is true only when rblIsParentOrChilde is set to
                    // "childField".
                    int MultiControlElementID = CustomFieldsDB.IUMultiControlElementManualyWithoutODS(currentField.CustomFieldID,
                        0, parentID,
                        rblIsParentOrChilde.SelectedValue == "childField", tbxElementWithParentText.Text, false, 0);

                    if (MultiControlElementID != 0)
                    {
                        //update datasource selectors - filters!!
                        //add item to filter parent control
                        if (ddlFilterByCFParentID.Items.FindByValue(ddlParentCFSelect.SelectedValue) != null)
                        {
                            // The parent field already exists as a filter entry, so it is only
                            // selected.
                            ddlFilterByCFParentID.SelectedValue = ddlParentCFSelect.SelectedValue;
                        }
                        else
                        {//there is no item of "None" in filter collection of items, add it manualy

                            // The filter list is rebuilt from copies of ddlParentCFSelect's items.
                            // New ListItem objects are needed because the ZERO item is renamed to
                            // "None", and renaming a shared item would also change the source
                            // list.
                            ddlFilterByCFParentID.Items.Clear();

                            foreach (ListItem it in ddlParentCFSelect.Items.Cast<ListItem>().Select(item => new ListItem(item.Text, item.Value)))
                            {
                                if (it.Value == ZERO)
                                {
                                    it.Text = "None";
                                }

                                ddlFilterByCFParentID.Items.Add(it);
                            }

                            // Selecting the parent field after the rebuild works because the
                            // rebuilt list holds every value of ddlParentCFSelect.
                            ddlFilterByCFParentID.SelectedValue = ddlParentCFSelect.SelectedValue;
                        }

                        //add items to filter elements parent control collection
                        if (ddlFilterByCFELParentID.Items.FindByValue(ddlSelectPerentElement.SelectedValue) != null)
                        {
                            // The parent element already exists as a filter entry, so it is only
                            // selected.
                            ddlFilterByCFELParentID.SelectedValue = ddlSelectPerentElement.SelectedValue;
                        }
                        else
                        {
                            //there is no item of "None" in filter collection of items, add it manualy

                            ddlFilterByCFELParentID.Items.Clear();

                            // Same copy-and-rename rebuild as above, this time for the
                            // parent-element filter, with items taken from ddlSelectPerentElement.
                            foreach (ListItem it in ddlSelectPerentElement.Items.Cast<ListItem>().Select(item => new ListItem(item.Text, item.Value)))
                            {
                                if (it.Value == ZERO)
                                {
                                    it.Text = "None";
                                }
                                ddlFilterByCFELParentID.Items.Add(it);
                            }

                            ddlFilterByCFELParentID.SelectedValue = ddlSelectPerentElement.SelectedValue;

                            // The element filter is made visible only on this rebuild path. When
                            // the value was already present, its visibility is left as it was.
                            ddlFilterByCFELParentID.Visible = true;
                        }


                        // Rebinds with the filters just set, so the listing includes the element
                        // that was added.
                        BindChildParentElements();


                        lblSaveElementWithParentInfo.Text = "Šifrant '" + tbxElementWithParentText.Text + "' je bil uspešno dodan.";
                        lblSaveElementWithParentInfo.Style.Add("color", "DarkMagenta");
                        // Only the textbox is cleared. Both parent selections are kept, so more
                        // elements can go under the same parent.
                        tbxElementWithParentText.Text = ""; //new one can be now added
                    }
                    else
                    {
                        lblSaveElementWithParentInfo.Text = "Izgleda, da podana stvar ni uspela: '" + tbxElementWithParentText.Text + "'. Možen razlog: Šifrant s tem besedilom";
                        return;
                    }
                }
                else
                {
                    // Reached when either list is still on ZERO or empty, or when the parent
                    // element value does not parse.
                    lblSaveElementWithParentInfo.Text = "Najprej izberi nadelement, ki smo ga ustvarili";
                    return;
                }
            }
            else
            {
                lblSaveElementWithParentInfo.Text = "Fokus je na vnosnem polju - Manjkajoča identifikacije elementa (text prikaza) - polje ne sme biti prazno - ali pa je presega 300 znakov - vnesi ustrezno besedilo !!";
                return;
            }
        }

        #endregion

        #region events/delegates
        /// <summary>
        /// Loads a stored field into the form and switches the form to edit mode.
        /// </summary>
        private void LoadCustomField(int customFieldID)
        {
            currentField = CustomFieldsDB.GetCustomField(customFieldID);
            // For an unknown id, currentField becomes null and the form is left as it was.
            if (currentField == null)
                return;

            // Fills the common inputs for this field before the type-specific branches below set
            // the type lists.
            this.ResetFields(customFieldID);

            pnlCBLOtherOptions.Visible = false;

            //properties
            if (IsMultiLanguage)
            {
                rowLabelLocalization.Visible = true; rowValidationLocalization.Visible = true;
            }
            else
            {
                rowLabelLocalization.Visible = false; rowValidationLocalization.Visible = false;
            }

            // The branches test ControlTypeID against ascending CFControlType values, so each
            // branch relies on the earlier ones having taken the lower values. The order is: text
            // boxes, then checkbox or calendar picker, then list controls, then UploadAttachments,
            // then search panel parts.
            if (currentField.ControlTypeID < (int)CFControlType.DropDownCalendarpicker && currentField.CustomFieldID != 0)
            { //TextBoxes
                // The field type is selected and its handler run before the text box subtype is
                // set. This way the subtype handler runs on a form already set up for text boxes.
                this.ddlFieldType.SelectedValue = FIELD_TYPES[(int)CFFieldType.TextBox].ToString();
                this.ddlFieldType_SelectedIndexChanged(null, null);
                this.ddlTextBoxType.SelectedValue = currentField.ControlTypeID.ToString();
                this.ddlTextBoxType_SelectedIndexChanged(null, null);
                this.ddlFieldType.Enabled = false; this.ddlTextBoxType.Enabled = false;
            }
            else if (currentField.ControlTypeID < (int)CFControlType.DropDownList) //CheckBox or dropDown CalendarPicker
            {
                this.ddlFieldType.SelectedValue = FIELD_TYPES[(int)CFFieldType.CheckBox].ToString();
                this.ddlFieldType_SelectedIndexChanged(null, null);
                this.ddlFieldType.Enabled = false;
            }
            else if (currentField.ControlTypeID < (int)CFControlType.UploadAttachments) //multi control controls
            {
                // The other-option panel is shown only for CheckBoxList.
                pnlCBLOtherOptions.Visible = currentField.ControlTypeID == (int)CFControlType.CheckBoxList; //set showing of OtherOption controls

                this.ddlFieldType.SelectedValue = FIELD_TYPES[(int)CFFieldType.MultiControl].ToString();
                this.ddlFieldType_SelectedIndexChanged(null, null);
                this.ddlMultiControlType.SelectedValue = currentField.ControlTypeID.ToString();
                this.ddlMultiControlType_SelectedIndexChanged(null, null);

                this.ddlFieldType.Enabled = false; this.ddlMultiControlType.Enabled = false;
                // The radio list is set only for child fields. For other fields it keeps the value
                // ResetFields left, and the handler is then replayed in both cases.
                if (currentField.IsChilde)
                {
                    rblIsParentOrChilde.SelectedValue = "childField";
                }
                rblIsParentOrChilde_SelectedIndexChanged(null, null);
                // Called after the field type, subtype and parent/child choice are set, so it
                // works on a form already set up for a list control.
                ConfigureFieldPanels(true);
            }
            else if (currentField.ControlTypeID == (int)CFControlType.UploadAttachments)
            {
                this.ddlFieldType.SelectedValue = FIELD_TYPES[(int)CFFieldType.Special].ToString();
                this.ddlFieldType_SelectedIndexChanged(null, null);
                this.ddlFieldType.Enabled = false;
            }
            else if (currentField.ControlTypeID >= (int)CFControlType.SearchPanelPart)
            {
                // Search panel fields pick their exact part through ddlSearchFields, which is then
                // locked like the other type lists.
                this.ddlFieldType.SelectedValue = FIELD_TYPES[(int)CFFieldType.SearchPanel].ToString();  //SearchPanel
                this.ddlFieldType_SelectedIndexChanged(null, null);
                this.ddlSearchFields.SelectedValue = currentField.ControlTypeID.ToString();
                this.ddlSearchFields_SelectedIndexChanged(null, null);
                this.ddlFieldType.Enabled = false; this.ddlSearchFields.Enabled = false;
            }
            //search additional: 
            if (currentField.ControlTypeID == (int)CFControlType.CheckBoxList ||
                currentField.ControlTypeID == (int)CFControlType.RadioButtonList)
            {
                // The search logical operator and the multi-checkbox view rows only apply to
                // CheckBoxList and RadioButtonList fields.
                rowSearchLogicalOperator.Visible = true;
                trSearchMultiCheckBoxViewType.Visible = true;
            }
            else
            {
                rowSearchLogicalOperator.Visible = false;
                trSearchMultiCheckBoxViewType.Visible = false;
            }

            // Edit mode hides the field list and swaps Save/Close for Update/Cancel.
            // ResetFieldForm and gvListOfCustomFields_RowDeleted do the reverse.
            pnlFieldsList.Visible = false;
            btnSaveField.Visible = false; btnClose.Visible = false;
            btnUpdateField.Visible = true; btnCancel.Visible = true;
        }

        #region gridview

        /// <summary>
        /// Edit loads the field whose id is the CommandArgument. Delete removes the field's
        /// order-by items and its uploaded files; the field record itself is not removed in this
        /// handler.
        /// </summary>
        protected void gvListOfCustomFields_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            try
            {
                if (e.CommandName == "Edit")
                {
                    this.LoadCustomField(Convert.ToInt32(e.CommandArgument));
                }
                else if (e.CommandName == "Delete")
                {
                    // The key is taken from DataKeys of the row that contains the clicked control,
                    // found through its NamingContainer.
                    int customFieldId = Convert.ToInt32(gvListOfCustomFields.DataKeys[((GridViewRow)((Control)e.CommandSource).NamingContainer).RowIndex].Value);
                    CustomFieldsDB.DeleteOrderByItems(customFieldId);

                    //if any cffiles are assigned assigend remove those files (source)
                    List<CFFileUploadInfo> columns = CustomFieldsDB.GetCFFileUploadFileNamesByCustomFieldID(customFieldId);
                    if (columns.Count > 0)
                    {
                        string filesDir;
                        foreach (var c in columns)
                        {//chek if file exists and delete it
                            // Each article's files sit in a folder named "CFFIL_" plus the
                            // ArticleID, under the portal home directory.
                            filesDir = this.PortalSettings.HomeDirectory + "CFFIL_" + c.ArticleID + "/";
                            if (System.IO.File.Exists(Server.MapPath(filesDir + c.FileName)))
                            {
                                // Each file is deleted in its own try, so a failed deletion is
                                // logged and the remaining files are still processed.
                                try { System.IO.File.Delete(Server.MapPath(filesDir + c.FileName)); }
                                catch (Exception exc) { DataAccess.LogException(exc, "Error in deleting a file of the field", base.UserId, base.PortalSettings); }
                                ;
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // Any other failure is logged instead of rethrown, so the grid command finishes
                // normally.
                DataAccess.LogException(exc, "Error in removing the order-by items and files of the field", base.UserId, base.PortalSettings);
            }
        }


        /// <summary>
        /// A delete exception is shown as a message and marked handled, so the page renders instead
        /// of failing. With or without an exception, the form returns to add-new mode.
        /// </summary>
        protected void gvListOfCustomFields_RowDeleted(object sender, GridViewDeletedEventArgs e)
        {
            if (e.Exception != null)
            {
                lblCustomFieldsInfo.Text = "Vsebina ne obstaja več - tabela pri izpisu je najverjetneje zastarela. Najprej kliknite gumb Osveži podatke.";
                lblCustomFieldsInfo.CssClass = "LanraVexnewserrorInfo";
                e.ExceptionHandled = true;
            }
            this.ResetFields(0);
            btnSaveField.Visible = true;
            btnClose.Visible = true; btnUpdateField.Visible = false; btnCancel.Visible = false;
            ddlFieldType.Enabled = true; ddlTextBoxType.Enabled = true; ddlMultiControlType.Enabled = true;
            ddlFieldType.SelectedValue = ZERO;
            ddlFieldType_SelectedIndexChanged(sender, e);
        }

        protected void ddlgvListOfCustomFieldsPageSize_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The page size is converted with Convert.ToInt16 and applied, and the grid is then
            // rebound to use it.
            gvListOfCustomFields.PageSize = Convert.ToInt16(ddlgvListOfCustomFieldsPageSize.SelectedValue);
            gvListOfCustomFields.DataBind();
        }

        /// <summary>
        /// Hides delete and move link buttons on edge rows, depending on the page position and the
        /// row count.
        /// </summary>
        protected void gvMultiControlElements_PreRender(object sender, EventArgs e)
        {
            if (gvMultiControlElements.Rows.Count > 0)
            {
                //PAGING
                if (gvMultiControlElements.PageIndex == 0 && gvMultiControlElements.PageCount != 1)
                {//first
                    // On the first of several pages, the first row's delete button is hidden
                    // unless it is the only row shown. For example, 10 rows on page 1 of 3 hide
                    // the delete on row 0.
                    if (gvMultiControlElements.Rows.Count != 1)
                    {
                        LinkButton MC_lBtndeleteMultiElement1 = (LinkButton)gvMultiControlElements.Rows[0].FindControl("MC_lBtndeleteMultiElement");
                        if (MC_lBtndeleteMultiElement1 != null)
                        {
                            MC_lBtndeleteMultiElement1.Visible = false;
                            MC_lBtndeleteMultiElement1.Dispose();
                        }
                    }
                }
                else if (gvMultiControlElements.PageIndex == 0 && gvMultiControlElements.PageCount == 1)
                {//first and only
                    // A single page with a single row hides both buttons of that row.
                    if (gvMultiControlElements.Rows.Count == 1)
                    { //set delete invisible
                        LinkButton MC_lBtndeleteMultiElement1 = (LinkButton)gvMultiControlElements.Rows[0].FindControl("MC_lBtndeleteMultiElement");
                        if (MC_lBtndeleteMultiElement1 != null)
                        {
                            MC_lBtndeleteMultiElement1.Visible = false;
                            MC_lBtndeleteMultiElement1.Dispose();
                        }
                        LinkButton MC_lBtndeleteMove1 = (LinkButton)gvMultiControlElements.Rows[0].FindControl("MC_lBtndeleteMove");
                        if (MC_lBtndeleteMove1 != null)
                        {
                            MC_lBtndeleteMove1.Visible = false;
                            MC_lBtndeleteMove1.Dispose();
                        }
                    }
                    else
                    { //set allone move and allone delete invisible
                        // A single page with several rows hides the delete on the first row and
                        // the move on the last row.
                        LinkButton MC_lBtndeleteMultiElement1 = (LinkButton)gvMultiControlElements.Rows[0].FindControl("MC_lBtndeleteMultiElement");
                        if (MC_lBtndeleteMultiElement1 != null)
                        {
                            MC_lBtndeleteMultiElement1.Visible = false;
                            MC_lBtndeleteMultiElement1.Dispose();
                        }
                        LinkButton MC_lBtndeleteMove1 = (LinkButton)gvMultiControlElements.Rows[gvMultiControlElements.Rows.Count - 1].FindControl("MC_lBtndeleteMove");
                        if (MC_lBtndeleteMove1 != null)
                        {
                            MC_lBtndeleteMove1.Visible = false;
                            MC_lBtndeleteMove1.Dispose();
                        }
                    }
                }
                else if (gvMultiControlElements.PageIndex == gvMultiControlElements.PageCount - 1)
                {//last allone move invisible
                    // On the last of several pages, only the last row's move button is hidden.
                    // Middle pages, such as page 2 of 3, keep all their buttons.
                    LinkButton MC_lBtndeleteMove1 = (LinkButton)gvMultiControlElements.Rows[gvMultiControlElements.Rows.Count - 1].FindControl("MC_lBtndeleteMove");
                    if (MC_lBtndeleteMove1 != null)
                    {
                        MC_lBtndeleteMove1.Visible = false;
                        MC_lBtndeleteMove1.Dispose();
                    }
                }
            }
        }
        #endregion
        #endregion
    }
}
