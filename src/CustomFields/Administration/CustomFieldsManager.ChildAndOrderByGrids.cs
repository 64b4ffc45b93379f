/*
 * Handles postback commands for two grids on the custom-field admin page: the child/parent
 * elements of a multi-control field and the field's order-by items. Up and Down commands swap an
 * item's position through CustomFieldsDB and rebind, and PreRender hides the Up or Down buttons at
 * either end of the order-by list. The edit, save, cancel and localization commands switch the
 * grid into a localization layout (columns 0–3 and 6 hidden, column 5 shown) and store the edited
 * row index, and the language code for Edit, in page members. Cancel restores the layout, and
 * RowDataBound reads the order-by members while rebinding to show only the edited row with its
 * language list and localized text. Two helpers format a sort label for display and react to the
 * parent/child radio list.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using EvriRen.Modules.LanraVexnews.Library;


namespace EvriRen.Modules.LanraVexNews.CustomFields.Administration
{
    public partial class CustomFieldsManager :AdminModuleBase
    {
        #region CustomElements


        /// <summary>
        /// The command argument is parsed as an integer element id by every branch that uses it.
        /// UpdateItem, btnSave, EditLocalizationItem and DeleteLocalizationItem all put the grid in
        /// the same localization layout and record the row in ChildEditRowIndex. CancelItem is the
        /// only branch that restores the normal columns.
        /// </summary>
        protected void gvChildeParentElements_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            switch (e.CommandName)
            {
                case "UpItem":
                    {
                        // parentId stays 0 when the dropdown value is not a number, and 0 is then
                        // sent as null rather than as a parent id.
                        int parentId=0;
                        if (ddlSelectPerentElement.SelectedValue!=null)
                        {
                            int.TryParse(ddlSelectPerentElement.SelectedValue, out parentId);
                        }

                        // The boolean is true for UpItem and false for DownItem. The rebind is
                        // needed so the swapped order appears on this postback.
                        CustomFieldsDB.ExchangeMultiElementsPositions(true, Convert.ToInt32(e.CommandArgument.ToString()), GetCurrentFieldId(),parentId!=0 ? (System.Nullable<int>)parentId:null);
                        gvChildeParentElements.DataBind();
                        break;
                    }
                case "DownItem":
                    {
                        int parentId = 0;
                        if (ddlSelectPerentElement.SelectedValue != null)
                        {
                            int.TryParse(ddlSelectPerentElement.SelectedValue, out parentId);
                        }

                        CustomFieldsDB.ExchangeMultiElementsPositions(false, Convert.ToInt32(e.CommandArgument.ToString()), GetCurrentFieldId(),parentId!=0 ? (System.Nullable<int>)parentId:null);
                        gvChildeParentElements.DataBind();
                        break;
                    }
                // Only changes the layout and remembers the row; nothing is read from the database
                // and the grid is not rebound here.
                case "UpdateItem":
                    {
                        gvChildeParentElements.Columns[0].Visible = false;
                        gvChildeParentElements.Columns[1].Visible = false;
                        gvChildeParentElements.Columns[2].Visible = false;
                        gvChildeParentElements.Columns[3].Visible = false;
                        gvChildeParentElements.Columns[5].Visible = true;
                        gvChildeParentElements.Columns[6].Visible = false;
                        GridViewRow Row = (GridViewRow)((LinkButton)e.CommandSource).NamingContainer;
                        ChildEditRowIndex = Row.RowIndex;
                        break;
                    }
                // Saves the localized text for the language chosen in the row's "ddl" list. The
                // grid is not rebound, so the row stays in the localization layout after saving.
                case "btnSave":
                    {
                        gvChildeParentElements.Columns[0].Visible = false;
                        gvChildeParentElements.Columns[1].Visible = false;
                        gvChildeParentElements.Columns[2].Visible = false;
                        gvChildeParentElements.Columns[3].Visible = false;
                        gvChildeParentElements.Columns[5].Visible = true;
                        gvChildeParentElements.Columns[6].Visible = false;
                        GridViewRow Row = (GridViewRow)((LinkButton)e.CommandSource).NamingContainer;
                        ChildEditRowIndex = Row.RowIndex;
                        DropDownList ddl = (DropDownList)Row.FindControl("ddl");
                        if (ddl != null && ddl.SelectedValue != "")
                        {
                            TextBox txt = (TextBox)Row.FindControl("textbox1");
                            // Text is saved only when it is 1 to 299 characters long. A blank
                            // entry or one of 300 or more characters is skipped without any
                            // message, and the text is not trimmed.
                            if (txt != null && txt.Text.Length > 0 && txt.Text.Length < 300)
                                CustomFieldsDB.InsertUpdateMultiControlElementLoc(Convert.ToInt32(e.CommandArgument.ToString()), txt.Text, ddl.SelectedValue);
                        }
                        break;
                    }
                // Remembers the cancelled row in ChildLastRowIndex and sets ChildEditRowIndex to
                // -1, the value that means no row is being edited, before rebinding.
                case "CancelItem":
                    {
                        gvChildeParentElements.Columns[0].Visible = true;
                        gvChildeParentElements.Columns[1].Visible = true;
                        gvChildeParentElements.Columns[2].Visible = true;
                        gvChildeParentElements.Columns[3].Visible = true;
                        gvChildeParentElements.Columns[5].Visible = false;
                        gvChildeParentElements.Columns[6].Visible = true;
                        GridViewRow curRow = (GridViewRow)((LinkButton)e.CommandSource).NamingContainer;
                        ChildLastRowIndex = curRow.RowIndex;
                        ChildEditRowIndex = -1;
                        gvChildeParentElements.DataBind();
                        break;
                    }
                // Stores the chosen language in ChildLanguageCode before rebinding, so the rebind
                // can load that language's text. With no selection the previously stored code is
                // kept.
                case "EditLocalizationItem":
                    {
                        gvChildeParentElements.Columns[0].Visible = false;
                        gvChildeParentElements.Columns[1].Visible = false;
                        gvChildeParentElements.Columns[2].Visible = false;
                        gvChildeParentElements.Columns[3].Visible = false;
                        gvChildeParentElements.Columns[5].Visible = true;
                        gvChildeParentElements.Columns[6].Visible = false;
                        GridViewRow Row = (GridViewRow)((LinkButton)e.CommandSource).NamingContainer;
                        ChildEditRowIndex = Row.RowIndex;
                        DropDownList ddl = (DropDownList)Row.FindControl("ddl");
                        if (ddl != null && ddl.SelectedValue != "")
                        {
                            ChildLanguageCode = ddl.SelectedValue;
                        }
                        gvChildeParentElements.DataBind();
                        break;
                    }
                // Removes the element's localized name for the selected language, then rebinds so
                // the row reflects the removal. Nothing is deleted when no language is selected.
                case "DeleteLocalizationItem":
                    {
                        gvChildeParentElements.Columns[0].Visible = false;
                        gvChildeParentElements.Columns[1].Visible = false;
                        gvChildeParentElements.Columns[2].Visible = false;
                        gvChildeParentElements.Columns[3].Visible = false;
                        gvChildeParentElements.Columns[5].Visible = true;
                        gvChildeParentElements.Columns[6].Visible = false;
                        GridViewRow Row = (GridViewRow)((LinkButton)e.CommandSource).NamingContainer;
                        ChildEditRowIndex = Row.RowIndex;
                        DropDownList ddl = (DropDownList)Row.FindControl("ddl");
                        if (ddl != null && ddl.SelectedValue != "")
                        {
                            CustomFieldsDB.DeleteMultiControlElementLoc(Convert.ToInt32(e.CommandArgument.ToString()), ddl.SelectedValue);
                        }
                        gvChildeParentElements.DataBind();
                        break;
                    }
            }
        }



        /// <summary>
        /// Saves an element edited through the grid's update mode. Both the "Id" and "ParentId"
        /// keys must parse as integers, and all three edit controls must be found in the row, or
        /// nothing is written.
        /// </summary>
        protected void gvChildeParentElements_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            int elementId;
            int parentId;

            if (int.TryParse(e.Keys["Id"].ToString(),out elementId) && int.TryParse(e.Keys["ParentId"].ToString(), out parentId)
                )
            {
                GridViewRow Row = gvChildeParentElements.Rows[e.RowIndex];
                DropDownList ddListCControls = (DropDownList)Row.FindControl("ddlCControls");
                DropDownList ddParentControls = (DropDownList)Row.FindControl("ddlParentControls");
                TextBox txtLocName = (TextBox)Row.FindControl("txtLocName");

                if (ddListCControls != null && ddParentControls != null && txtLocName != null)
                {
                    // An empty selection, or one equal to the ZERO constant, becomes a null
                    // parent; any other value is converted to an integer id.
                    int? ddlParId =  (!string.IsNullOrEmpty(ddParentControls.SelectedValue) && ddParentControls.SelectedValue != ZERO ? (System.Nullable<int>)System.Convert.ToInt32(ddParentControls.SelectedValue) : null);
                    // True only when the parent/child radio list has "childField" selected.
                    bool IsMultiControlsParent = rblIsParentOrChilde.SelectedValue == "childField";

                    CustomFieldsDB.IUMultiControlElementManualyWithoutODS(GetCurrentFieldId(), elementId, ddlParId, IsMultiControlsParent, txtLocName.Text, false, 0);
                    
                }
            }
        }



        #endregion CustomElements
        #region OrderbyItems

        /// <summary>
        /// Hides the move buttons that would move an item past either end of the whole list, not
        /// just of the current page. On the first of several pages, Up is hidden on the first row
        /// if the page has more than one row. On a single page, both buttons are hidden for a lone
        /// row; otherwise Up is hidden on the first row and Down on the last. On the last of
        /// several pages, Down is hidden on the last row. Middle pages keep all buttons; for
        /// example, with 3 pages, page index 1 is left untouched.
        /// </summary>
        protected void gvOrderByItems_PreRender(object sender, EventArgs e)
        {
            if (gvOrderByItems.Rows.Count > 0)
            {

                if (this.gvOrderByItems.PageIndex == 0 && this.gvOrderByItems.PageCount != 1)
                {
                    if (gvOrderByItems.Rows.Count != 1)
                    {
                        LinkButton lbUp = (LinkButton)(gvOrderByItems.Rows[0]).FindControl("UpItem");
                        if (lbUp != null)
                        {
                            lbUp.Visible = false;
                            lbUp.Dispose();
                        }
                    }

                }
                else if (this.gvOrderByItems.PageIndex == 0 && this.gvOrderByItems.PageCount == 1)
                {
                    if (gvOrderByItems.Rows.Count == 1)
                    {
                        LinkButton lbUp = (LinkButton)(gvOrderByItems.Rows[0]).FindControl("UpItem");
                        if (lbUp != null)
                        {
                            lbUp.Visible = false;
                            lbUp.Dispose();
                        }
                        LinkButton lbDown = (LinkButton)(gvOrderByItems.Rows[0]).FindControl("DownItem");
                        if (lbDown != null)
                        {
                            lbDown.Visible = false;
                            lbDown.Dispose();
                        }
                    }
                    else
                    {
                        LinkButton lbUp = (LinkButton)(gvOrderByItems.Rows[0]).FindControl("UpItem");
                        if (lbUp != null)
                        {
                            lbUp.Visible = false;
                            lbUp.Dispose();
                        }
                        LinkButton lbDown = (LinkButton)(gvOrderByItems.Rows[gvOrderByItems.Rows.Count - 1]).FindControl("DownItem");
                        if (lbDown != null)
                        {
                            lbDown.Visible = false;
                            lbDown.Dispose();
                        }
                    }
                }
                else if (this.gvOrderByItems.PageIndex == this.gvOrderByItems.PageCount - 1)
                {
                    LinkButton lbDown = (LinkButton)(gvOrderByItems.Rows[gvOrderByItems.Rows.Count - 1]).FindControl("DownItem");
                    if (lbDown != null)
                    {
                        lbDown.Visible = false;
                        lbDown.Dispose();
                    }

                }

            }
        }


        /// <summary>
        /// Does nothing; the row being edited in this grid is tracked through OrderByEditRowIndex,
        /// which RowCommand sets.
        /// </summary>
        protected void gvOrderByItems_RowEditing(object sender, GridViewEditEventArgs e)
        {
        }


        /// <summary>
        /// Runs for each row during a rebind and turns the state stored by RowCommand into what is
        /// shown. The localization display applies only when a field is loaded and the module is
        /// multi-language. Otherwise the else branch hides btnUpdate.
        /// </summary>
        protected void gvOrderByItems_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Check if the row holding the data item is in edit mode  
                if ((e.Row.RowState != DataControlRowState.Edit & e.Row.RowState != (DataControlRowState.Alternate | DataControlRowState.Edit)))
                {

                    LinkButton lbEditItem = (LinkButton)e.Row.FindControl("btnEdit");
                    if (lbEditItem != null)
                        lbEditItem.Visible = true;
                }

                if (GetCurrentFieldId() != 0 & IsMultiLanguage)
                {

                    // While any row is being edited, every row is hidden first and only the edited
                    // row is made visible again below. For example, with OrderByEditRowIndex 2,
                    // rows 0, 1 and 3 onward are hidden.
                    if (OrderByEditRowIndex!=-1)
                    {
                        e.Row.Visible = false;
                    }
                    // Restores the selection to the row that was last cancelled, since rebinding
                    // would otherwise lose it.
                    if (OrderByLastSelectedRowIndex == e.Row.RowIndex)
                    {
                        gvOrderByItems.SelectedIndex = OrderByLastSelectedRowIndex;
                    }

                    if (OrderByEditRowIndex == e.Row.RowIndex)
                    {
                        e.Row.Visible = true;
                        DropDownList ddlLanguages = (DropDownList)e.Row.FindControl("ddl");
                        if (ddlLanguages != null)
                        {
                            // The language list is filled on every bind of the edited row, so its
                            // selection comes either from its default after DataBind or from
                            // OrderByLanguageCode below.
                            ddlLanguages.DataSource = LanguageItems;
                            ddlLanguages.DataTextField = "Text";
                            ddlLanguages.DataValueField = "Value";
                            ddlLanguages.DataBind();
                            ddlLanguages.Visible = true;
                        }
                         LinkButton lbEditItem=(LinkButton)e.Row.FindControl("btnEdit");
                         if (lbEditItem!=null)
                            lbEditItem.Visible=true;

                        TextBox txtLocalizedName = (TextBox)e.Row.FindControl("textbox1");

                        if (txtLocalizedName!=null)
                        {
                            txtLocalizedName.Visible = true;

                            // With no stored language code, the text is loaded for the list's
                            // selected value after binding. With a stored code, that language's
                            // text is loaded, and the list is set to it only if the list contains
                            // that code.
                            if (string.IsNullOrEmpty(OrderByLanguageCode))
                            {
                                if (ddlLanguages!=null && ddlLanguages.SelectedValue != "")
                                {
                                    OrderByItem obi = (OrderByItem)e.Row.DataItem;
                                    txtLocalizedName.Text=CustomFieldsDB.OrderByItemLocalizedName(obi.Id, ddlLanguages.SelectedValue);

                                }

                            }
                            else
                            {
                                OrderByItem obi=(OrderByItem)e.Row.DataItem;
                                txtLocalizedName.Text = CustomFieldsDB.OrderByItemLocalizedName(obi.Id,OrderByLanguageCode);
                                if (ddlLanguages.Items.FindByValue(OrderByLanguageCode)!=null)
                                    ddlLanguages.SelectedValue = OrderByLanguageCode;
                            }
                        }

                        // Shows the save, cancel and edit-language buttons on the edited row and
                        // keeps the delete-language button hidden.
                        LinkButton lbSave = (LinkButton)e.Row.FindControl("btnSave");
                        if (lbSave != null)
                            lbSave.Visible = true;
                        LinkButton lbCancel = (LinkButton)e.Row.FindControl("CancelItem");
                        if (lbCancel != null)
                            lbCancel.Visible = true;
                        LinkButton lbEdit = (LinkButton)e.Row.FindControl("EditLocalizationItem");
                        if (lbEdit != null)
                            lbEdit.Visible = true;
                        LinkButton lbDelete = (LinkButton)e.Row.FindControl("DeleteLocalizationItem");
                        if (lbDelete != null)
                            lbDelete.Visible = false;
                    }
                }                  
                else
                {
                    LinkButton lbUpdate = (LinkButton)e.Row.FindControl("btnUpdate");
                    if (lbUpdate != null)
                        lbUpdate.Visible = false;
                }
            }
        }


        /// <summary>
        /// Same command set as the child grid, with OrderByEditRowIndex,
        /// OrderByLastSelectedRowIndex and OrderByLanguageCode as the stored state. Up and Down run
        /// only when a field is loaded, with GetCurrentFieldId above 0, and pass 1 for up and 0 for
        /// down.
        /// </summary>
        protected void gvOrderByItems_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            switch (e.CommandName)
            {
                case "UpItem":
                    {
                        if (GetCurrentFieldId() > 0)
                        {
                            CustomFieldsDB.ExchangeOrderByItemsPositions(1, Convert.ToInt32(e.CommandArgument.ToString()), GetCurrentFieldId());
                            gvOrderByItems.DataBind();
                        }
                        break;
                    }
                case "DownItem":
                    {
                        if (GetCurrentFieldId() > 0)
                        {
                            CustomFieldsDB.ExchangeOrderByItemsPositions(0, Convert.ToInt32(e.CommandArgument.ToString()), GetCurrentFieldId());
                            gvOrderByItems.DataBind();
                        }
                        break;
                    }
                case "UpdateItem":
                    {
                        gvOrderByItems.Columns[0].Visible = false;
                        gvOrderByItems.Columns[1].Visible = false;
                        gvOrderByItems.Columns[2].Visible = false;
                        gvOrderByItems.Columns[3].Visible = false;
                        gvOrderByItems.Columns[5].Visible = true;
                        gvOrderByItems.Columns[6].Visible = false;
                        GridViewRow Row = (GridViewRow)((LinkButton)e.CommandSource).NamingContainer;
                        OrderByEditRowIndex = Row.RowIndex;
                        break;
                    }
                // Unlike the child grid, the text is trimmed and any non-blank length is accepted.
                // As there, no rebind follows, so the row stays in edit.
                case "btnSave":
                    {
                        gvOrderByItems.Columns[0].Visible = false;
                        gvOrderByItems.Columns[1].Visible = false;
                        gvOrderByItems.Columns[2].Visible = false;
                        gvOrderByItems.Columns[3].Visible = false;
                        gvOrderByItems.Columns[5].Visible = true;
                        gvOrderByItems.Columns[6].Visible = false;
                        GridViewRow Row = (GridViewRow)((LinkButton)e.CommandSource).NamingContainer;
                        OrderByEditRowIndex = Row.RowIndex;
                        DropDownList ddl = (DropDownList)Row.FindControl("ddl");
                        if (ddl != null && ddl.SelectedValue != "")
                        {
                            TextBox txt = (TextBox)Row.FindControl("textbox1");
                            if (txt != null && !string.IsNullOrEmpty(txt.Text.Trim()))
                               CustomFieldsDB.InsertUpdateOrderByItemLoc(Convert.ToInt32(e.CommandArgument.ToString()), txt.Text.Trim(), ddl.SelectedValue);
                        }
                        break;
                    }
                // Restores the normal columns, remembers the row for reselection and clears the
                // edit index to -1, so the rebind shows all rows again.
                case "CancelItem":
                    {
                        gvOrderByItems.Columns[0].Visible = true;
                        gvOrderByItems.Columns[1].Visible = true;
                        gvOrderByItems.Columns[2].Visible = true;
                        gvOrderByItems.Columns[3].Visible = true;
                        gvOrderByItems.Columns[5].Visible = false;
                        gvOrderByItems.Columns[6].Visible = true;
                        GridViewRow curRow = (GridViewRow)((LinkButton)e.CommandSource).NamingContainer;
                        OrderByLastSelectedRowIndex = curRow.RowIndex;
                        OrderByEditRowIndex = -1;
                        gvOrderByItems.DataBind();
                        break;
                    }
                // Stores the selected language in OrderByLanguageCode, which RowDataBound uses
                // during the rebind to load that language's text into the edited row.
                case "EditLocalizationItem":
                    {
                        gvOrderByItems.Columns[0].Visible = false;
                        gvOrderByItems.Columns[1].Visible = false;
                        gvOrderByItems.Columns[2].Visible = false;
                        gvOrderByItems.Columns[3].Visible = false;
                        gvOrderByItems.Columns[5].Visible = true;
                        gvOrderByItems.Columns[6].Visible = false;
                        GridViewRow Row = (GridViewRow)((LinkButton)e.CommandSource).NamingContainer;
                        OrderByEditRowIndex = Row.RowIndex;
                        DropDownList ddl = (DropDownList)Row.FindControl("ddl");
                        if (ddl != null && ddl.SelectedValue != "")
                        {
                            OrderByLanguageCode = ddl.SelectedValue;
                        }
                        gvOrderByItems.DataBind();
                        break;
                    }
                // Deletes the item's localized name only when a language is selected, then rebinds
                // so the change is shown.
                case "DeleteLocalizationItem":
                    {
                        gvOrderByItems.Columns[0].Visible = false;
                        gvOrderByItems.Columns[1].Visible = false;
                        gvOrderByItems.Columns[2].Visible = false;
                        gvOrderByItems.Columns[3].Visible = false;
                        gvOrderByItems.Columns[5].Visible = true;
                        gvOrderByItems.Columns[6].Visible = false;
                        GridViewRow Row = (GridViewRow)((LinkButton)e.CommandSource).NamingContainer;
                        OrderByEditRowIndex = Row.RowIndex;
                        DropDownList ddl = (DropDownList)Row.FindControl("ddl");
                        if (ddl != null && !string.IsNullOrEmpty(ddl.SelectedValue))
                        {
                            CustomFieldsDB.DeleteOrderByItemLoc(Convert.ToInt32(e.CommandArgument.ToString()),ddl.SelectedValue);
                        }
                        gvOrderByItems.DataBind();
                        break;
                    }
            }
        }


        /// <summary>
        /// Renames an order-by item from the grid's update mode. "Id" is read as the localization
        /// record id and "OrderByItemId" as the item id; both must parse as integers.
        /// </summary>
        protected void gvOrderByItems_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            int orderByItemLocId;
            int orderbyItemId;


            if (int.TryParse(e.Keys["Id"].ToString(), out orderByItemLocId) && int.TryParse(e.Keys["OrderByItemId"].ToString(), out orderbyItemId)
                )
            {
                GridViewRow Row = gvOrderByItems.Rows[e.RowIndex];
                TextBox txtTextbox1 = (TextBox)Row.FindControl("txtLocName");

                if (txtTextbox1!=null)
                {
                    // A name that is blank after trimming is rejected: the info label shows string
                    // resource 11076 in red and the update is cancelled, so no rename is made.
                    if (txtTextbox1.Text.Trim().Length == 0)
                    {
                        lblInfoAddOrderBy.CssClass = "NormalRedDNN";
                        lblInfoAddOrderBy.Text = Resources.StringTable.GetString(11076);
                        e.Cancel = true;
                    }
                    else
                    {
                        CustomFieldsDB.UpdateOrderByItem(orderbyItemId, orderByItemLocId, txtTextbox1.Text.Trim());
                    }
                }
            }
        }
        #endregion OrderbyItems



        /// <summary>
        /// Builds the sort label shown for an order-by row. When CfIdOrderable is not null,
        /// OrderByDefinition is returned unchanged. Otherwise SysIdOrderable is parsed as a
        /// SystemOrderBy value, its text is looked up under "resorderby_&lt;name&gt;.Text" in the
        /// local resources, and SortOrder is appended after a space. For example, if a member named
        /// Title has no resource text and SortOrder is "DESC", the result is "Title DESC".
        /// </summary>
        protected string GetSortByDefinitionValue(object CfIdOrderable,object SysIdOrderable, object SortOrder,object OrderByDefinition)
        {
            #region ReturnOrderByDefinitionDirectly
            if (CfIdOrderable != null)
            {

                return OrderByDefinition.ToString();

            }
            #endregion ReturnOrderByDefinitionDirectly

            SystemOrderBy sod;
            if (StringHelpers.TryParseEnum<SystemOrderBy>(SysIdOrderable.ToString(), out sod))
            {
                string resultstring = DotNetNuke.Services.Localization.Localization.GetString("resorderby_" + sod.ToString() + ".Text", LocalResourceFile);
                if (string.IsNullOrEmpty(resultstring))
                    return sod.ToString() + " " + SortOrder;//result string was empty, return the enum name
                else
                    return resultstring + " " + SortOrder;//result string was not empty, return it

            }
            else
                return "cant found entity for sorting";


        }

        /// <summary>
        /// Runs when the parent/child choice changes. The panels are reconfigured first. The list
        /// of parent fields is loaded only when "childField" is chosen, so a parent can then be
        /// picked for the current field.
        /// </summary>
        protected void rblIsParentOrChilde_SelectedIndexChanged(object sender, EventArgs e)
        {
            ConfigureFieldPanels(false);
            if (rblIsParentOrChilde.SelectedValue == "childField")
            {
                LoadParentCustomFields(GetCurrentFieldId());
            }
        }
    }
}
