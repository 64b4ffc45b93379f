/*
 * Drives part of the custom-field administration page, reacting to postbacks by showing or hiding
 * panels, loading and saving per-language texts, and adding sort definitions through static
 * CustomFieldsDB calls. ConfigureFieldPanels and the parent-filter handlers decide which
 * parent/child and multi-element panels appear, using the stored currentField and the current
 * radio and dropdown selections. The label and validation localization handlers form two matching
 * groups: an open handler binds the language list and loads the first language, and the save,
 * delete, reselect and close handlers then act on the selected language. Most handlers read the
 * shared currentField or GetCurrentFieldId() and skip database work when no saved field exists.
 * Displayed texts, CSS classes, column names and compared values all come from
 * Resources.StringTable keys.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Collections.Generic;
using EvriRen.Modules.LanraVexNews.CustomFields;
using EvriRen.Modules.LanraVexNews;
using DotNetNuke.Services.Localization;
using System.Web.UI.WebControls.Expressions;

namespace EvriRen.Modules.LanraVexNews.CustomFields.Administration
{
    public partial class CustomFieldsManager : EvriRen.Modules.LanraVexnews.Library.AdminModuleBase
    {
        /// <summary>
        /// Sets the visibility of the parent/child, multi-element, standard-source and common-item
        /// panels. With fromLoadedField true it follows the stored currentField.IsChilde. Otherwise
        /// it follows the rblIsParentOrChilde selection, split further by whether a field id exists
        /// and whether the saved field is a child. If the radio list holds neither compared
        /// string-table value (7738 or 36), only the info label is cleared.
        /// </summary>
        private void ConfigureFieldPanels(bool fromLoadedField)
        {
            // Cleared first so a message from an earlier postback does not linger when the branch
            // taken sets no new text.
            lblMultiElementsMainInfo.Text = "";


            if (fromLoadedField)
            {
                // For a stored child, the radio list is forced to the string-table value 7738. The
                // postback branches below test for that same value, so a later call with
                // fromLoadedField false keeps the child layout.
                if (currentField.IsChilde)
                {
                    pnlSelectParentID.Visible = true;
                    rblIsParentOrChilde.SelectedValue = Resources.StringTable.GetString(7738);


                    pnlNormalMultiElementsAdministration.Visible = false;


                    pnlStandardTypeSourceSelect.Visible = false;


                    pnlPortalCommonItems.Visible = false;


                    pnlIsChilde.Visible = true;
                    ddlParentCFSelect.Visible = true;
                    ddlParentCFSelect.Enabled = true;
                    pnlChildeAdministration.Visible = true;
                    pnlPortalCommonItems.Visible = false;
                    // Both lists are refilled on every call with this field's ControlTypeID, so a
                    // loaded child shows current parent options and elements.
                    BindParentCustomFields(currentField.ControlTypeID);
                    BindChildParentElements();
                }
                else
                {
                    // For a stored non-child, the radio list is set to value 36, the value the
                    // postback branches treat as the non-child layout. The source list is also set
                    // to 36, which in rblStandardTypeSourceSelect_SelectedIndexChanged means
                    // hiding the common-items panel.
                    rblIsParentOrChilde.SelectedValue = Resources.StringTable.GetString(36);


                    pnlNormalMultiElementsAdministration.Visible = true;


                    pnlStandardTypeSourceSelect.Visible = false;
                    rblStandardTypeSourceSelect.SelectedValue = Resources.StringTable.GetString(36);


                    pnlIsChilde.Visible = false;


                    pnlPortalCommonItems.Visible = false;
                }
            }
            else
            {
                // A zero id means the field has not been saved yet. In that case no element check
                // against the database is made.
                if (GetCurrentFieldId() != 0)
                {
                    // A saved child whose radio selection may have been changed by the user on
                    // this postback.
                    if (currentField.IsChilde)
                    {
                        if (rblIsParentOrChilde.SelectedValue == Resources.StringTable.GetString(7738))
                        {
                            pnlNormalMultiElementsAdministration.Visible = false;

                            pnlStandardTypeSourceSelect.Visible = false;

                            pnlPortalCommonItems.Visible = false;

                            pnlIsChilde.Visible = true;
                            ddlParentCFSelect.Enabled = true;
                            pnlChildeAdministration.Visible = true;
                            pnlPortalCommonItems.Visible = false;

                            BindParentCustomFields(currentField.ControlTypeID);
                            BindChildParentElements();
                        }
                        else if (rblIsParentOrChilde.SelectedValue == Resources.StringTable.GetString(36))
                        {
                            if (CustomFieldsDB.CheckIfMultiCFHasElements(GetCurrentFieldId()))
                            {
                                lblMultiElementsMainInfo.Text = Localization.GetString(Resources.StringTable.GetString(10770), LocalResourceFile);
                                lblMultiElementsMainInfo.CssClass = Resources.StringTable.GetString(5858);
                            }
                            else
                            { 
                            lblMultiElementsMainInfo.Text = Resources.StringTable.GetString(972);
                            }
                            

                            pnlNormalMultiElementsAdministration.Visible = false;
                            pnlIsChilde.Visible = false;
                        }
                    }
                    else
                    {
                        // A saved non-child switched to value 7738 gets the parent dropdown
                        // enabled. It shows the parent selector and child administration panels,
                        // hides the normal multi-element panel, and then binds the child's parent
                        // elements.
                        if (rblIsParentOrChilde.SelectedValue == Resources.StringTable.GetString(7738))
                        {
                            ddlParentCFSelect.Enabled = true;

                            if (CustomFieldsDB.CheckIfMultiCFHasElements(GetCurrentFieldId()))
                            {
                                pnlIsChilde.Visible = true;
                                pnlSelectParentID.Visible = true;
                                BindParentCustomFields(currentField.ControlTypeID);
                                pnlChildeAdministration.Visible = true;
                                pnlNormalMultiElementsAdministration.Visible = false;
                            }
                            else
                            {



                                pnlIsChilde.Visible = true;
                                pnlSelectParentID.Visible = true;
                                BindParentCustomFields(currentField.ControlTypeID);
                                pnlChildeAdministration.Visible = true;
                                pnlNormalMultiElementsAdministration.Visible = false;
                            }

                            BindChildParentElements();
                        }
                        else if (rblIsParentOrChilde.SelectedValue == Resources.StringTable.GetString(36))
                        {
                            ddlParentCFSelect.Enabled = false;



                            pnlNormalMultiElementsAdministration.Visible = true;


                            pnlStandardTypeSourceSelect.Visible = false;
                            rblStandardTypeSourceSelect.SelectedValue = Resources.StringTable.GetString(36);


                            pnlIsChilde.Visible = false;


                            pnlPortalCommonItems.Visible = false;
                        }
                    }
                }
                else
                {
                    // For an unsaved field, value 7738 shows only the parent selector, while
                    // pnlIsChilde and the child administration panel stay hidden. Value 36 hides
                    // all four panels.
                    if (rblIsParentOrChilde.SelectedValue == Resources.StringTable.GetString(7738))
                    {
                        ddlParentCFSelect.Enabled = true;
                        pnlIsChilde.Visible = false;
                        pnlSelectParentID.Visible = true;
                        // currentField must be set even when no field id exists, because its
                        // ControlTypeID is passed here.
                        BindParentCustomFields(currentField.ControlTypeID);
                        pnlChildeAdministration.Visible = false;
                        pnlNormalMultiElementsAdministration.Visible = false;
                    }
                    else if (rblIsParentOrChilde.SelectedValue == Resources.StringTable.GetString(36))
                    {
                        pnlIsChilde.Visible = false;
                        pnlSelectParentID.Visible = false;
                        pnlChildeAdministration.Visible = false;
                        pnlNormalMultiElementsAdministration.Visible = false;
                    }
                }
            }
        }

        /// <summary>
        /// For value 36 it hides pnlIsChilde and the common-items panel. For value 1094 it shows
        /// common items and rebinds the parent fields. Any other value leaves the panels as they
        /// were.
        /// </summary>
        protected void rblStandardTypeSourceSelect_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (rblStandardTypeSourceSelect.SelectedValue == Resources.StringTable.GetString(36))
            {
                pnlIsChilde.Visible = false;
                pnlPortalCommonItems.Visible = false;
            }
            else if (rblStandardTypeSourceSelect.SelectedValue == Resources.StringTable.GetString(1094))
            {
                pnlIsChilde.Visible = false;
                pnlPortalCommonItems.Visible = true;
                BindParentCustomFields( currentField.ControlTypeID);
            }

            // Only for an unsaved field (CustomFieldID 0) is a pre-save hint shown: local-resource
            // key 6072 for value 36 or 6192 for value 1094, both with class 6154.
            if (currentField.CustomFieldID == 0)
            {
                if (rblStandardTypeSourceSelect.SelectedValue == Resources.StringTable.GetString(36))
                {

                    lblInfoMultiPreSave.Text = Localization.GetString(Resources.StringTable.GetString(6072), LocalResourceFile);
                    lblInfoMultiPreSave.CssClass = Resources.StringTable.GetString(6154);
                }
                else if (rblStandardTypeSourceSelect.SelectedValue == Resources.StringTable.GetString(1094))
                {
                    lblInfoMultiPreSave.Text = Localization.GetString(Resources.StringTable.GetString(6192), LocalResourceFile);
                    lblInfoMultiPreSave.CssClass = Resources.StringTable.GetString(6154);
                }
            }
        }

        /// <summary>
        /// Opens the label localization panel only for a saved field on a multi-language setup. The
        /// language list is rebound from LanguageItems each time, with text and value field names
        /// taken from entries 92 and 5446. The first language's stored label and help are then
        /// loaded, and the UpdatePanel is refreshed so a partial postback renders the change.
        /// </summary>
        protected void lbLabelLocalization_Click(object sender, EventArgs e)
        {
            if (GetCurrentFieldId() != 0 && IsMultiLanguage)
            {
                pnlLabelLocalization.Visible = true;
                ddlLabelSelectLanguage.Items.Clear();
                ddlLabelSelectLanguage.DataSource = LanguageItems;
                ddlLabelSelectLanguage.DataTextField = Resources.StringTable.GetString(92);
                ddlLabelSelectLanguage.DataValueField = Resources.StringTable.GetString(5446);
                ddlLabelSelectLanguage.DataBind();
                // The open link is hidden while the panel is open; lbCloseLabelLocalization_Click
                // reverses both settings.
                lbLabelLocalization.Visible = false;
                if (GetCurrentFieldId() != 0)
                {
                    // After binding, SelectedValue is the first item's value, or empty when
                    // LanguageItems has no entries. If it is empty, the text boxes keep whatever
                    // they held.
                    if (ddlLabelSelectLanguage.SelectedValue != "")
                    {
                        CustomFieldsDB.CFLabelLocalization labelLoc=   CustomFieldsDB.GetFieldLabelLocalization(GetCurrentFieldId(), ddlLabelSelectLanguage.SelectedValue);
                        tbxLabelOfTheFeildLoc.Text = labelLoc.LabelValue;
                        tbxLabelHelpLoc.Text = labelLoc.LabelHelp;
                    }
                }
                upLabelLocalization.Update();
            }
        }
        /// <summary>
        /// Writes the localized label and help for the selected language, then shows status entry
        /// 10840 with class 7476. It does nothing when no field is saved or no language is
        /// selected.
        /// </summary>
        protected void lbSaveLabelLocalization_Click(object sender, EventArgs e)
        {
            if (GetCurrentFieldId() != 0)
            {
                if (ddlLabelSelectLanguage.SelectedValue != "")
                {
                    CustomFieldsDB.InsertUpdateFieldLabelLocalization(GetCurrentFieldId(), ddlLabelSelectLanguage.SelectedValue, tbxLabelOfTheFeildLoc.Text, tbxLabelHelpLoc.Text);

                    lblLabelLocalizationInfo.Text = Resources.StringTable.GetString(10840);
                    lblLabelLocalizationInfo.CssClass = Resources.StringTable.GetString(7476);
                }
            }
        }
        /// <summary>
        /// Hides the panel, shows the open link again, and calls Update on uplbLabelLocalization so
        /// the change is sent on a partial postback.
        /// </summary>
        protected void lbCloseLabelLocalization_Click(object sender, EventArgs e)
        {
            pnlLabelLocalization.Visible = false;
            lbLabelLocalization.Visible = true;
            uplbLabelLocalization.Update();
        }
        /// <summary>
        /// Reloads both boxes for the newly chosen language, with the same guards as the save
        /// handler. Unsaved edits for the previous language are overwritten.
        /// </summary>
        protected void ddlLabelSelectLanguage_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (GetCurrentFieldId() != 0)
            {
                if (ddlLabelSelectLanguage.SelectedValue != "")
                {
                    CustomFieldsDB.CFLabelLocalization labelLoc = CustomFieldsDB.GetFieldLabelLocalization(GetCurrentFieldId(), ddlLabelSelectLanguage.SelectedValue);
                    tbxLabelOfTheFeildLoc.Text = labelLoc.LabelValue;
                    tbxLabelHelpLoc.Text = labelLoc.LabelHelp;
                }
            }
        }
        /// <summary>
        /// Writes null label and help for the selected language, clears both boxes, and shows
        /// status entry 10856.
        /// </summary>
        protected void lbDeleteLabelLocalization_Click(object sender, EventArgs e)
        {
            if (GetCurrentFieldId() != 0)
            {
                if (ddlLabelSelectLanguage.SelectedValue != "")
                {
                    CustomFieldsDB.InsertUpdateFieldLabelLocalization(GetCurrentFieldId(), ddlLabelSelectLanguage.SelectedValue, null, null);
                    tbxLabelOfTheFeildLoc.Text = "";
                    tbxLabelHelpLoc.Text = "";
                    lblLabelLocalizationInfo.Text = Resources.StringTable.GetString(10856);
                    lblLabelLocalizationInfo.CssClass = Resources.StringTable.GetString(7476);
                }
            }
        }
        /// <summary>
        /// Copies the field's main label and help into the localized boxes without saving anything;
        /// the user must still press save. It runs even without a saved field or a selected
        /// language.
        /// </summary>
        protected void lbCopyLabelLocalization_Click(object sender, EventArgs e)
        {
            tbxLabelOfTheFeildLoc.Text = tbxLabelOfTheFeild.Text;
            tbxLabelHelpLoc.Text = tbxLabelHelp.Text;
            lblLabelLocalizationInfo.Text = Resources.StringTable.GetString(10876);
            lblLabelLocalizationInfo.CssClass = Resources.StringTable.GetString(7476);
        }



        /// <summary>
        /// Follows the same open pattern as the label localization, but for the single
        /// required-field error message returned by GetFieldValidationLocalization.
        /// </summary>
        protected void lbValidationLocalization_Click(object sender, EventArgs e)
        {
            if (GetCurrentFieldId() != 0 && IsMultiLanguage)
            {
                pnlValidationLocalization.Visible = true;
                ddlValidationSelectLanguage.Items.Clear();
                ddlValidationSelectLanguage.DataSource = LanguageItems;
                ddlValidationSelectLanguage.DataTextField = Resources.StringTable.GetString(92);
                ddlValidationSelectLanguage.DataValueField = Resources.StringTable.GetString(5446);
                ddlValidationSelectLanguage.DataBind();
                lbValidationLocalization.Visible = false;
                if (GetCurrentFieldId() != 0)
                {
                    if (ddlValidationSelectLanguage.SelectedValue != "")
                    {
                        tbxRequiredErrorMsgLoc.Text = CustomFieldsDB.GetFieldValidationLocalization(GetCurrentFieldId(), ddlValidationSelectLanguage.SelectedValue);
                    }
                }
                upValidationLocalization.Update();
            }
        }
        /// <summary>
        /// Stores the localized error message for the selected language. It requires a saved field
        /// and a non-empty language value.
        /// </summary>
        protected void lbSaveValidationLocalization_Click(object sender, EventArgs e)
        {
            if (GetCurrentFieldId() != 0)
            {
                if (ddlValidationSelectLanguage.SelectedValue != "")
                {
                    CustomFieldsDB.InsertUpdateValidationLocalization(GetCurrentFieldId(), ddlValidationSelectLanguage.SelectedValue, tbxRequiredErrorMsgLoc.Text);

                    lblValidationLocalizationInfo.Text = Resources.StringTable.GetString(10840);
                    lblValidationLocalizationInfo.CssClass = Resources.StringTable.GetString(7476);
                }
            }
        }
        /// <summary>
        /// Hides the validation panel and brings back its open link through
        /// uplbValidationLocalization.
        /// </summary>
        protected void lbCloseValidationLocalization_Click(object sender, EventArgs e)
        {
            pnlValidationLocalization.Visible = false;
            lbValidationLocalization.Visible = true;
            uplbValidationLocalization.Update();
        }
        /// <summary>
        /// Refreshes the localized message box when the language changes, overwriting any unsaved
        /// text.
        /// </summary>
        protected void ddlValidationSelectLanguage_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (GetCurrentFieldId() != 0)
            {
                if (ddlValidationSelectLanguage.SelectedValue != "")
                {
                    tbxRequiredErrorMsgLoc.Text = CustomFieldsDB.GetFieldValidationLocalization(GetCurrentFieldId(), ddlValidationSelectLanguage.SelectedValue);
                }
            }
        }
        /// <summary>
        /// Writes null as the message for the selected language, then clears the box and shows
        /// status 10856.
        /// </summary>
        protected void lbDeleteValidationLocalization_Click(object sender, EventArgs e)
        {
            if (GetCurrentFieldId() != 0)
            {
                if (ddlValidationSelectLanguage.SelectedValue != "")
                {
                    CustomFieldsDB.InsertUpdateValidationLocalization(GetCurrentFieldId(), ddlValidationSelectLanguage.SelectedValue, null);
                    tbxRequiredErrorMsgLoc.Text = "";
                    lblValidationLocalizationInfo.Text = Resources.StringTable.GetString(10856);
                    lblValidationLocalizationInfo.CssClass = Resources.StringTable.GetString(7476);
                }
            }
        }
        /// <summary>
        /// Copies the field's main error message into the localized box; nothing is saved until the
        /// save handler runs.
        /// </summary>
        protected void lbCopyValidationLocalization_Click(object sender, EventArgs e)
        {
            tbxRequiredErrorMsgLoc.Text = tbxRequiredErrorMsg.Text;
            lblValidationLocalizationInfo.Text = Resources.StringTable.GetString(10876);
            lblValidationLocalizationInfo.CssClass = Resources.StringTable.GetString(7476);
        }

        /// <summary>
        /// When the box is checked and the field type is value 1094, the extensions panel is shown
        /// only for text box types 9114, 1100, 10894 or 10900. When checked with any other field
        /// type, the panel keeps its previous visibility. Unchecking always hides it.
        /// </summary>
        protected void cbIsSearchable_CheckedChanged(object sender, EventArgs e)
        {
            if (cbIsSearchable.Checked == true)
            {
                if(ddlFieldType.SelectedValue == Resources.StringTable.GetString(1094))
                {
                    if (ddlFieldType.SelectedValue != null && ddlTextBoxType.SelectedValue != null)
                    {
                        if (ddlFieldType.SelectedValue == Resources.StringTable.GetString(1094))
                        {
                            if (ddlTextBoxType.SelectedValue == Resources.StringTable.GetString(9114) || ddlTextBoxType.SelectedValue == Resources.StringTable.GetString(1100) || ddlTextBoxType.SelectedValue == Resources.StringTable.GetString(10894) || ddlTextBoxType.SelectedValue == Resources.StringTable.GetString(10900))
                            {
                                pnlIsSearchableExtensions.Visible = true;
                            }
                            else
                            {
                                pnlIsSearchableExtensions.Visible = false;
                            }
                        }
                        else
                        {
                            pnlIsSearchableExtensions.Visible = false;
                        }
                    }
                    else
                    {
                        pnlIsSearchableExtensions.Visible = false;
                    }
                }
            }
            else
            {
                pnlIsSearchableExtensions.Visible = false;
            }
        }

        /// <summary>
        /// Enables the parent dropdown before calling SaveCustomField with both flags true.
        /// </summary>
        protected void lbResetParentCF_Click(object sender, EventArgs e)
        {
           ddlParentCFSelect.Enabled = true;
            SaveCustomField(true, true);
        }
        /// <summary>
        /// For data rows only, finds the link button by id entry 10906. If column 10962 of the
        /// bound row converts to true, the button is disabled, its client script is removed and it
        /// gets tooltip 9466. Otherwise it is enabled with client script 9648 and tooltip 9130.
        /// </summary>
        protected void gvListOfCustomFields_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // The cast requires the grid to be bound to DataRowView items, such as a DataTable
                // or DataView; other data sources make it throw.
                System.Data.DataRow _Row = ((System.Data.DataRowView)e.Row.DataItem).Row;
                System.Web.UI.WebControls.LinkButton lbtn = (System.Web.UI.WebControls.LinkButton)e.Row.FindControl(Resources.StringTable.GetString(10906));
                if (_Row != null && lbtn != null)
                {
                    // Convert.ToBoolean throws on DBNull, so the column must hold a value for
                    // every row.
                    if (System.Convert.ToBoolean(_Row[Resources.StringTable.GetString(10962)]) == true)
                    {
                        lbtn.Enabled = false;
                        lbtn.OnClientClick = "";
                        lbtn.ToolTip = Resources.StringTable.GetString(9466);
                    }
                    else
                    {
                        lbtn.Enabled = true;
                        lbtn.OnClientClick = Resources.StringTable.GetString(9648);
                        lbtn.ToolTip = Resources.StringTable.GetString(9130);
                    }
                }
            }
        }

        /// <summary>
        /// Refills the parent filter with a default item (text 8508, value 36), followed by one
        /// item per returned row using column 164 as text and column 176 as value. It then selects
        /// the default and empties and hides the element filter, so both filters start reset
        /// together.
        /// </summary>
        private void LoadParentCustomFields(int customFieldId)
        {

            ddlFilterByCFParentID.Items.Clear();
            DataSet ds = CustomFieldsDB.GetParentCustomFieldsByChildeCFID(customFieldId);
            ddlFilterByCFParentID.Items.Add(new System.Web.UI.WebControls.ListItem(Resources.StringTable.GetString(8508), Resources.StringTable.GetString(36)));
            foreach (System.Data.DataRow _DR in ds.Tables[0].Rows)
            {
                ddlFilterByCFParentID.Items.Add(new System.Web.UI.WebControls.ListItem(_DR[Resources.StringTable.GetString(164)].ToString(), _DR[Resources.StringTable.GetString(176)].ToString()));
            }
            ddlFilterByCFParentID.SelectedValue = Resources.StringTable.GetString(36);


            ddlFilterByCFELParentID.Items.Clear();
            ddlFilterByCFELParentID.Visible = false;
            ds.Dispose();
        }

        protected void ddlFilterByCFParentID_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The default parent value leaves the element filter with only its default item, and
            // that filter is hidden.
            if (ddlFilterByCFParentID.SelectedValue == Resources.StringTable.GetString(36))
            {
                ddlFilterByCFELParentID.Items.Clear();

                ddlFilterByCFELParentID.Items.Add(new System.Web.UI.WebControls.ListItem(Resources.StringTable.GetString(8508), Resources.StringTable.GetString(36)));
                ddlFilterByCFELParentID.SelectedValue = Resources.StringTable.GetString(36);
                ddlFilterByCFELParentID.Visible = false;
            }
            else
            {

                int cfID = 0;
                ddlFilterByCFELParentID.Items.Clear();
                ddlFilterByCFELParentID.Items.Add(new System.Web.UI.WebControls.ListItem(Resources.StringTable.GetString(8508), Resources.StringTable.GetString(36)));
                // A non-integer parent value leaves the element filter with only its default item,
                // and its visibility unchanged.
                if (int.TryParse(ddlFilterByCFParentID.SelectedValue, out cfID))
                {

                    List<CFMultiElementInfo> elements = CustomFieldsDB.GetMultiControlsElementsLoc(cfID, "");
                    // The element filter is shown only when the chosen parent has elements. Each
                    // element uses its Text as the label and its FieldElementID as the value.
                    if (elements.Count > 0)
                    {
                        foreach (CFMultiElementInfo _d in elements)
                        {
                            ddlFilterByCFELParentID.Items.Add(new System.Web.UI.WebControls.ListItem(_d.Text, _d.FieldElementID.ToString()));

                        }
                        ddlFilterByCFELParentID.Visible = true;
                    }

                }
            }
            // The child elements are rebound after every parent change, including a reset to the
            // default.
            BindChildParentElements();
        }

        protected void ddlFilterByCFELParentID_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Rebinds using the newly selected element filter.
            BindChildParentElements();
        }
        /// <summary>
        /// sender is cast to DropDownList, so this handler may only be wired to dropdowns. An empty
        /// selection is ignored. A non-numeric value makes Convert.ToInt32 throw; otherwise the id
        /// is kept in ChildEditParentFieldId before the rebind.
        /// </summary>
        protected void ddlParentCustomFieldEdit_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            System.Web.UI.WebControls.DropDownList parentList
                  = (System.Web.UI.WebControls.DropDownList)sender;
            if (!string.IsNullOrEmpty(parentList.SelectedValue))
            {
                ChildEditParentFieldId = System.Convert.ToInt32(parentList.SelectedValue);
                BindChildParentElements();
            }
            

        }

        /// <summary>
        /// Returns an empty string when the element name is empty, and a DBNull element also
        /// becomes "" through ToString. Otherwise it joins the parent field name, the separator
        /// from entry 10982, and the element name. For example, "Colors" and "Red" give "Colors",
        /// the separator, then "Red".
        /// </summary>
        protected string GetParentName(object ParentElementName,object ParentCFName)
        {
            if(string.IsNullOrEmpty(ParentElementName.ToString()))
            {
                return "";
            }
            return ParentCFName.ToString()+ Resources.StringTable.GetString(10982) + ParentElementName;
        }

        /// <summary>
        /// Inserts the default item (text 10992, value 1046) at index 0 after each bind, unless
        /// that value is already present, so repeated DataBound events do not duplicate it.
        /// </summary>
        protected void ddlDropDownListDefault_DataBound(object sender, EventArgs e)
        {
            if(ddlDropDownListDefault.Items.FindByValue(Resources.StringTable.GetString(1046))==null)
            ddlDropDownListDefault.Items.Insert(0,
             new ListItem(Resources.StringTable.GetString(10992), Resources.StringTable.GetString(1046)));
        }

        /// <summary>
        /// Adds a sort definition for the saved field after a fixed chain of checks. Each failing
        /// check sets class 5858 and its own message and returns without saving: no selection,
        /// unsaved field, empty name, rejected name, unknown sort target, duplicate item, and
        /// failed insert.
        /// </summary>
        protected void btnAddSortField_Click(object sender, EventArgs e)
        {
            // The grid is rebound before validation so it reflects stored items even when a check
            // returns early.
            gvOrderByItems.DataBind();

            if (ddlSortFieldBy.SelectedIndex == -1)
            {
                lblInfoAddOrderBy.CssClass = Resources.StringTable.GetString(5858);
                lblInfoAddOrderBy.Text = Resources.StringTable.GetString(11004);
                return;
            }
            if (currentField.CustomFieldID < 1)
            {
                lblInfoAddOrderBy.CssClass = Resources.StringTable.GetString(5858);
                lblInfoAddOrderBy.Text = Resources.StringTable.GetString(11046);
                return;
            }

            // The name is trimmed first, so a name of only spaces counts as empty and is rejected
            // with 11076.
            string nameString = tbxOrderByName.Text.Trim();
            if (nameString.Length == 0)
            {
                lblInfoAddOrderBy.CssClass = Resources.StringTable.GetString(5858);
                lblInfoAddOrderBy.Text = Resources.StringTable.GetString(11076);
                return;
            }
            OrderByItem or = new OrderByItem();
            or.CustomFieldID = currentField.CustomFieldID;
            or.Name = nameString;

            // A true result from the name check is treated as a rejection (message 11124).
            if (CustomFieldsDB.CheckOrderByItemNameAveilibility(or.CustomFieldID, or.Name))
            {
                lblInfoAddOrderBy.CssClass = Resources.StringTable.GetString(5858);
                lblInfoAddOrderBy.Text = Resources.StringTable.GetString(11124);
                return;
            }
            int tmpValue;
            // A numeric value such as "12" becomes CfIdOrderable 12. Any other value must be a
            // SystemOrderBy member name, parsed case-sensitively, and is stored as SysIdOrderable.
            // A failed parse is reported with 11184.
            if (int.TryParse(ddlSortFieldBy.SelectedValue, out tmpValue))
            {
                or.CfIdOrderable = tmpValue;
            }
            else
            {
                try
                {
                    or.SysIdOrderable = (int)Enum.Parse(typeof(SystemOrderBy), ddlSortFieldBy.SelectedValue);
                }
                catch
                {
                    lblInfoAddOrderBy.CssClass = Resources.StringTable.GetString(5858);
                    lblInfoAddOrderBy.Text = Resources.StringTable.GetString(11184);
                    return;
                }
            }
            // Only an exact match with entry 11278 keeps that order; every other dropdown value is
            // stored as 11290.
            if (ddlSortFieldAscDesc.SelectedValue == Resources.StringTable.GetString(11278))
            {
                or.SortOrder = Resources.StringTable.GetString(11278);
            }
            else
            {
                or.SortOrder = Resources.StringTable.GetString(11290);
            }
            if (CustomFieldsDB.CheckOrderByItemAlreadyAdded(or))
            {
                lblInfoAddOrderBy.CssClass = Resources.StringTable.GetString(5858);
                lblInfoAddOrderBy.Text = Resources.StringTable.GetString(11300);
                return;
            }
            // An insert result of 0 is treated as failure.
            if(CustomFieldsDB.InsertOrderByItem(or)==0)
            {
                lblInfoAddOrderBy.CssClass = Resources.StringTable.GetString(5858);
                lblInfoAddOrderBy.Text = Resources.StringTable.GetString(11354);
                return;
            }
            // For a selected item with text "Title", the list gets "Title[" + order + "]" with
            // value "<selected value>|" + order. The item is then removed from the dropdown so the
            // same target cannot be offered again.
            listSortFields.Items.Add(new ListItem(ddlSortFieldBy.SelectedItem.Text + "[" + or.SortOrder + "]", ddlSortFieldBy.SelectedValue + "|" + or.SortOrder));
            ddlSortFieldBy.Items.Remove(ddlSortFieldBy.SelectedItem);
            gvOrderByItems.DataBind();
        }
    }
}
