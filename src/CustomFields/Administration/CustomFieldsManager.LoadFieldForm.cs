/*
 * Fills the custom-field editor form from the field held in currentField, choosing which panels,
 * validators and defaults appear from the field type and then the control type.
 * LoadCustomFieldIntoForm first hides every type-specific panel and clears the default boxes,
 * copies the properties shared by all fields, then turns on only what the given combination needs;
 * a combination it does not handle writes a message into lblSaveInfo. For search-panel fields it
 * builds the category tree or the author/group tree and pre-checks nodes from stored selections.
 * The Append* helpers walk those same trees and concatenate checked node values, each followed by
 * a separator string from the string table, into a string passed by ref. The expand, collapse,
 * select and deselect handlers pick their tree by testing the clicked button's ID against two
 * string-table entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Security;
using DotNetNuke.Services.Localization;
using System.Data;
using EvriRen.Modules.LanraVexNews.CustomFields;
using EvriRen.Modules.LanraVexNews;

namespace EvriRen.Modules.LanraVexNews.CustomFields.Administration
{
    public partial class CustomFieldsManager : EvriRen.Modules.LanraVexnews.Library.AdminModuleBase
    {
        #region Private Methods

        

        /// <summary>
        /// currentField must be set before this is called, because it is read from the start. The
        /// whole method runs inside one try, so any failure is logged and leaves the form partly
        /// reset rather than throwing to the page.
        /// </summary>
        private void LoadCustomFieldIntoForm(CFFieldType fieldType, CFControlType controlType)
        {
            try
            {
                
                // Resetting every optional panel and default box first means a panel shown for an
                // earlier field type cannot stay visible when a field of another type is loaded.
                // Each case below then switches on only its own panels.
                pnlMultiControlElements.Visible = false;
                tbxDefaultValue.Text = string.Empty;
                tbxMultiControlElementText.Text = string.Empty;

                pnlTextBoxDefault.Visible = false;
                pnlTextBoxMoneyDef.Visible = false;
                pnlRichTextBoxDefault.Visible = false;
                pnlCheckBoxDefault.Visible = false;
                pnlMultiControlsDefault.Visible = false;
                pnlPortalSpecificData.Visible = false;
                pnlRangeSearch.Visible = false;
                pnlIsSearchableExtensions.Visible = false;

                pnlSpecificOptions.Visible = false;
                pnlDateTimePickerOptions.Visible = false;
                pnlNewsCategories.Visible = false;
                pnlAuthorAndGroupSelection.Visible = false;
                pnlNewsDate.Visible = false;
                pnlSearchField.Visible = false;
                pnlSortField.Visible = false;
                pnlHyperLinkOptions.Visible = false;
                pnlOrderByAdministration.Visible = false;

                // The tree-view validators are switched off here and switched back on only in
                // their own search-panel cases. A disabled validator does not run, so a hidden
                // tree cannot fail validation for any other field type.
                cvCategoriesTreeView.Enabled = false;
                cvAuthorsTreeView.Enabled = false;
                pnlUploadField.Visible = false;
                pnlTextBox_Text.Visible = false;


                // These shared properties are copied for every field type. Some cases below
                // override them again, such as RichTextBox clearing cbRequired and cbIsSearchable,
                // and CheckBox disabling cbRequired.
                tbxToken.Text = currentField.Token;
                tbxCustomFieldName.Text = currentField.Name;
                cbLabelVisible.Checked = currentField.ShowLabel;
                tbxLabelOfTheFeild.Text = currentField.LabelValue;
                tbxLabelHelp.Text = currentField.LabelHelp;
                cbRequired.Checked = currentField.IsRequired;
                cbIsPublished.Checked = currentField.IsPublished;
                cbIsHidden.Checked = currentField.IsHidden;
                cbIsSearchable.Checked = currentField.IsSearchable;
                // The search extension type is always reset to this fixed string-table value and
                // is not read from currentField.
                rblSearchExtensionType.SelectedValue = Resources.StringTable.GetString(36);
                cbIsOrderable.Checked = currentField.IsOrderable;
                tbxRequiredErrorMsg.Text = currentField.ValidationErrorMsg;
                // The list must contain an item whose value equals the enum name. Otherwise
                // setting SelectedValue throws, and the outer catch logs it, so none of the
                // type-specific setup below runs.
                ddlValidationType.SelectedValue = currentField.ValidationType.ToString();
                tbxRegularExpression.Text = currentField.RegularExpression;
                cbShowAllMultiElements.Checked = currentField.ShowAllMultiElements;
                // These two controls are switched back on because the RichTextBox and CheckBox
                // cases disable them. Without this, loading one of those fields would leave them
                // disabled for every field loaded after it.
                cbRequired.Enabled = true;
                tbxRequiredErrorMsg.Enabled = true;
                pnlControlOptions.Visible = true;
                pnlSearchable.Visible = true;

                // The logical-operator row and the multi-checkbox view row only make sense for
                // list controls. They are therefore shown for CheckBoxList and RadioButtonList and
                // hidden for everything else.
                if (controlType == CFControlType.CheckBoxList || controlType == CFControlType.RadioButtonList)
                {
                    rowSearchLogicalOperator.Visible = true;
                    trSearchMultiCheckBoxViewType.Visible = true;
                }
                else
                {
                    rowSearchLogicalOperator.Visible = false;
                    trSearchMultiCheckBoxViewType.Visible = false;
                }

                // Selection works in two levels. The field type picks the family of controls, and
                // inside TextBox, MultiControl and SearchPanel a second switch on controlType
                // picks the panels.
                switch (fieldType)
                {
                    #region By Type
                    case CFFieldType.TextBox:
                         // The text box type selector is shown for every TextBox-family field,
                         // whatever its control type.
                         ddlTextBoxType.Visible= true;
                         switch (controlType)
                        {
                            // Hidden and text-area controls need nothing beyond the shared
                            // options, so they leave every optional panel hidden.
                            case CFControlType.CFHidden:
                            case CFControlType.TextArea:
                                 break;
                            case CFControlType.TextBox:
                                pnlTextBoxDefault.Visible = true;
                                pnlTextBox_Text.Visible = true;
                                pnlSpecificOptions.Visible = true;
                                tbxDefaultValue.ToolTip = Resources.StringTable.GetString(5460);
                                tbxDefaultValue.MaxLength = 300;
                                tbxDefaultValue.Text = currentField.DefText;
                                LoadControlOptions(controlType);
                                break;
                            // A rich text field cannot be required or searchable, so both options
                            // are cleared and disabled. The searchable handler is then called
                            // directly with null sender and null arguments to apply its dependent
                            // state before the searchable panel is hidden, so that handler must
                            // not depend on its arguments.
                            case CFControlType.RichTextBox:
                                pnlRichTextBoxDefault.Visible = true;
                                cbRequired.Enabled = false;
                                cbRequired.Checked = false;
                                tbxRequiredErrorMsg.Enabled = false;
                                rtbDefault.Text = currentField.DefRichText;
                                cbIsSearchable.Checked = false;
                                cbIsSearchable_CheckedChanged(null, null);
                                pnlSearchable.Visible = false;
                                break;
                            // The inner try keeps a failure while loading the integer default or
                            // range controls local to this case. The error is logged with its own
                            // message and the method still ends normally.
                            case CFControlType.Integer:
                                try
                                {
                                    pnlTextBoxDefault.Visible = true;
                                    tbxDefaultValue.ToolTip = Resources.StringTable.GetString(5520);
                                    tbxDefaultValue.Text = currentField.DefInteger.ToString();
                                    // Integer and Decimal each show their own step panel before
                                    // UpdateRangeSearchControls is called with the matching
                                    // control type.
                                    pnlRangeSearchStepInteger.Visible = true;
                                    UpdateRangeSearchControls(CFControlType.Integer);
                                    LoadControlOptions(controlType);
                                }
                                catch (Exception exc) { DataAccess.LogException(exc, "Error in loading the integer text box field", base.UserId, base.PortalSettings); }

                                break;
                            case CFControlType.Decimal:
                                try
                                {
                                    pnlTextBoxDefault.Visible = true;
                                    tbxDefaultValue.ToolTip = Resources.StringTable.GetString(5622);
                                    tbxDefaultValue.Text = currentField.DefDecimal.ToString();
                                    pnlRangeSearchStepDecimal.Visible = true;
                                    UpdateRangeSearchControls(CFControlType.Decimal);
                                    LoadControlOptions(controlType);
                                }
                                catch (Exception exc) { DataAccess.LogException(exc, "Error in loading the decimal text box field", base.UserId, base.PortalSettings); }
                                break;
                            // A money field can be edited only when the portal has a base
                            // currency. Without one, the control options are hidden and the info
                            // label shows a formatted message containing a link built from TabId
                            // and ModuleId.
                            case CFControlType.Money:
                                pnlTextBoxDefault.Visible = true;
                               
	                            if (CustomFieldsDB.BaseCurrencyExists(PortalId))
                                {
                                    LoadControlOptions(controlType);
                                    pnlRangeSearchStepDecimal.Visible = true;
                                    CurrencyBaseSettings baseSettings = CustomFieldsDB.BaseCurrencySettings(PortalId);
                                    // The portal's base currency code is shown next to the default
                                    // value so the default can be read against it.
                                    lblBasePortalCurrencyValue.Text = baseSettings.ACodeBase;
                                    try
                                    {
                                        ddlMoneyDefSelect.Enabled = true;
                                        rfvMoneyDefSelect.Enabled = true;
                                        tbxDefaultValue.ToolTip = Resources.StringTable.GetString(5690);
                                        tbxDefaultValue.Text = currentField.DefDecimal.ToString();
                                        pnlTextBoxMoneyDef.Visible = true;
                                        // The currency list is cleared and rebound on each load.
                                        // The stored code is then selected only if it is present
                                        // in the list.
                                        ddlMoneyDefSelect.Items.Clear();
                                        ddlMoneyDefSelect.DataSource = GetCurrencyListItems();
                                        ddlMoneyDefSelect.DataValueField = Resources.StringTable.GetString(5446);
                                        ddlMoneyDefSelect.DataTextField = Resources.StringTable.GetString(92);
                                        ddlMoneyDefSelect.DataBind();
                                        // FindByValue guards the assignment. Setting SelectedValue
                                        // to a value that is not in the list would throw, so a
                                        // stored code that is absent simply leaves the list's
                                        // default selection in place.
                                        if (ddlMoneyDefSelect.Items.FindByValue(currentField.ACode) != null)
                                        {
                                            ddlMoneyDefSelect.SelectedValue = currentField.ACode;
                                        }
                                        // The symbol or culture list is filled only when the
                                        // selected currency differs from the fixed string-table
                                        // value compared here. Otherwise the symbol list is
                                        // disabled and keeps its old items.
                                        if (ddlMoneyDefSelect.SelectedValue != null && ddlMoneyDefSelect.SelectedValue != Resources.StringTable.GetString(36))
                                        {
                                            ddlCurrencySimbol.Enabled = true;
                                            ddlCurrencySimbol.Items.Clear();
                                            // The cultures are fetched for the currency that is
                                            // actually selected. That may be the stored ACode, or
                                            // the list's first item when the stored code was not
                                            // found.
                                            ddlCurrencySimbol.DataSource = GetCulturesForCurrency(ddlMoneyDefSelect.SelectedValue);
                                            ddlCurrencySimbol.DataValueField = Resources.StringTable.GetString(5446);
                                            ddlCurrencySimbol.DataTextField = Resources.StringTable.GetString(92);
                                            ddlCurrencySimbol.DataBind();
                                            // The stored DisplayFormat is selected only if one of
                                            // the fetched cultures carries it as a value.
                                            if (ddlCurrencySimbol.Items.FindByValue(currentField.DisplayFormat) != null)
                                            {
                                                ddlCurrencySimbol.SelectedValue = currentField.DisplayFormat;
                                            }
                                        }
                                        else
                                        {
                                            ddlCurrencySimbol.Enabled = false;
                                        }
                                        UpdateRangeSearchControls(CFControlType.Money);
                                    }
                                    catch (Exception exc) { DataAccess.LogException(exc, "Error in loading the currencies of the money field", base.UserId, base.PortalSettings); }
                                }
                                else
                                {
                                    // Without a base currency, the main selector stays visible and
                                    // the field's option panel is hidden. The money field
                                    // therefore cannot be configured until a base currency exists.
                                    pnlMainSelect.Visible = true;
                                    pnlControlOptions.Visible = false;
                                    lblInfoWhenControlSelected.Visible = true;
                                    lblInfoWhenControlSelected.Text = string.Format(Localization.GetString(Resources.StringTable.GetString(5774), LocalResourceFile), LinkManager.UrlResolve.GetUrl(TabId, ModuleId, Resources.StringTable.GetString(5824), AdminNoSkinUrl)); 
                                    lblInfoWhenControlSelected.CssClass = Resources.StringTable.GetString(5858);
                                }
                                break;
                            // An e-mail field gets the hyperlink options panel on top of its
                            // control options. It has no default-value box.
                            case CFControlType.EmailAddress:
                                LoadControlOptions(controlType);
                                pnlSpecificOptions.Visible = true;
                                pnlHyperLinkOptions.Visible = true;
                                break;
                            // A link field only shows a text default. It loads no control options.
                            case CFControlType.Link:
                                pnlTextBoxDefault.Visible = true;
                                tbxDefaultValue.ToolTip = Resources.StringTable.GetString(5902);
                                tbxDefaultValue.Text = currentField.DefText;
                                break;
                            case CFControlType.DateTime:
                                pnlTextBoxDefault.Visible = true;
                                pnlSpecificOptions.Visible = true;
                                pnlDateTimePickerOptions.Visible = true;
                                // DefDtime is nullable. When it has no value, the box keeps the
                                // empty text set during the reset. ToShortDateString formats the
                                // date with the current thread culture.
                                if (currentField.DefDtime.HasValue)
                                {
                                    tbxDefaultValue.Text = currentField.DefDtime.Value.ToShortDateString();
                                }
                                UpdateRangeSearchControls(controlType);
                                LoadControlOptions(controlType);
                                break;
                            // A control type that this family does not handle leaves only the
                            // shared options visible and puts a message into lblSaveInfo.
                            default:
                                lblSaveInfo.CssClass = Resources.StringTable.GetString(4096);
                                lblSaveInfo.Text = Resources.StringTable.GetString(5944);
                                break;
                        }
                        break;
                    // For a checkbox field, required is disabled but its checked state is left as
                    // copied from currentField, unlike the RichTextBox case, which also unchecks
                    // it.
                    case CFFieldType.CheckBox:
                        pnlCheckBoxDefault.Visible = true;
                        cbRequired.Enabled = false;
                        tbxRequiredErrorMsg.Enabled = false;
                        cbDefaultValue.ToolTip = Resources.StringTable.GetString(6012);
                        cbDefaultValue.Checked = currentField.DefBool;
                        break;
                    case CFFieldType.MultiControl:
                        // The three per-list default panels are hidden first so that the inner
                        // switch can show only the one that matches the control type.
                        pnlMultiControlsDefault.Visible = true;
                        pnlDropDownListDefault.Visible = false;
                        pnlRadioButtonListDefault.Visible = false;
                        pnlCheckBoxListDefault.Visible = false;
                        ddlMultiControlType.Enabled = true;

                        // When CustomFieldID is zero, element administration is hidden and a
                        // pre-save note is chosen by the source selection. If the selection
                        // matches neither compared value, the label keeps whatever text it already
                        // had.
                        if (currentField.CustomFieldID == 0)
                        {
                            pnlNormalMultiElementsAdministration.Visible = false;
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
                        else
                        {
                            // When CustomFieldID is non-zero, element administration is shown and
                            // any pre-save note is cleared.
                            pnlNormalMultiElementsAdministration.Visible = true;
                            lblInfoMultiPreSave.Text = string.Empty;
                        }

                        switch (controlType)
                        {
                            case CFControlType.DropDownList:
                                pnlIsParentOrChilde.Visible = true;
                                // The parent-field selector is disabled for an existing child
                                // field, here one where GetCurrentFieldId is non-zero and IsChilde
                                // is set. Nothing in this method enables it again.
                                if (GetCurrentFieldId() != 0 && currentField.IsChilde)
                                {
                                    ddlParentCFSelect.Enabled = false;
                                }
                                // Drop-down lists show the parent/child panel and bind their
                                // elements by the field's ID, passing true as the second argument.
                                BindMultiControlElements(currentField.CustomFieldID, true);
                                break;
                            case CFControlType.RadioButtonList:
                                if (GetCurrentFieldId() != 0 && currentField.IsChilde)
                                {
                                    ddlParentCFSelect.Enabled = false;
                                }
                                // Radio-button lists are forced to the fixed parent/child value
                                // and the panel is hidden, so they cannot take part in a
                                // parent/child link.
                                rblIsParentOrChilde.SelectedValue = Resources.StringTable.GetString(36);
                                pnlIsParentOrChilde.Visible = false;
                                pnlRadioButtonListDefault.Visible = true;
                                BindMultiControlElements(currentField.CustomFieldID, true);
                                LoadControlOptions(controlType);
                                break;
                            // DropDownListText also forces the fixed parent/child value. Unlike
                            // the other list types, it binds no elements and loads no control
                            // options.
                            case CFControlType.DropDownListText:
                                if (GetCurrentFieldId() != 0 && currentField.IsChilde)
                                {
                                    ddlParentCFSelect.Enabled = false;
                                }
                                rblIsParentOrChilde.SelectedValue = Resources.StringTable.GetString(36);
                                pnlIsParentOrChilde.Visible = false;
                                break;
                            case CFControlType.CheckBoxList:
                                if (GetCurrentFieldId() != 0 && currentField.IsChilde)
                                {
                                    ddlParentCFSelect.Enabled = false;
                                }
                                pnlCheckBoxListDefault.Visible = true;
                                pnlIsParentOrChilde.Visible = true;
                                BindMultiControlElements(currentField.CustomFieldID, true);

                                // The stored operator is applied only when the radio list has a
                                // matching item, because an unknown value would make SelectedValue
                                // throw.
                                if (rblSearchLogicalOperator.Items.FindByValue(currentField.SearchLogicalOperator.ToString()) != null)
                                {
                                    rblSearchLogicalOperator.SelectedValue = currentField.SearchLogicalOperator.ToString();
                                }

                                LoadControlOptions(controlType);
                                break;
                            default:
                                lblSaveInfo.CssClass = Resources.StringTable.GetString(4096);
                                lblSaveInfo.Text = Resources.StringTable.GetString(5944);
                                break;
                        }

                        // This runs after the control-type switch, so ConfigureFieldPanels can
                        // override the panel visibility set above for child fields.
                        if (currentField.IsChilde)
                        {
                            ConfigureFieldPanels(true);
                        }
                        break;
                    case CFFieldType.PortalSpecific:
                        pnlPortalSpecificData.Visible = true;
                        break;
                    #endregion

                    // Search-panel fields are always searchable. The checkbox is forced on and its
                    // panel is hidden so the setting cannot be changed.
                    case CFFieldType.SearchPanel:
                        pnlSearchable.Visible = false;
                        cbIsSearchable.Checked = true;
                        switch (controlType)
                        {
                            case CFControlType.SearchField_NewsCategories:
                                cvCategoriesTreeView.Enabled = true;
                                cvCategoriesTreeView.CssClass = Resources.StringTable.GetString(4096);
                                pnlSpecificOptions.Visible = true;
                                pnlNewsCategories.Visible = true;
                                // The category tree is built before SelectCategoriesForField runs,
                                // because selection only walks nodes that already exist. In the
                                // other order, nothing would be checked.
                                Categories.CategoryHelper.CreateCategoryTreeView(tvNewsCategories, PortalId);
                                SelectCategoriesForField(currentField.CustomFieldID);
                                break;
                            case CFControlType.SearchField_NewsAuthorsOrGroups:
                                cvAuthorsTreeView.Enabled = true;
                                cvAuthorsTreeView.CssClass = Resources.StringTable.GetString(4096);
                                pnlSpecificOptions.Visible = true;
                                pnlAuthorAndGroupSelection.Visible = true;
                                // As with categories, the author tree has to exist before
                                // SelectAuthorsAndGroups checks stored authors and groups in it.
                                BindAuthorTree(PortalId);
                                SelectAuthorsAndGroups(currentField.CustomFieldID);
                                break;
                            case CFControlType.SearchField_NewsDates:
                                pnlSpecificOptions.Visible = true;
                                pnlNewsDate.Visible = true;
                                // This writes to currentField itself, not only to the form, so the
                                // in-memory field is marked searchable as a side effect of
                                // loading.
                                currentField.IsSearchable = true;
                                LoadControlOptions(controlType);
                                break;
                            case CFControlType.SearchField_GeneralSearch:
                                pnlSpecificOptions.Visible = true;
                                pnlSearchField.Visible = true;
                                LoadControlOptions(controlType);
                                break;
                            case CFControlType.SearchField_NewsSortField:
                                pnlSpecificOptions.Visible = true;
                                pnlSortField.Visible = true;
                                // Order-by administration appears only for a field with a positive
                                // ID. Otherwise a note is shown in its place.
                                if (currentField.CustomFieldID > 0)
                                {
                                    pnlOrderByAdministration.Visible = true;
                                }
                                else
                                {
                                    lblSaveBeforeInsert.Visible = true;
                                    lblSaveBeforeInsert.CssClass = Resources.StringTable.GetString(5858);
                                }
                                LoadSortFieldOptions();
                                // The data source's first select parameter is set to the field ID
                                // before the grid binds. For a field with ID 0, the grid therefore
                                // binds with "0".
                                odsOrderByItems.SelectParameters[0].DefaultValue = currentField.CustomFieldID.ToString();
                                gvOrderByItems.DataBind();
                                break;
                            default:
                                lblSaveInfo.CssClass = Resources.StringTable.GetString(4096);
                                lblSaveInfo.Text = Resources.StringTable.GetString(5944);
                                break;
                        }
                        break;
                    // A special field shows the upload options together with its control options.
                    case CFFieldType.Special:
                        pnlSpecificOptions.Visible = true;
                        pnlUploadField.Visible = true;
                        LoadControlOptions(controlType);
                        break;
                    // An unknown field type shows the empty multi-control area with all three
                    // per-list panels hidden, plus the message in lblSaveInfo.
                    default:
                        pnlMultiControlsDefault.Visible = true;
                        pnlDropDownListDefault.Visible = false;
                        pnlRadioButtonListDefault.Visible = false;
                        pnlCheckBoxListDefault.Visible = false;
                        lblSaveInfo.CssClass = Resources.StringTable.GetString(4096);
                        lblSaveInfo.Text = Resources.StringTable.GetString(5944);
                        break;
                }
            }
            catch (Exception ex)
            {
                // Failures anywhere in the method end up here and are logged under the current
                // user and portal. The form stays in whatever state it reached.
                DataAccess.LogException(ex, Resources.StringTable.GetString(6264), UserId, PortalSettings);
            }
        }



        /// <summary>
        /// The walk is depth-first, and every checked node at any depth appends its value followed
        /// by the separator. Checked node A with checked child B gives "A" + sep + "B" + sep. The
        /// result always ends with a separator, and an empty or unchecked tree leaves values
        /// unchanged.
        /// </summary>
        private void AppendCheckedNodeValues(TreeNodeCollection nodes, ref string values)
        {
            foreach (TreeNode node in nodes)
            {
                if (node.Checked)
                {
                    values += node.Value + Resources.StringTable.GetString(3842);
                }
                if (node.ChildNodes.Count > 0)
                {
                    AppendCheckedNodeValues(node.ChildNodes, ref values);
                }
            }
        }

        /// <summary>
        /// Stored category values are read for the field, and the matching tree nodes are checked.
        /// Nodes that are already checked and not in the list stay checked.
        /// </summary>
        private void SelectCategoriesForField(int customFieldId)
        {
            List<string> selectedCategories = CustomFieldsDB.GetSelectedCategories(customFieldId);
            SelectNodesMatchingValues(tvNewsCategories.Nodes, ref selectedCategories);
        }

        /// <summary>
        /// A node matches only if its Value equals a stored string exactly. Matching nodes are both
        /// selected and checked, and children are searched even when their parent does not match.
        /// </summary>
        private void SelectNodesMatchingValues(TreeNodeCollection nodes, ref List<string> values)
        {
            foreach (TreeNode node in nodes)
            {
                if (values.Contains(node.Value))
                {
                    node.Selected = true;
                    node.Checked = true;
                }
                if (node.ChildNodes.Count > 0)
                {
                    SelectNodesMatchingValues(node.ChildNodes, ref values);
                }
            }
        }

        /// <summary>
        /// The sender is cast to LinkButton, so any other sender type throws. Its ID is tested for
        /// the category entry first, then the author entry. If neither substring is present,
        /// nothing happens.
        /// </summary>
        protected void TreeViewCollapseAll_Click(object sender, EventArgs e)
        {
            LinkButton button = (LinkButton)sender;
            if (button != null)
            {
                if (button.ID.Contains(Resources.StringTable.GetString(6344)))
                {
                    tvNewsCategories.CollapseAll();
                }
                else if (button.ID.Contains(Resources.StringTable.GetString(6364)))
                {
                    tvAuthorAndGroupSelection.CollapseAll();
                }
            }
        }

        /// <summary>
        /// The handler routes by the same button-ID test as the collapse handler, but expands every
        /// node of the chosen tree.
        /// </summary>
        protected void TreeViewExpandAll_Click(object sender, EventArgs e)
        {
            LinkButton button = (LinkButton)sender;
            if (button != null)
            {
                if (button.ID.Contains(Resources.StringTable.GetString(6344)))
                {
                    tvNewsCategories.ExpandAll();
                }
                else if (button.ID.Contains(Resources.StringTable.GetString(6364)))
                {
                    tvAuthorAndGroupSelection.ExpandAll();
                }
            }
        }

        /// <summary>
        /// The handler routes by button ID and checks every node of the chosen tree, including
        /// author groups and their members.
        /// </summary>
        protected void TreeViewSelectAll_Click(object sender, EventArgs e)
        {
            LinkButton button = (LinkButton)sender;
            if (button != null)
            {
                if (button.ID.Contains(Resources.StringTable.GetString(6344)))
                {
                    SetNodesChecked(tvNewsCategories.Nodes, true);
                }
                else if (button.ID.Contains(Resources.StringTable.GetString(6364)))
                {
                    SetNodesChecked(tvAuthorAndGroupSelection.Nodes, true);
                }
            }
        }

        /// <summary>
        /// The handler routes by button ID and unchecks every node of the chosen tree.
        /// </summary>
        protected void TreeViewDeselectAll_Click(object sender, EventArgs e)
        {
            LinkButton button = (LinkButton)sender;
            if (button != null)
            {
                if (button.ID.Contains(Resources.StringTable.GetString(6344)))
                {
                    SetNodesChecked(tvNewsCategories.Nodes, false);
                }
                else if (button.ID.Contains(Resources.StringTable.GetString(6364)))
                {
                    SetNodesChecked(tvAuthorAndGroupSelection.Nodes, false);
                }
            }
        }

        /// <summary>
        /// Every node at every depth is set to the same checked state by recursion.
        /// </summary>
        private void SetNodesChecked(TreeNodeCollection nodes, bool isChecked)
        {
            foreach (TreeNode node in nodes)
            {
                node.Checked = isChecked;
                if (node.ChildNodes.Count > 0)
                {
                    SetNodesChecked(node.ChildNodes, isChecked);
                }
            }
        }


        /// <summary>
        /// Flat rows from the author scheme query become a two-level tree. A row with an empty
        /// group column is an author. A row with a value there is a group, whose node value is a
        /// prefix string plus the group ID. The query uses the control's PortalId and ModuleId.
        /// </summary>
        private void BindAuthorTree(int portalId)
        {
            tvAuthorAndGroupSelection.Nodes.Clear();

            List<int> idFilter = new List<int>();
            idFilter.Add(-1);

            DataSet authorScheme = NewsDataDB.GetAuthorMenuScheme(PortalId, ModuleId,
                                                          filterFlag: false,
                                                          groupFlag: true,
                                                          selectedId: -1, idFilter: idFilter);
            // groupNode is only a placeholder until the first group row arrives. insideGroup stays
            // false until then, so authors listed before any group go to the root.
            TreeNode groupNode = new TreeNode();
            bool insideGroup = false;

            foreach (DataRow row in authorScheme.Tables[0].Rows)
            {
                TreeNode node = new TreeNode();
                node.ShowCheckBox = true;
                node.SelectAction = TreeNodeSelectAction.None;
                // Authors attach to the most recently seen group, so rows must be ordered with
                // each group's authors after it. Rows [author X, group G, author Y] give X at the
                // root and G at the root with Y as its child.
                if (string.IsNullOrEmpty(row[Resources.StringTable.GetString(6380)].ToString()))
                {
                    node.Text = row[Resources.StringTable.GetString(6398)].ToString();
                    node.Value = row[Resources.StringTable.GetString(6424)].ToString();
                    if (insideGroup)
                    {
                        groupNode.ChildNodes.Add(node);
                    }
                    else
                    {
                        tvAuthorAndGroupSelection.Nodes.Add(node);
                    }
                }
                else
                {
                    node.Text = row[Resources.StringTable.GetString(6440)].ToString();
                    node.Value = Resources.StringTable.GetString(6462) + row[Resources.StringTable.GetString(6380)].ToString();
                    // Group nodes are added at the root and start expanded. Each one becomes the
                    // parent for the author rows that follow.
                    node.Expand();
                    tvAuthorAndGroupSelection.Nodes.Add(node);
                    insideGroup = true;
                    groupNode = node;
                }
            }
            // The DataSet is disposed once every row has been copied into tree nodes.
            authorScheme.Dispose();
        }


        /// <summary>
        /// At each top-level node, a checked author appends its value. Otherwise, if the node has
        /// children, the generic walker collects every checked child. A checked group with checked
        /// author Y contributes only Y + sep, because group values carry the prefix and never pass
        /// the first test.
        /// </summary>
        private void AppendCheckedAuthorValues(TreeNodeCollection nodes, ref string values)
        {
            foreach (TreeNode node in nodes)
            {
                if (node.Checked && !node.Value.Contains(Resources.StringTable.GetString(6462)))
                {
                    values += node.Value + Resources.StringTable.GetString(3842);
                }
                else if (node.ChildNodes.Count > 0)
                {
                    AppendCheckedNodeValues(node.ChildNodes, ref values);
                }
            }
        }

        /// <summary>
        /// Only top-level nodes are scanned, which matches BindAuthorTree placing every group at
        /// the root. Each checked group has the prefix removed by Replace, so "prefix12" adds "12"
        /// + sep.
        /// </summary>
        private void AppendCheckedGroupValues(TreeNodeCollection nodes, ref string values)
        {
            foreach (TreeNode node in nodes)
            {
                if (node.Checked && node.Value.Contains(Resources.StringTable.GetString(6462)))
                {
                    values += node.Value.Replace(Resources.StringTable.GetString(6462), "") + Resources.StringTable.GetString(3842);
                }
            }
        }



        /// <summary>
        /// Both passes run over the same tree. Author values are compared with node values as they
        /// stand. A group node matches only if its stored string equals the node's full value,
        /// prefix included.
        /// </summary>
        private void SelectAuthorsAndGroups(int customFieldId)
        {
            List<string> selectedAuthors = CustomFieldsDB.GetSelectedAuthors(customFieldId);
            List<string> selectedGroups = CustomFieldsDB.GetSelectedGroups(customFieldId);

            SelectAuthorNodes(tvAuthorAndGroupSelection.Nodes, ref selectedAuthors);
            SelectGroupNodes(tvAuthorAndGroupSelection.Nodes, ref selectedGroups);
        }

        /// <summary>
        /// Besides checking a matching author, this expands its parent group so the checked entry
        /// is visible when the form opens.
        /// </summary>
        private void SelectAuthorNodes(TreeNodeCollection nodes, ref List<string> values)
        {
            foreach (TreeNode node in nodes)
            {
                if (values.Contains(node.Value))
                {
                    node.Selected = true;
                    node.Checked = true;
                    if (node.Parent != null)
                    {
                        node.Parent.Expand();
                        node.Parent.Expanded = true;
                    }
                }
                if (node.ChildNodes.Count > 0)
                {
                    SelectAuthorNodes(node.ChildNodes, ref values);
                }
            }
        }

        /// <summary>
        /// The logic is the same as SelectAuthorNodes but applied to the stored group list. Root
        /// group nodes have no parent, so for them only the checked and selected state changes.
        /// </summary>
        private void SelectGroupNodes(TreeNodeCollection nodes, ref List<string> values)
        {
            foreach (TreeNode node in nodes)
            {
                if (values.Contains(node.Value))
                {
                    node.Selected = true;
                    node.Checked = true;
                    if (node.Parent != null)
                    {
                        node.Parent.Expand();
                        node.Parent.Expanded = true;
                    }
                }
                if (node.ChildNodes.Count > 0)
                {
                    SelectGroupNodes(node.ChildNodes, ref values);
                }
            }
        }
        #endregion
    }
}
