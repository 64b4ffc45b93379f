/*
 * Code-behind for an administration control that creates and edits news custom fields, declaring
 * the web controls of its markup and the state that one request shares between its methods. The id
 * of the field being edited survives postbacks in ViewState, while currentField, the module and
 * portal settings and the row-edit indexes are ordinary instance fields rebuilt on every request.
 * For list-type fields (drop-down, radio button list, check box list), BindMultiControlElements
 * points the matching default-value control at the element data source, rebinds it and restores
 * its selection. Other helpers fill the parent-field drop-down and build localized element items.
 * BindMultiControlElements and BindParentCustomFields read the edited field through currentField
 * and GetCurrentFieldId, so ResetFields should run before them.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Profile;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Collections.Generic;
using System.Xml.Linq;
using DotNetNuke.Services.Localization;
using EvriRen.Modules.LanraVexnews.Library;
using EvriRen.Modules.LanraVexNews.CustomFields;
using DotNetNuke.UI.UserControls;

namespace EvriRen.Modules.LanraVexNews.CustomFields.Administration
{
    /// <summary>
    /// Administrators of Custom Fields
    /// </summary>
    public partial class CustomFieldsManager : EvriRen.Modules.LanraVexnews.Library.AdminModuleBase
    {
        #region Controls

        /// <summary>
        /// The controls are declared here as protected fields so ASP.NET can attach the markup
        /// controls of the same ID to them; renaming a field without renaming its markup ID leaves
        /// it null at run time.
        /// </summary>
        protected Literal liTopAdminNavigation;
        protected Literal liAdminNavigation;
        protected DropDownList ddlFieldType;
        protected DropDownList ddlTextBoxType;
        protected Panel pnlTextBoxData;
        protected Label lblInfoWhenControlSelected;
        protected DropDownList ddlMultiControlType;
        protected Panel pnlMultiControlData;
        protected DropDownList ddlPortalSpecificData;
        protected Panel pnlPortalSpecificData;
        protected DropDownList ddlSearchFields;
        protected Panel pnlSearchFields;
        protected Panel pnlMainSelect;
        protected DropDownList ddlgvListOfCustomFieldsPageSize;
        protected ObjectDataSource odsListOfCustomFields;
        protected GridView gvListOfCustomFields;
        protected Label lblCustomFieldsInfo;
        protected Panel pnlFieldsListcss;
        protected Panel pnlFieldsList;
        protected TextBox tbxCustomFieldName;
        protected RequiredFieldValidator rfvCustomFieldName;
        protected TextBox tbxToken;
        protected RequiredFieldValidator rfvToken;
        protected RequiredFieldValidator rfvTokenExists;
        protected Button btnCheckToken;
        protected Label lblCheckToken;
        protected UpdatePanel UpdatePanel1;
        protected TextBox tbxDefaultValue;
        protected Panel pnlTextBoxDefault;
        protected Label lblBasePortalCurrencyValue;
        protected DropDownList ddlMoneyDefSelect;
        protected DropDownList ddlCurrencySimbol;
        protected RequiredFieldValidator rfvMoneyDefSelect;
        protected TextBox tbxCurrencyDecimalDigits;
        protected RequiredFieldValidator rfvCurrencyDecimalDigits;
        protected CompareValidator cvCurrencyDecimalDigits;
        protected RangeValidator rvCurrencyDecimalDigits;
        protected Panel pnlTextBoxMoneyDef;
        protected TextEditor rtbDefault;
        protected Panel pnlRichTextBoxDefault;
        protected CheckBox cbDefaultValue;
        protected Panel pnlCheckBoxDefault;
        protected Label lblDefMulticontrol;
        protected Label lblInfoMultiPreSave;
        protected RadioButtonList rblIsParentOrChilde;
        protected HtmlTable tblSelectParentChildeControlType;
        protected Label lblMultiElementsMainInfo;
        protected RadioButtonList rblStandardTypeSourceSelect;
        protected Panel pnlStandardTypeSourceSelect;
        protected DropDownList ddlParentCFSelect;
        protected DropDownList ddlSelectPerentElement;
        protected TextBox tbxElementWithParentText;
        protected Button btnSaveElementWithParent;
        protected RequiredFieldValidator rfvSaveElementWithParent;
        protected Label lblSaveElementWithParentInfo;
        protected UpdatePanel upCreateChildeElement;
        protected UpdateProgress uppCreateChildeElement;
        protected Panel pnlSelectParentID;
        protected ObjectDataSource odsChildeParentElements;
        protected Label lblFilterByParents;
        protected DropDownList ddlFilterByCFParentID;
        protected DropDownList ddlFilterByCFELParentID;
        protected GridView gvChildeParentElements;
        protected UpdatePanel upMultiElements;
        protected UpdateProgress uppMultiElements;
        protected Panel pnlChildeAdministration;
        protected Panel pnlIsChilde;
        protected Panel pnlIsParentOrChilde;
        protected DropDownList ddlPortalCommonData;
        protected Panel pnlPortalCommonItems;
        protected TextBox tbxMultiControlElementText;
        protected Button btnCreateDropDownElement;
        protected Label lblCreateMultiElementInfo;
        protected DropDownList ddlDropDownListDefault;
        protected Panel pnlDropDownListDefault;
        protected RadioButtonList rblRadioButtonListDefault;
        protected Panel pnlRadioButtonListDefault;
        protected CheckBoxList cblCheckBoxListDefault;
        protected Panel pnlCheckBoxListDefault;
        protected ObjectDataSource odsMultiControlElements;
        protected GridView gvMultiControlElements;
        protected Panel pnlMultiControlElements;
        protected Panel pnlNormalMultiElementsAdministration;
        protected Panel pnlMultiControlsDefault;
        protected CheckBox cbLabelVisible;
        protected TextBox tbxLabelOfTheFeild;
        protected TextBox tbxLabelHelp;
        protected Button lbLabelLocalization;
        protected UpdatePanel uplbLabelLocalization;
        protected HtmlGenericControl rowLabelLocalization;
        protected DropDownList ddlLabelSelectLanguage;
        protected TextBox tbxLabelOfTheFeildLoc;
        protected TextBox tbxLabelHelpLoc;
        protected Label lblLabelLocalizationInfo;
        protected Button lbSaveLabelLocalization;
        protected Button lbCloseLabelLocalization;
        protected Button lbDeleteLabelLocalization;
        protected Button lbCopyLabelLocalization;
        protected Panel pnlLabelLocalization;
        protected UpdatePanel upLabelLocalization;
        protected UpdateProgress uppLabelLocalization;
        protected Panel pnlBasicOptions;
        protected CheckBox cbRequired;
        protected TextBox tbxRequiredErrorMsg;
        protected Button lbValidationLocalization;
        protected UpdatePanel uplbValidationLocalization;
        protected HtmlGenericControl rowValidationLocalization;
        protected DropDownList ddlValidationType;
        protected TextBox tbxRangeFrom;
        protected TextBox tbxRangeTo;
        protected TextBox tbxRegularExpression;
        protected DropDownList ddlValidationSelectLanguage;
        protected TextBox tbxRequiredErrorMsgLoc;
        protected Label lblValidationLocalizationInfo;
        protected Button lbSaveValidationLocalization;
        protected Button lbCloseValidationLocalization;
        protected Button lbDeleteValidationLocalization;
        protected Button lbCopyValidationLocalization;
        protected Panel pnlValidationLocalization;
        protected UpdatePanel upValidationLocalization;
        protected UpdateProgress UpdateProgress1;
        protected Panel pnlValidationOptions;
        protected Panel pnlValidation;
        protected CheckBox cbIsPublished;
        protected CheckBox cbIsHidden;
        protected HtmlTableRow rowOptionIsHidden;
        protected CheckBox cbShowAllMultiElements;
        protected Panel pnlCBLOtherOptions;
        protected Panel pnlOtherSettings;
        protected CheckBox cbIsSearchable;
        protected RadioButtonList rblSearchLogicalOperator;
        protected HtmlTableRow rowSearchLogicalOperator;
        protected RadioButtonList rblSearchMultiCheckBoxViewType;
        protected HtmlTableRow trSearchMultiCheckBoxViewType;
        protected Panel pnlIsSearchable;
        protected RadioButtonList rblSearchExtensionType;
        protected RadioButtonList rblCalculateFromDB;
        protected TextBox tbxFromValue;
        protected TextBox tbxToValue;
        protected Panel pnlRangeSearchFromToManual;
        protected Label lblRangeSearchFromToManualInfo;
        protected TextBox tbRangeSearchStepInteger;
        protected RangeValidator rvRangeSearchStepInteger;
        protected Panel pnlRangeSearchStepInteger;
        protected TextBox tbRangeSearchStepDecimal;
        protected Panel pnlRangeSearchStepDecimal;
        protected Panel pnlRangeSearch;
        protected Panel pnlIsSearchableExtensions;
        protected Panel pnlSearchable;
        protected CheckBox cbIsOrderable;
        protected Panel pnlOrderable;
        protected CheckBox cbHyperLinkOpenLinkInNewWindow;
        protected Panel pnlHyperLinkOptions;
        protected CheckBox cbShowTimePicker;
        protected Panel pnlDateTimePickerOptions;
        protected UpdateProgress uppCategorySelection;
        protected LinkButton lblCategorySelectionExpandAll;
        protected LinkButton lblCategorySelectionCollapseAll;
        protected LinkButton lbCategorySelectionSelectAll;
        protected LinkButton lbCategorySelectionDeselectAll;
        protected TreeView tvNewsCategories;
        protected UpdatePanel upCategorySelection;
        protected Panel pnlNewsCategories;
        protected UpdateProgress uppAuthorAndGroupSelection;
        protected LinkButton lblAuthorAndGroupExpandAll;
        protected LinkButton lblAuthorAndGroupCollapseAll;
        protected LinkButton lbAuthorAndGroupSelectAll;
        protected LinkButton lbAuthorAndGroupDeselectAll;
        protected TreeView tvAuthorAndGroupSelection;
        protected UpdatePanel upAuthorAndGroupSelection;
        protected Panel pnlAuthorAndGroupSelection;
        protected UpdateProgress uppNewsDate;
        protected DropDownList ddlNewsDateField;
        protected CheckBox cbNewsDateShowTime;
        protected UpdatePanel upNewsDate;
        protected Panel pnlNewsDate;
        protected CheckBox cbSearchFieldAutocomplete;
        protected Panel pnlSearchField;
        protected UpdateProgress uppSortField;
        protected Label lblSaveBeforeInsert;
        protected TextBox tbxOrderByName;
        protected DropDownList ddlSortFieldBy;
        protected DropDownList ddlSortFieldAscDesc;
        protected Button btnAddSortField;
        protected ListBox listSortFields;
        protected Label lblInfoAddOrderBy;
        protected ObjectDataSource odsOrderByItems;
        protected GridView gvOrderByItems;
        protected Panel pnlOrderByAdministration;
        protected UpdatePanel upSortField;
        protected Panel pnlSortField;
        protected RadioButtonList rblUploadContentType;
        protected TextBox tbxUploadFileSizeLimit;
        protected RequiredFieldValidator rfvUploadFileSizeLimit;
        protected CompareValidator cvUploadFileSizeLimit;
        protected TextBox tbxFileTypes;
        protected Panel pnlUploadField;
        protected CheckBox cbMultiLineTextBox;
        protected Panel pnlTextBox_Text;
        protected Panel pnlSpecificOptions;
        protected CustomValidator cvCategoriesTreeView;
        protected CustomValidator cvAuthorsTreeView;
        protected Button btnSaveField;
        protected Button btnUpdateField;
        protected Button btnCancel;
        protected Button btnClose;
        protected Panel pnlControlOptions;
        protected Panel pnlAllSettings;
        protected Label lblSaveInfo;

        #endregion

        /// <summary>
        /// Protected so that binding expressions in the markup can read these title strings.
        /// </summary>
        protected string titleCreateNEWCF;
        protected string titleUpdateCF;
        protected string titleExistingCF;
        protected string titleControlBasicSetup;
        protected string titleControlLabelOptions;
        protected string titleValidation;
        protected string titleOtherOptions;
        protected string titleOfControle;
        protected string searchableOptions;
        protected string orderableTitle;
        protected string specificOptions;
        protected string labelLocalization;

        #region Page and application objects

        /// <summary>
        /// The cast throws InvalidCastException if the configured profile object is not a
        /// DefaultProfile.
        /// </summary>
        protected DefaultProfile Profile { get { return (DefaultProfile)Context.Profile; } }
        /// <summary>
        /// The cast throws InvalidCastException if the running application instance is of another
        /// type.
        /// </summary>
        protected ASP.global_asax ApplicationInstance { get { return (ASP.global_asax)Context.ApplicationInstance; } } 

        #endregion

        #region page load controls and events

        protected string IncludeJavaScript;

        /// <summary>
        /// Read and written only through GetLocales and SetLocales, which pass the reference
        /// through unchanged; it is null until SetLocales runs.
        /// </summary>
        private Dictionary<string, Locale> Locales;

        private Dictionary<string, Locale> GetLocales()
        {
            return Locales;
        }

        private void SetLocales(Dictionary<string, Locale> value)
        {
            Locales = value;
        }
        #endregion

        #region Id of the edited custom field

        // read and save the id of the custom field being edited as part of the Page ViewState
        private int GetCurrentFieldId()
        {
            // Despite the key name, the value lives in the page ViewState, not the session, so it
            // follows this page across postbacks only. The first read stores 0, and the (int) cast
            // relies on SetCurrentFieldId being the only writer of an int here.
            if (ViewState["_sessionID"] == null) { ViewState["_sessionID"] = 0; } // 0 (a new field) if not present
            return (int)ViewState["_sessionID"];
        }

        private void SetCurrentFieldId(int value)
        {
            // Boxes the id into ViewState, so it is posted back with the page and returned by
            // GetCurrentFieldId on the next request.
            ViewState["_sessionID"] = value;
        }

        // the form now edits the custom field with this id (0: a new field)
        private void ResetFields(int customFieldId)
        {
            // For a non-zero id, currentField is kept as it is, and none of its values are loaded
            // here.
            SetCurrentFieldId(customFieldId);
            if (customFieldId == 0)
                currentField = new CustomFieldsController.CustomField();
        }

        private static int CompareListItemTexts(ListItem x, ListItem y)
        {
            // Comparison for List<ListItem>.Sort that orders by display text under the current
            // culture, not by code points; under en-US, "apple" comes before "Banana", whereas an
            // ordinal comparison would put "Banana" first.
            return string.Compare(x.Text, y.Text, StringComparison.CurrentCulture);
        }

        #endregion

        #region Page Public variables

        /// <summary>
        /// Page state rebuilt on each request, because a new page instance handles every request;
        /// only what goes into ViewState carries over.
        /// </summary>
        PageType CurrentPageType;
        bool IsMultiLanguage;
        List<ListItem> LanguageItems = new List<ListItem>();
        /// <summary>
        /// Working copy of the field being edited; ResetFields(0) replaces it with a fresh object,
        /// and BindMultiControlElements writes ControlTypeID into it.
        /// </summary>
        CustomFieldsController.CustomField currentField = new CustomFieldsController.CustomField();
        List<ListItem> ParentElementItems = new List<ListItem>();
        Dictionary<string, string> QueryParameters;
        string DatePickerCulture;

        Dictionary<string, string> viewsAndControlKeys;
        bool AdminNoSkinUrl;
        XDocument ScriptDocument;

        /// <summary>
        /// The edit row indexes start at -1, the value GridView uses for no row in edit mode, while
        /// the last-row indexes and ChildEditParentFieldId start at 0.
        /// </summary>
        int ElementEditRowIndex = -1;
        int ElementLastRowIndex;
        string ElementLanguageCode;
        int ChildEditRowIndex = -1;
        int ChildLastRowIndex;
        string ChildLanguageCode;
        int OrderByEditRowIndex = -1;
        int OrderByLastSelectedRowIndex;
        string OrderByLanguageCode;
        int ChildEditParentFieldId;

        #endregion

        #region Module and Portal Settings

        SettingsController.NewsModuleSettings ModuleSettings;
        /// <summary>
        /// The new modifier hides the inherited PortalSettings member, so inside this class
        /// PortalSettings means the news portal settings; base.PortalSettings, as in the exception
        /// logging below, still reaches the inherited one.
        /// </summary>
        new SettingsController.NewsPortalSettings PortalSettings;

        /// <summary>
        /// Plain pass-through accessors for the module and portal settings fields, which stay null
        /// until the setters run.
        /// </summary>
        private SettingsController.NewsModuleSettings GetModuleSettings()
        {
            return ModuleSettings;
        }

        private void SetModuleSettings(SettingsController.NewsModuleSettings value)
        {
            ModuleSettings = value;
        }

        private SettingsController.NewsPortalSettings GetPortalSettings()
        {
            return PortalSettings;
        }

        private void SetPortalSettings(SettingsController.NewsPortalSettings value)
        {
            PortalSettings = value;
        }
        #endregion

        #region Multi control elements

        /// <summary>
        /// Rebinds the default-value control of a list-type field from odsMultiControlElements and
        /// keeps its selection. The selection to keep comes from the database when
        /// loadSavedSelection is true, otherwise from what the control shows now. The items are
        /// then cleared and bound again for customFieldId, and the kept values are reselected where
        /// they still exist. Any other control type only updates currentField.ControlTypeID, and
        /// every exception is logged rather than thrown.
        /// </summary>
        private void BindMultiControlElements(int customFieldId, bool loadSavedSelection)
        {
            try
            {
                // With no control type chosen there is nothing to bind, and currentField is left
                // untouched.
                if (string.IsNullOrEmpty(ddlMultiControlType.SelectedValue))
                    return;

                // A non-numeric value makes Convert.ToInt32 throw FormatException, which the catch
                // below logs.
                currentField.ControlTypeID = Convert.ToInt32(ddlMultiControlType.SelectedValue);

                switch (currentField.ControlTypeID)
                {
                    case (int)CFControlType.DropDownList:
                        {
                            pnlMultiControlElements.Visible = true;
                            // The fallback selection is string table entry 36, the same value the
                            // placeholder items in the other helpers carry. If no bound item has
                            // that value, nothing is selected.
                            string selectedValue = Resources.StringTable.GetString(36);
                            if (loadSavedSelection)
                            {
                                // The saved selection is looked up by currentField.CustomFieldID,
                                // while the items are bound for the customFieldId argument.
                                CustomFieldsController.CustomFieldMultiElement savedElement = CustomFieldsDB.GetSelectedMultiControlsElement(currentField.CustomFieldID);
                                if (savedElement != null)
                                    selectedValue = savedElement.FieldElementID.ToString();
                            }
                            else if (ddlDropDownListDefault.SelectedValue != null)
                            {
                                selectedValue = ddlDropDownListDefault.SelectedValue;
                            }

                            // The selection was captured above because clearing the items discards
                            // it.
                            ddlDropDownListDefault.Items.Clear();
                            // The parameters are set by position, so index 0 must stay the field
                            // id and index 1 the second select argument in the data source
                            // declaration. The same two assignments repeat in each case.
                            odsMultiControlElements.SelectParameters[0].DefaultValue = customFieldId.ToString();
                            odsMultiControlElements.SelectParameters[1].DefaultValue = "";
                            // The data source, text field and value field names come from string
                            // table entries 42, 92 and 104, and every list type uses the same
                            // entries.
                            ddlDropDownListDefault.DataSourceID = Resources.StringTable.GetString(42);
                            ddlDropDownListDefault.DataTextField = Resources.StringTable.GetString(92);
                            ddlDropDownListDefault.DataValueField = Resources.StringTable.GetString(104);
                            ddlDropDownListDefault.DataBind();

                            // Assigning a value missing from the items to SelectedValue makes a
                            // DropDownList throw ArgumentOutOfRangeException, so the value is
                            // checked first. For example, a saved element id of 7 that was deleted
                            // leaves the list with its first item selected.
                            if (ddlDropDownListDefault.Items.FindByValue(selectedValue) != null)
                                ddlDropDownListDefault.SelectedValue = selectedValue;
                            // This method only ever makes the panel visible and never hides it.
                            if (ddlDropDownListDefault.Items.Count > 0)
                                pnlDropDownListDefault.Visible = true;

                            // The element grid is rebound after the select parameters were set to
                            // this field.
                            gvMultiControlElements.DataBind();
                            break;
                        }
                    case (int)CFControlType.RadioButtonList:
                        {
                            pnlMultiControlElements.Visible = true;
                            // Same flow as the drop-down case, except that the grid is rebound
                            // before the saved value is restored.
                            string selectedValue = Resources.StringTable.GetString(36);
                            if (loadSavedSelection)
                            {
                                CustomFieldsController.CustomFieldMultiElement savedElement = CustomFieldsDB.GetSelectedMultiControlsElement(currentField.CustomFieldID);
                                if (savedElement != null)
                                    selectedValue = savedElement.FieldElementID.ToString();
                            }
                            else if (rblRadioButtonListDefault.SelectedValue != null)
                            {
                                selectedValue = rblRadioButtonListDefault.SelectedValue;
                            }

                            rblRadioButtonListDefault.Items.Clear();
                            odsMultiControlElements.SelectParameters[0].DefaultValue = customFieldId.ToString();
                            odsMultiControlElements.SelectParameters[1].DefaultValue = "";
                            rblRadioButtonListDefault.DataSourceID = Resources.StringTable.GetString(42);
                            rblRadioButtonListDefault.DataTextField = Resources.StringTable.GetString(92);
                            rblRadioButtonListDefault.DataValueField = Resources.StringTable.GetString(104);
                            rblRadioButtonListDefault.DataBind();
                            gvMultiControlElements.DataBind();

                            if (rblRadioButtonListDefault.Items.FindByValue(selectedValue) != null)
                                rblRadioButtonListDefault.SelectedValue = selectedValue;
                            if (rblRadioButtonListDefault.Items.Count > 0)
                                pnlRadioButtonListDefault.Visible = true;
                            break;
                        }
                    case (int)CFControlType.CheckBoxList:
                        {
                            pnlMultiControlElements.Visible = true;
                            // A check box list can have several defaults, so the values are
                            // collected into a list. For example, saved elements 5 and 9 give "5"
                            // and "9"; if element 9 no longer exists after the rebind, only 5 is
                            // checked again.
                            List<string> selectedValues = new List<string>();
                            if (loadSavedSelection)
                            {
                                List<CustomFieldsController.CustomFieldMultiElement> savedElements = CustomFieldsDB.GetSelectedMultiControlsElements(currentField.CustomFieldID);
                                // A null result from the lookup simply leaves no saved selection.
                                if (savedElements != null)
                                {
                                    foreach (CustomFieldsController.CustomFieldMultiElement savedElement in savedElements)
                                        selectedValues.Add(savedElement.FieldElementID.ToString());
                                }
                            }
                            else if (cblCheckBoxListDefault.Items.Count > 0)
                            {
                                // On the first bind the list has no items, so this loop
                                // contributes nothing and the defaults start empty.
                                foreach (ListItem item in cblCheckBoxListDefault.Items)
                                {
                                    if (item.Selected)
                                        selectedValues.Add(item.Value);
                                }
                            }

                            cblCheckBoxListDefault.Items.Clear();
                            odsMultiControlElements.SelectParameters[0].DefaultValue = customFieldId.ToString();
                            odsMultiControlElements.SelectParameters[1].DefaultValue = "";
                            cblCheckBoxListDefault.DataSourceID = Resources.StringTable.GetString(42);
                            cblCheckBoxListDefault.DataTextField = Resources.StringTable.GetString(92);
                            cblCheckBoxListDefault.DataValueField = Resources.StringTable.GetString(104);
                            cblCheckBoxListDefault.DataBind();
                            gvMultiControlElements.DataBind();

                            foreach (string value in selectedValues)
                            {
                                // FindByValue returns null for values that are no longer bound,
                                // and those are skipped instead of throwing.
                                ListItem item = cblCheckBoxListDefault.Items.FindByValue(value);
                                if (item != null)
                                    item.Selected = true;
                            }
                            if (cblCheckBoxListDefault.Items.Count > 0)
                                pnlCheckBoxListDefault.Visible = true;
                            break;
                        }
                }
            }
            catch (Exception exc)
            {
                // The error is logged with the user id and the inherited portal settings and then
                // swallowed, so a failure partway through can leave the default control cleared or
                // only partly bound.
                DataAccess.LogException(exc, "Error in binding the elements of the field", base.UserId, base.PortalSettings);
            }
        }

        /// <summary>
        /// Fills the parent field drop-down with a placeholder followed by the portal's fields of
        /// the given control type, passing the edited field id along to the query. It then resets
        /// the parent element drop-down to a lone disabled placeholder, so no stale element from an
        /// earlier parent stays selectable.
        /// </summary>
        private void BindParentCustomFields(int controlTypeId)
        {
            ddlParentCFSelect.Items.Clear();
            // The placeholder's value is string table entry 36, the same value used as the
            // no-selection default in BindMultiControlElements.
            ddlParentCFSelect.Items.Add(new ListItem(Resources.StringTable.GetString(136), Resources.StringTable.GetString(36)));

            DataSet parentFields = CustomFieldsDB.GetCustomFieldsByControlType(PortalId, controlTypeId, GetCurrentFieldId());
            // Only the first table of the DataSet is read, and with no rows the list holds just
            // the placeholder.
            if (parentFields.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow row in parentFields.Tables[0].Rows)
                {
                    // The text and value columns are read by the names in string table entries 164
                    // and 176.
                    ddlParentCFSelect.Items.Add(new ListItem(row[Resources.StringTable.GetString(164)].ToString(), row[Resources.StringTable.GetString(176)].ToString()));
                }
            }

            ddlSelectPerentElement.Items.Clear();
            ddlSelectPerentElement.Items.Add(new ListItem(Resources.StringTable.GetString(206), Resources.StringTable.GetString(36)));
            ddlSelectPerentElement.Enabled = false;
        }

        /// <summary>
        /// Builds list items for the elements of a field, headed by a placeholder (text from entry
        /// 238, value from entry 36), with one item per element carrying its text and id. For
        /// example, elements 3 "Red" and 4 "Blue" give the placeholder, ("Red", "3") and ("Blue",
        /// "4"). The order is whatever GetMultiControlsElementsLoc returns.
        /// </summary>
        private List<ListItem> GetLocalizedElementItems(int customFieldId)
        {
            List<ListItem> items = new List<ListItem>();
            items.Add(new ListItem(Resources.StringTable.GetString(238), Resources.StringTable.GetString(36)));

            // The second argument is passed as an empty string, as the second select parameter is
            // in BindMultiControlElements.
            List<CFMultiElementInfo> elements = CustomFieldsDB.GetMultiControlsElementsLoc(customFieldId, "");
            if (elements.Count > 0)
            {
                foreach (CFMultiElementInfo element in elements)
                    items.Add(new ListItem(element.Text, element.FieldElementID.ToString()));
            }
            return items;
        }

        #endregion
    }
}
