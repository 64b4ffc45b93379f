/*
 * Wires up the row events of two GridViews: gvMultiControlElements, bound to CFMultiElementInfo
 * objects, and gvChildeParentElements, bound to DataRowView rows. The RowCommand handler switches
 * the grid into or out of a single-row localization edit mode. It hides and shows columns and
 * stores ElementEditRowIndex, ElementLastRowIndex and ElementLanguageCode before rebinding.
 * RowDataBound then reads that state to hide every row except the one being edited and to fill
 * that row's language dropdown and text box. The child grid repeats this scheme with the Child*
 * state values, and it also builds parent field and parent element dropdowns. An edit-row index of
 * -1 means no row is in edit mode, and the state has to be set before DataBind runs, because
 * binding is what applies it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web.UI.WebControls;

using EvriRen.Modules.LanraVexnews.Library;

using DotNetNuke.Services.Localization;
namespace EvriRen.Modules.LanraVexNews.CustomFields.Administration
{
    public partial class CustomFieldsManager : AdminModuleBase
    {

        #region "gvmasterdetail_Oper_Events"

        /// <summary>
        /// This event handles the updation of the data bound to the current row in the "gvMultiControlElements" GridView
        /// </summary>
        /// <param name="sender">Object that raised the event</param>
        /// <param name="e">GridView Row based event arguments</param>
        protected void gvMultiControlElements_RowDataBound(object sender, GridViewRowEventArgs e)
        {

            // Only data rows carry a DataItem; header, footer and pager rows pass through
            // untouched, so the cast below runs only on bound elements.
            if (e.Row.RowType == DataControlRowType.DataRow)
            { 
                // The grid is expected to be bound to CFMultiElementInfo objects; any other item
                // type makes this cast throw InvalidCastException.
                CFMultiElementInfo lParentElement = (CFMultiElementInfo)e.Row.DataItem;
                LinkButton lbAddChilde = (LinkButton)e.Row.FindControl("btnAddChilde");
                // The template may not contain the add-child button, so every FindControl result
                // is null-checked before use.
                if (lbAddChilde != null)
                {
                    // An element that already has children gets a disabled add-child link with no
                    // confirm script, and its tooltip explains why another child cannot be added.
                    if (lParentElement.HasChildes)
                    {
                        lbAddChilde.Enabled = false;
                        lbAddChilde.OnClientClick = "";
                        lbAddChilde.ToolTip = Localization.GetString("_lbErrorAddCFMultiSubElement.Text", this.LocalResourceFile);
                    }
                    else
                    {
                        lbAddChilde.Enabled = true;
                        // The confirm() result is returned to the click handler, so choosing
                        // Cancel in the browser dialog stops the postback and no add-child command
                        // reaches RowCommand.
                        lbAddChilde.OnClientClick = "return confirm('" + Localization.GetString("_lbAddCFMultiSubElement.Confirm", this.LocalResourceFile) + "');";
                        lbAddChilde.ToolTip = Localization.GetString("_lbAddCFMultiSubElement.Text", this.LocalResourceFile);
                    }
                    
                }


                // Localization editing applies only when a field is loaded (id not 0) and
                // IsMultiLanguage is true; otherwise the else branch below only hides the delete
                // button.
                if (GetCurrentFieldId() != 0 && IsMultiLanguage)
                {
                    // While any row is in edit mode, every row is hidden first, and only the row
                    // whose index matches is shown again. Example: ElementEditRowIndex = 2 hides
                    // rows 0, 1 and 3 and leaves row 2 visible.
                    if (ElementEditRowIndex != -1)
                    {
                        e.Row.Visible = false;
                    }

                    // ElementLastRowIndex is set when an edit is saved, so after the rebind the
                    // row that was just edited shows as the grid's selected row.
                    if (ElementLastRowIndex == e.Row.RowIndex)
                    {
                        gvMultiControlElements.SelectedIndex = ElementLastRowIndex;
                    }

                    if (ElementEditRowIndex == e.Row.RowIndex)
                    {
                        e.Row.Visible = true;

                        // The language list is rebound from LanguageItems on every binding of the
                        // edit row, using each item's Text and Value properties.
                        DropDownList ddlThiredCultureElement = (DropDownList)e.Row.FindControl("ddlThiredCultureElement");
                        if (ddlThiredCultureElement != null)
                        {
                            ddlThiredCultureElement.DataSource = LanguageItems;
                            ddlThiredCultureElement.DataTextField = "Text";
                            ddlThiredCultureElement.DataValueField = "Value";
                            ddlThiredCultureElement.DataBind();
                            ddlThiredCultureElement.Visible = true;
                        }

                        LinkButton btnSaveNewElement = (LinkButton)e.Row.FindControl("btnSaveNewElement");
                        if (btnSaveNewElement != null)
                        {
                            btnSaveNewElement.Visible = true;
                        }

                        // The text box shows the element's localized text for one culture, looked
                        // up by FieldElementID and a language code.
                        TextBox txtThiredCultureElementText = (TextBox)e.Row.FindControl("txtThiredCultureElementText");
                        if (txtThiredCultureElementText != null)
                        {
                            txtThiredCultureElementText.Visible = true;
                            // With no stored language code, the text loads for whatever the
                            // freshly bound dropdown has selected, which is its first item. With a
                            // stored code, the text loads for that code and the dropdown is moved
                            // to it.
                            if (string.IsNullOrEmpty(ElementLanguageCode))
                            {
                                if (ddlThiredCultureElement != null && ddlThiredCultureElement.SelectedValue != "")
                                {
                                    txtThiredCultureElementText.Text = CustomFieldsDB.GetMultiControlsElementLocalizedText(((CFMultiElementInfo)e.Row.DataItem).FieldElementID, ddlThiredCultureElement.SelectedValue);
                                }                              
                            }
                            else
                            {
                                txtThiredCultureElementText.Text = CustomFieldsDB.GetMultiControlsElementLocalizedText(((CFMultiElementInfo)e.Row.DataItem).FieldElementID, ElementLanguageCode);

                                // The FindByValue check keeps SelectedValue from throwing
                                // ArgumentOutOfRangeException when the stored code is not among
                                // the bound LanguageItems.
                                if (ddlThiredCultureElement.Items.FindByValue(ElementLanguageCode) != null)
                                {
                                    ddlThiredCultureElement.SelectedValue = ElementLanguageCode;
                                }
                                    
                            }
                        }

                        LinkButton btnCancelNewElement = (LinkButton)e.Row.FindControl("btnCancelNewElement");
                        if (btnCancelNewElement != null)
                        {
                            btnCancelNewElement.Visible = true;
                        }

                        LinkButton btnOrderElementDown = (LinkButton)e.Row.FindControl("btnOrderElementDown");
                        if (btnOrderElementDown != null)
                        {
                            btnOrderElementDown.Visible = true;
                        }

                        LinkButton btnOrderElementUp = (LinkButton)e.Row.FindControl("btnOrderElementUp");
                        if (btnOrderElementUp != null)
                        {
                            btnOrderElementUp.Visible = true;
                        }

                        // Deleting the whole element is not offered on the row being localized.
                        LinkButton btnDelMultiElement = (LinkButton)e.Row.FindControl("btnDelMultiElement");
                        if (btnDelMultiElement != null)
                        {
                            btnDelMultiElement.Visible = false;
                        }
                    }
                }
                else
                {
                    // Outside localization editing, the element delete button stays hidden on
                    // every data row.
                    LinkButton btnDelMultiElement = (LinkButton)e.Row.FindControl("btnDelMultiElement");
                    if (btnDelMultiElement != null)
                    {
                        btnDelMultiElement.Visible = false;
                    }                
                }
            }
           
        }


        /// <summary>
        /// This event handles the custom operation stuff of the data bound to the "gvMultiControlElements" GridView
        /// </summary>
        /// <param name="sender">Object that raised the event</param>
        /// <param name="e">GridView Command based event arguments</param>
        protected void gvMultiControlElements_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            // The CommandName values match the row buttons' command names, and unlisted names do
            // nothing. Column indexes 0, 1, 2, 4 and 6 follow the grid's column order, so
            // reordering columns in markup changes which columns these branches toggle.
            switch (e.CommandName)
            {
                // CommandArgument is parsed as the element id. The bool is true for the top button
                // and false for the bottom one, and the grid then reloads through
                // BindMultiControlElements for the current field.
                case "btnExchangeElementsTop":
                    CustomFieldsDB.ExchangeMultiElementsPositions(true, Convert.ToInt32(e.CommandArgument.ToString()), GetCurrentFieldId());
                    gvMultiControlElements.DataBind();
                    BindMultiControlElements(GetCurrentFieldId(), false);
                    break;
                case "btnExchangeElementsBottom":
                    CustomFieldsDB.ExchangeMultiElementsPositions(false, Convert.ToInt32(e.CommandArgument.ToString()), GetCurrentFieldId());
                    gvMultiControlElements.DataBind();
                    BindMultiControlElements(GetCurrentFieldId(), false);
                    break;

                // Enters edit mode: columns 0, 1, 2 and 6 are hidden and column 4 is shown. No
                // DataBind is requested here, so the stored row index takes effect the next time
                // the grid binds.
                case "btnAddChilde":
                    gvMultiControlElements.Columns[0].Visible =  false;
                    gvMultiControlElements.Columns[1].Visible =  false;
                    gvMultiControlElements.Columns[2].Visible =  false;
                    gvMultiControlElements.Columns[4].Visible = true;
                    gvMultiControlElements.Columns[6].Visible =  false;

                    // The NamingContainer of a button inside a template field is its GridViewRow,
                    // which gives the row index. The cast throws if the command came from
                    // something other than a LinkButton.
                    GridViewRow lrParentRow = (GridViewRow)((LinkButton)e.CommandSource).NamingContainer;
                    ElementEditRowIndex = lrParentRow.RowIndex;
                    break;

                // Keeps the edit layout and saves the localized text for the language chosen in
                // the row. The save happens only when a language is selected and the text is 1 to
                // 299 characters long. A 300-character text is skipped with no message.
                case "btnDelSubMultiElement":
                    gvMultiControlElements.Columns[4].Visible = true;
                    gvMultiControlElements.Columns[0].Visible = false;
                    gvMultiControlElements.Columns[1].Visible = false;
                    gvMultiControlElements.Columns[2].Visible = false;
                    gvMultiControlElements.Columns[6].Visible = false;

                    GridViewRow lrCurrentRow1 = (GridViewRow)((LinkButton)e.CommandSource).NamingContainer;
                    ElementEditRowIndex = lrCurrentRow1.RowIndex;
                    DropDownList lDDLThiredCultureElementChild = (DropDownList)lrCurrentRow1.FindControl("ddlThiredCultureElement");
                    if (lDDLThiredCultureElementChild != null && lDDLThiredCultureElementChild.SelectedValue != "")
                    {
                        TextBox txtThiredCultureElementTextC = (TextBox)lrCurrentRow1.FindControl("txtThiredCultureElementText");
                        if (txtThiredCultureElementTextC != null && txtThiredCultureElementTextC.Text.Length > 0 && txtThiredCultureElementTextC.Text.Length < 300)
                        {
                            // CommandArgument carries the element id the localized text is stored
                            // against, together with the selected culture code.
                            CustomFieldsDB.InsertUpdateMultiControlElementLoc(Convert.ToInt32(e.CommandArgument.ToString()),
                                                                              txtThiredCultureElementTextC.Text, lDDLThiredCultureElementChild.SelectedValue);
                        }
                    }
                    break;

                // Leaves edit mode by restoring the normal columns, hiding column 4, and rebinding
                // so every row becomes visible again.
                case "btnSaveNewElement":
                    gvMultiControlElements.Columns[4].Visible = false;
                    gvMultiControlElements.Columns[0].Visible = true;
                    gvMultiControlElements.Columns[1].Visible = true;
                    gvMultiControlElements.Columns[2].Visible = true;
                    gvMultiControlElements.Columns[6].Visible = true;

                     // The row index is read before ElementEditRowIndex is reset, so the saved row
                     // can be highlighted after the rebind.
                     GridViewRow lrCurrentRow2 = (GridViewRow)((LinkButton)e.CommandSource).NamingContainer;
   
    
                     ElementLastRowIndex = lrCurrentRow2.RowIndex;
                    ElementEditRowIndex = -1;
                    
                    gvMultiControlElements.DataBind();
                    break;

                // Stays in edit mode and records the culture currently chosen in the row. That way
                // RowDataBound reloads the text for that culture instead of defaulting to the
                // dropdown's first item.
                case "btnEditMultiElement":
                    gvMultiControlElements.Columns[4].Visible = true;
                    gvMultiControlElements.Columns[0].Visible = false;
                    gvMultiControlElements.Columns[1].Visible = false;
                    gvMultiControlElements.Columns[2].Visible = false;
                    gvMultiControlElements.Columns[6].Visible = false;

                    GridViewRow lrCurrentRow4 = (GridViewRow)((LinkButton)e.CommandSource).NamingContainer;
                    ElementEditRowIndex = lrCurrentRow4.RowIndex;

                    DropDownList lDDLThiredCultureElement3 = (DropDownList)lrCurrentRow4.FindControl("ddlThiredCultureElement");
                    if (lDDLThiredCultureElement3 != null && lDDLThiredCultureElement3.SelectedValue != "")
                    {
                           ElementLanguageCode = lDDLThiredCultureElement3.SelectedValue;
                    }

                    // The rebind triggers RowDataBound, which reads the ElementEditRowIndex and
                    // ElementLanguageCode just set.
                    gvMultiControlElements.DataBind();
                    break;

                // Removes the element's localized text for the selected culture only; nothing is
                // deleted when no culture is selected. The grid stays in edit mode on the same
                // row.
                case "btnDelMultiElement":
                    gvMultiControlElements.Columns[4].Visible = true;
                    gvMultiControlElements.Columns[0].Visible = false;
                    gvMultiControlElements.Columns[1].Visible = false;
                    gvMultiControlElements.Columns[2].Visible = false;
                    gvMultiControlElements.Columns[6].Visible = false;

                    GridViewRow lrCurrentRow3 = (GridViewRow)((LinkButton)e.CommandSource).NamingContainer;
                    ElementEditRowIndex = lrCurrentRow3.RowIndex;

                    DropDownList lDDLThiredCultureElement = (DropDownList)lrCurrentRow3.FindControl("ddlThiredCultureElement");                   
                    if (lDDLThiredCultureElement != null && lDDLThiredCultureElement.SelectedValue != "")
                    {
                        CustomFieldsDB.DeleteMultiControlElementLoc(Convert.ToInt32(e.CommandArgument.ToString()),
                                  lDDLThiredCultureElement.SelectedValue);
                    }

                    gvMultiControlElements.DataBind();
                    break;
            }
        }

        /// <summary>
        /// This event handles the custom operations for the data stored in the current row in the "gvMultiControlElements" GridView
        /// </summary>
        /// <param name="sender">Object that raised the event</param>
        /// <param name="e">GridView Updated based event arguments</param>
        protected void gvMultiControlElements_RowUpdated(object sender, GridViewUpdatedEventArgs e)
        {
            // An update failure is shown in the info label in red. Setting ExceptionHandled keeps
            // the GridView from rethrowing it.
            if (e.Exception != null) 
            {
                lblCustomFieldsInfo.Text = e.Exception.Message;
                lblCustomFieldsInfo.CssClass = "NormalRed";
                e.ExceptionHandled = true;
                
            }
                // The grid reloads after every update, whether it failed or succeeded.
                BindMultiControlElements(GetCurrentFieldId(), false);
        }

        /// <summary>
        /// This event handles the custom operations in the current row in the "gvMultiControlElements" GridView
        /// </summary>
        /// <param name="sender">Object that raised the event</param>
        /// <param name="e">GridView Updating based event arguments</param>
        protected void gvMultiControlElements_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            // Any failure while saving is logged through DataAccess.LogException with the user id
            // and portal settings and is not rethrown, so this handler shows nothing on screen.
            try
            {
                int FieldElementID = 0;
                int CustomFieldID = 0;

                // Both data keys must parse as integers; if either fails, nothing is saved.
                if (int.TryParse(e.Keys["FieldElementID"].ToString(), out FieldElementID) && int.TryParse(e.Keys["CustomFieldID"].ToString(), out CustomFieldID))
                {
                    // The edited row is found by e.RowIndex so its template text box can be read
                    // directly instead of through e.NewValues.
                    GridViewRow row = gvMultiControlElements.Rows[e.RowIndex];

                    TextBox txtThiredCultureElementText = (TextBox)row.FindControl("txtThiredCultureElementText");
                    if (txtThiredCultureElementText != null)
                    {
                        // Only the text from the text box is passed; the other arguments are fixed
                        // as null, false, false and 0.
                        CustomFieldsDB.IUMultiControlElementManualyWithoutODS(CustomFieldID, FieldElementID, null, false, txtThiredCultureElementText.Text, false, 0);
                    }

                }
            }
            catch (Exception exc)
            {
                DataAccess.LogException(exc, "Error in updating an element of the field", base.UserId, base.PortalSettings);
            }
        }


        #endregion

        #region "gv_ChildeParent_event_Links"

        /// <summary>
        /// This event hides the exchange buttons of the first and last elements in the "gvChildeParentElements" GridView
        /// </summary>
        /// <param name="sender">Object that raised the event</param>
        /// <param name="e">Event arguments</param>
        protected void gvChildeParentElements_PreRender(object sender, EventArgs e)
        {
            // Hides exchange buttons at the ends of the whole list across pages. On the first of
            // several pages, the top button on row 0 is hidden. On a single page, the top button
            // of the first row and the bottom button of the last row are hidden, both on the same
            // row when there is one row. On the last page, the bottom button of the last row is
            // hidden, and middle pages are left as they are. Example: with 3 pages and PageIndex
            // 2, only the last row's bottom button is hidden.
            if (gvChildeParentElements.Rows.Count > 0)
            {
                if(gvChildeParentElements.PageIndex == 0 && gvChildeParentElements.PageCount != 1)
                {
                    // When the first page holds a single row, this branch leaves its top button
                    // visible.
                    if (gvChildeParentElements.Rows.Count != 1)
                    {
                        LinkButton btnExchangeElementsTop = (LinkButton)gvChildeParentElements.Rows[0].FindControl("btnExchangeElementsTop");
                        if (btnExchangeElementsTop != null)
                        {
                            btnExchangeElementsTop.Visible = false;
                            btnExchangeElementsTop.Dispose();
                        }
                    }
                }

                else if (gvChildeParentElements.PageIndex == 0 && gvChildeParentElements.PageCount == 1)
                {
                    if (gvChildeParentElements.Rows.Count == 1)
                    {
                        LinkButton btnExchangeElementsTop = (LinkButton)gvChildeParentElements.Rows[0].FindControl("btnExchangeElementsTop");
                        if (btnExchangeElementsTop != null)
                        {
                            btnExchangeElementsTop.Visible = false;
                            btnExchangeElementsTop.Dispose();
                        }

                        LinkButton btnExchangeElementsBottom = (LinkButton)gvChildeParentElements.Rows[0].FindControl("btnExchangeElementsBottom");
                        if (btnExchangeElementsBottom != null)
                        {
                            btnExchangeElementsBottom.Visible = false;
                            btnExchangeElementsBottom.Dispose();
                        }
                    }
                    else
                    {

                        LinkButton btnExchangeElementsTop = (LinkButton)gvChildeParentElements.Rows[0].FindControl("btnExchangeElementsTop");
                        if (btnExchangeElementsTop != null)
                        {
                            btnExchangeElementsTop.Visible = false;
                            btnExchangeElementsTop.Dispose();
                        }

                        LinkButton btnExchangeElementsBottom = (LinkButton)gvChildeParentElements.Rows[gvChildeParentElements.Rows.Count - 1].FindControl("btnExchangeElementsBottom");
                        if (btnExchangeElementsBottom != null)
                        {
                            btnExchangeElementsBottom.Visible = false;
                            btnExchangeElementsBottom.Dispose();
                        }

                    }



                }

                else if (gvChildeParentElements.PageIndex == (gvChildeParentElements.PageCount - 1))
                {

                    LinkButton btnExchangeElementsBottom = (LinkButton)gvChildeParentElements.Rows[gvChildeParentElements.Rows.Count - 1].FindControl("btnExchangeElementsBottom");
                    if (btnExchangeElementsBottom != null)
                    {
                        btnExchangeElementsBottom.Visible = false;
                        btnExchangeElementsBottom.Dispose();
                    }

                }
                
            }
        }

        #endregion

        #region "gvChilde_Data_Events"
        #region ManualOps

        /// <summary>
        /// This event handles the editing of a row in the "gvChildeParentElements" GridView
        /// </summary>
        /// <param name="sender">Object that raised the event</param>
        /// <param name="e">GridView Edit based event arguments</param>
        protected void gvChildeParentElements_RowEditing(object sender, GridViewEditEventArgs e)
        {
        }

        /// <summary>
        /// This event handles the updation of the data bound to the current row in the "gvChildeParentElements" GridView
        /// </summary>
        /// <param name="sender">Object that raised the event</param>
        /// <param name="e">GridView Row based event arguments</param>
        protected void gvChildeParentElements_RowDataBound(object sender, GridViewRowEventArgs e)
        {

            // Rows of this grid are bound to DataRowView items, so fields are read by column name.
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Rows not in edit state get the add-child link, the parent dropdown and the save
                // button. Rows in edit state get the parent field and parent element dropdowns
                // instead.
                if ((e.Row.RowState & DataControlRowState.Edit) == 0)
                {
                    DataRow lrv = ((DataRowView)e.Row.DataItem).Row;
                    // The control id and the column name used below are looked up from
                    // Resources.StringTable by numeric key rather than written inline.
                    LinkButton lbAddChilde = (LinkButton)e.Row.FindControl(Resources.StringTable.GetString(10200));
                    if (lrv != null && lbAddChilde != null)
                    {
                        // When the row's boolean column is true, the link is disabled with no
                        // confirm script. Otherwise it asks for confirmation before posting back,
                        // as in the element grid.
                        if (Convert.ToBoolean(lrv[Resources.StringTable.GetString(10220)]))
                        {
                            lbAddChilde.Enabled = false;
                            lbAddChilde.OnClientClick = "";
                            lbAddChilde.ToolTip = Resources.StringTable.GetString(10244);
                        }
                        else
                        {
                            lbAddChilde.Enabled = true;
                            lbAddChilde.OnClientClick = "return confirm('" + Localization.GetString("_lbAddCFMultiSubElement.Confirm", this.LocalResourceFile) + "');";
                            lbAddChilde.ToolTip = Localization.GetString("_lbAddCFMultiSubElement.Text", this.LocalResourceFile);
                        }
                    }

                    // The cached ParentElementItems list is used when it has entries; otherwise
                    // the items are loaded for the parent field chosen in ddlParentCFSelect. That
                    // field id is 0 when the selected value does not parse.
                    DropDownList ddlParentSelect = (DropDownList)e.Row.FindControl("ddlParentSelect");
                    if (ddlParentSelect != null)
                    {
                        int lParentFieldId = 0;
                        int.TryParse(ddlParentCFSelect.SelectedValue, out lParentFieldId);

                        ddlParentSelect.DataSource = (ParentElementItems.Count > 0) ? ParentElementItems : GetLocalizedElementItems(lParentFieldId);
                        ddlParentSelect.DataTextField = "Text";
                        ddlParentSelect.DataValueField = "Value";
                        ddlParentSelect.DataBind();
                        // The row's current parent id is preselected from the hidden field, but
                        // only when that id is among the bound items.
                        HiddenField hdnCurrentParentID = (HiddenField)e.Row.FindControl("hdnCurrentParentID");
                        if (hdnCurrentParentID != null)
                        {
                            if (ddlParentSelect.Items.FindByValue(hdnCurrentParentID.Value) != null)
                            {
                                ddlParentSelect.SelectedValue = hdnCurrentParentID.Value;
                            }
                        }
                    }

                    LinkButton lbSave = (LinkButton)e.Row.FindControl("btnSaveNewElement");
                    if (lbSave != null)
                    {
                        lbSave.Visible = true;
                    }
                    
                }
                else
                {
                    // Edit rows list the other custom fields that share the current field's
                    // control type, by NAME and FieldID, as candidate parent fields.
                    DataRowView rowView = (DataRowView)e.Row.DataItem;
                    DropDownList ddlParentFieldSelect = (DropDownList)e.Row.FindControl("ddlCControls");

                    if (ddlParentFieldSelect != null)
                    {

                        ddlParentFieldSelect.Items.Clear();
                        DataSet dsParentFields = CustomFieldsDB.GetCustomFieldsByControlType(PortalId, currentField.ControlTypeID, GetCurrentFieldId());
                        // When no such fields exist, the parent element dropdown is left unfilled.
                        if (dsParentFields.Tables[0].Rows.Count > 0)
                        {
                            foreach (DataRow drInsideRow in dsParentFields.Tables[0].Rows)
                            {
                                ddlParentFieldSelect.Items.Add(new ListItem(drInsideRow["NAME"].ToString(), drInsideRow["FieldID"].ToString()));
                            }

                            DropDownList ddlParentElementSelect = (DropDownList)e.Row.FindControl("ddlParentControls");
                            if (ddlParentElementSelect != null)
                            {
                                

                                // A nonzero ChildEditParentFieldId means a parent field was
                                // already chosen, so that field is selected and its elements,
                                // queried with an empty language code, fill the element list.
                                if (ChildEditParentFieldId != 0)
                                {
                                    if (ddlParentFieldSelect.Items.FindByValue(ChildEditParentFieldId.ToString()) != null)
                                    {
                                        ddlParentFieldSelect.SelectedValue = ChildEditParentFieldId.ToString();
                                    }

                                    List<CFMultiElementInfo> parentElements = CustomFieldsDB.GetMultiControlsElementsLoc(ChildEditParentFieldId, "");

                                    ddlParentElementSelect.Items.Clear();
                                    if (parentElements.Count > 0)
                                    {
                                        foreach (CFMultiElementInfo li in parentElements)
                                        {
                                            ddlParentElementSelect.Items.Add(new ListItem(li.Text, li.FieldElementID.ToString()));
                                        }
                                    }
                                }
                                else
                                {
                                    // Otherwise the row's Parent column decides the parent. If it
                                    // parses, the parent's siblings fill the element list, the
                                    // field comes from the first sibling's CustomFieldID, and the
                                    // parent itself is selected. Example: Parent = 15 lists the
                                    // siblings of element 15 and selects 15.
                                    int lParentID = 0;
                                    if (int.TryParse(rowView["Parent"].ToString(), out lParentID))
                                    {
                                 
                                        ddlParentElementSelect.Items.Clear();

                                        List<CFMultiElementShort> liSibblings = CustomFieldsDB.GetCustomFieldsElementsSibblingsByParentElementID(lParentID);
                                        if (liSibblings.Count > 0)
                                        {

                                            if (ddlParentFieldSelect.Items.FindByValue(liSibblings[0].CustomFieldID.ToString()) != null)
                                            {
                                                ddlParentFieldSelect.SelectedValue = liSibblings[0].CustomFieldID.ToString();
                                            }

                                            foreach (CFMultiElementShort li in liSibblings)
                                            {
                                                ddlParentElementSelect.Items.Add(new ListItem(li.Text, li.FieldElementID.ToString()));
                                            }
                                        }

                                        if (ddlParentElementSelect.Items.FindByValue(lParentID.ToString()) != null)
                                        {
              ddlParentElementSelect.SelectedValue = lParentID.ToString();
                                        }

                
                                    }
                                    else
                                    {
                                        // When Parent does not parse, elements load for the field
                                        // selected in the rebuilt list, which is its first item;
                                        // the list cannot be empty here because of the row count
                                        // check above. An empty result leaves one disabled
                                        // not-found item with value ZERO.
                                        List<CFMultiElementInfo> parentElements = CustomFieldsDB.GetMultiControlsElementsLoc(Convert.ToInt32(ddlParentFieldSelect.SelectedValue), "");

                                        ddlParentElementSelect.Items.Clear();
                                        if (parentElements.Count > 0)
                                        {
                                            foreach (CFMultiElementInfo li in parentElements)
                                            {
                                                ddlParentElementSelect.Items.Add(new ListItem(li.Text, li.FieldElementID.ToString()));
                                            }
                                        }
                                        else
                                        {
                                            ddlParentElementSelect.Items.Add(new ListItem(Localization.GetString("_cblstSelectedItemsORD_ItemsNotFound.Text", this.LocalResourceFile), ZERO));
                                            ddlParentElementSelect.Enabled = false;
                                        }
                                    }
                                }

                            }

                        }

                        // The DataSet is disposed once its rows have been copied into the dropdown
                        // items.
                        dsParentFields.Dispose();
                    }
                    

                }

                // Repeats the element grid's localization editing using ChildEditRowIndex,
                // ChildLastRowIndex and ChildLanguageCode, with the language dropdown found as
                // "ddl" and the text box as "textbox1".
                if (GetCurrentFieldId() != 0 && IsMultiLanguage)
                {
                    // Any active child edit index hides every row first, and only the matching row
                    // is shown again below.
                    if (ChildEditRowIndex != -1)
                    {
                        e.Row.Visible = false;
                    }

                    if (ChildLastRowIndex == e.Row.RowIndex)
                    {
                        gvChildeParentElements.SelectedIndex = ChildLastRowIndex;
                    }

                    if (ChildEditRowIndex == e.Row.RowIndex)
                    {
                        e.Row.Visible = true;

                        DropDownList ddlThiredCultureElement = (DropDownList)e.Row.FindControl("ddl");
                        if (ddlThiredCultureElement != null)
                        {
                            ddlThiredCultureElement.DataSource = LanguageItems;
                            ddlThiredCultureElement.DataTextField = "Text";
                            ddlThiredCultureElement.DataValueField = "Value";
                            ddlThiredCultureElement.DataBind();
                            ddlThiredCultureElement.Visible = true;
                        }

                        LinkButton btnSaveNewElement = (LinkButton)e.Row.FindControl("btnSaveNewElement");
                        if (btnSaveNewElement != null)
                        {
                            btnSaveNewElement.Visible = true;
                        }

                        TextBox txtThiredCultureElementText = (TextBox)e.Row.FindControl("textbox1");
                        if (txtThiredCultureElementText != null)
                        {
                            txtThiredCultureElementText.Visible = true;
                            if (string.IsNullOrEmpty(ChildLanguageCode))
                            {
                                if (ddlThiredCultureElement != null && ddlThiredCultureElement.SelectedValue != "")
                                {
                                    // The element id comes from the FieldElementID column; a value
                                    // that does not parse leaves the text box unchanged.
                                    DataRowView lrvElement = (DataRowView)e.Row.DataItem;
                                    int lElementID = 0;
                                    if (int.TryParse(lrvElement["FieldElementID"].ToString(), out lElementID))
                                    {
                                        txtThiredCultureElementText.Text = CustomFieldsDB.GetMultiControlsElementLocalizedText(lElementID, ddlThiredCultureElement.SelectedValue);
                                    }
                                }
                            }
                            else
                            {
                                DataRowView lrvElement = (DataRowView)e.Row.DataItem;
                                int lElementID = 0;
                                if (int.TryParse(lrvElement["FieldElementID"].ToString(), out lElementID))
                                {
                                    txtThiredCultureElementText.Text = CustomFieldsDB.GetMultiControlsElementLocalizedText(lElementID, ChildLanguageCode);
                                }

                                // The stored culture is reselected only when it is among the bound
                                // LanguageItems, which keeps SelectedValue from throwing.
                                if (ddlThiredCultureElement.Items.FindByValue(ChildLanguageCode) != null)
                                {
                                    ddlThiredCultureElement.SelectedValue = ChildLanguageCode;
                                }

                            }
                        }

                        LinkButton btnCancelNewElement = (LinkButton)e.Row.FindControl("btnCancelNewElement");
                        if (btnCancelNewElement != null)
                        {
                            btnCancelNewElement.Visible = true;
                        }

                        LinkButton btnOrderElementDown = (LinkButton)e.Row.FindControl("btnOrderElementDown");
                        if (btnOrderElementDown != null)
                        {
                            btnOrderElementDown.Visible = true;
                        }

                        LinkButton btnOrderElementUp = (LinkButton)e.Row.FindControl("btnOrderElementUp");
                        if (btnOrderElementUp != null)
                        {
                            btnOrderElementUp.Visible = true;
                        }

                        LinkButton btnDelMultiElement = (LinkButton)e.Row.FindControl("btnDelMultiElement");
                        if (btnDelMultiElement != null)
                        {
                            btnDelMultiElement.Visible = false;
                        }
                    }
                }
                else
                {
                    // Outside localization editing, the delete control, whose id is looked up from
                    // Resources.StringTable, is hidden on every data row.
                    LinkButton lbDelete = (LinkButton)e.Row.FindControl(Resources.StringTable.GetString(10584));
                    if (lbDelete != null)
                    {
                        lbDelete.Visible = false;
                    }
                }
            }

        }





        #endregion


        #endregion
    }
}
