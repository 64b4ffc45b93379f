/*
 * Runs the page lifecycle of the custom field administration page and supplies helpers for
 * currency, culture and child/parent element lists. Page_Init loads portal and module settings,
 * picks the resource file, sets CurrentPageType from the "mmid" query value and builds language
 * items from the portal locales. Page_Load reads that page type to switch panels, localizes grid
 * headers and titles, copies the query string into QueryParameters and loads the field being
 * edited. OnPreRender runs after postback handlers, so it hides empty or inapplicable panels based
 * on the final control state and registers the date picker styles and scripts. DatePickerCulture,
 * set in Page_Init, is only consumed in OnPreRender.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DotNetNuke.Services.Localization;
using System.Data;
using EvriRen.Modules.LanraVexnews.Library;

namespace EvriRen.Modules.LanraVexNews.CustomFields.Administration
{

    public partial class CustomFieldsManager : AdminModuleBase
    {

        /// <summary>
        /// Returns an empty list when the database has no currencies, so no placeholder item is
        /// added in that case. Otherwise the first item is the "Select currency" prompt with value
        /// ZERO, followed by one numbered item per currency; for example, two currencies give three
        /// items labelled "Select currency", "1. Code: ..." and "2. Code: ...".
        /// </summary>
        private List<ListItem> GetCurrencyListItems()
        {
            //Builds currency list
            List<ListItem> _currencyList = new List<ListItem>();
            List<FieldsCurrency> currencyList = CustomFieldsDB.CurrencyList();
            if (currencyList.Count > 0)
            {
                // Only numbers the visible labels; the item value is the currency code itself, and
                // only the label trims it.
                int counter = 1;
                _currencyList.Add(
                    new ListItem("Select currency", ZERO));

                foreach (FieldsCurrency fieldCurrency in currencyList)
                {
                    _currencyList.Add(
                        new ListItem(
                                counter + ". Code: " + fieldCurrency.ACode.Trim() + ", Currency: " + fieldCurrency.Currency + ""
                                ,
                                fieldCurrency.ACode
                            ));
                    counter = counter + 1;
                }
            }
            return _currencyList;
        }

        /// <summary>
        /// Pushes the current field id and the two parent filters into the element data source,
        /// then rebinds the grid. The parameters must be set before DataBind, or the grid would
        /// query with stale values.
        /// </summary>
        private void BindChildParentElements()
        {
            odsChildeParentElements.SelectParameters[0].DefaultValue = GetCurrentFieldId().ToString();

            // An empty selection and an explicit ZERO both map to ZERO, so the data source always
            // receives a numeric filter even before the dropdown has items.
            if (string.IsNullOrEmpty(ddlFilterByCFParentID.SelectedValue))
                odsChildeParentElements.SelectParameters[1].DefaultValue = ZERO;
            else if (ddlFilterByCFParentID.SelectedValue == ZERO)
                odsChildeParentElements.SelectParameters[1].DefaultValue = ZERO;
            else
                odsChildeParentElements.SelectParameters[1].DefaultValue = ddlFilterByCFParentID.SelectedValue;

            if (string.IsNullOrEmpty(ddlFilterByCFELParentID.SelectedValue))
                odsChildeParentElements.SelectParameters[2].DefaultValue = ZERO;
            else if (ddlFilterByCFELParentID.SelectedValue == ZERO)
                odsChildeParentElements.SelectParameters[2].DefaultValue = ZERO;
            else
                odsChildeParentElements.SelectParameters[2].DefaultValue = ddlFilterByCFELParentID.SelectedValue;

            // The default-value dropdown shares the same data source, so it offers exactly the
            // elements the grid lists under the same filters.
            ddlDropDownListDefault.DataSourceID = "odsChildeParentElements";

            gvChildeParentElements.DataBind();

        }

        /// <summary>
        /// Produces a list of cultures that format the given currency.
        /// </summary>
        /// <returns></returns>
        private List<ListItem> GetCulturesForCurrency(string isoCurrencySymbol)
        {
            // Scans specific and installed Win32 cultures, keeps those whose region uses the given
            // ISO currency code, and labels each with a sample amount formatted in that culture.
            // For example, "USD" yields entries such as "en-US, $100.00" with value "en-US".
            List<ListItem> result = new List<ListItem>();

            CultureInfo[] CInfoList = CultureInfo.GetCultures(CultureTypes.SpecificCultures | CultureTypes.InstalledWin32Cultures);

            // A fixed sample amount of 100 used only for the preview text; it is never
            // incremented.
            int counter = 100;

            string cultureType = string.Empty;
            foreach (CultureInfo cInfo in CInfoList)
            {
                // RegionInfo cannot be built from the invariant or neutral cultures, so these are
                // filtered out before the constructor call.
                if (!cInfo.Equals(CultureInfo.InvariantCulture))
                {
                    cultureType = cInfo.CultureTypes.ToString();
                    if (!cultureType.Contains(CultureTypes.NeutralCultures.ToString()))
                    {
                        RegionInfo regionInfo = new RegionInfo(cInfo.Name);

                        // The Contains check keeps out a second item with identical text and
                        // value.
                        if (isoCurrencySymbol == regionInfo.ISOCurrencySymbol)
                            if (!result.Contains(new ListItem(cInfo.Name + ", " + String.Format(CultureInfo.CreateSpecificCulture(cInfo.Name), "{0:C}", counter), cInfo.Name)))
                                result.Add(new ListItem(cInfo.Name + ", " + String.Format(CultureInfo.CreateSpecificCulture(cInfo.Name), "{0:C}", counter), cInfo.Name));
                    }
                }
            }

            // Lithuanian litas gets an extra hand-built lt-LT entry. A new CultureInfo instance is
            // writable, so its NumberFormat can be changed.
            if (isoCurrencySymbol == "LTL")
            {
                CultureInfo cInfo = new CultureInfo("lt-LT");
                cInfo.NumberFormat.CurrencySymbol = "Lt"; // Custom Currency symbol
                // Pattern 1 places the symbol directly after the number with no space, so the
                // preview reads roughly "100,00Lt".
                cInfo.NumberFormat.CurrencyPositivePattern = 1;

                result.Add(new ListItem(cInfo.Name + ", " + String.Format(cInfo, "{0:C}", counter), cInfo.Name));
            }

            return result;
        }


        /// <summary>
        /// Runs before Page_Load. It must load the module settings first, because the resource file
        /// lookup below needs their CustomResxFolder.
        /// </summary>
        protected void Page_Init()
        {
            //check to see if this is an add or edit page

            var settings = new SettingsController();
            this.SetPortalSettings(settings.GetPortalSettings(base.PortalId));
            this.SetModuleSettings(settings.GetModuleSettings(this.GetPortalSettings(), base.ModuleId));

            //Look to other possible local resource file
            base.LocalResourceFile = FrameworkHelpers.LocalizationHelper.GetResxFile(base.LocalResourceFile, this.GetModuleSettings().CustomResxFolder);

            // "1" means add and any other value means edit. When "mmid" is absent, CurrentPageType
            // keeps whatever value it already had.
            if (Request.QueryString["mmid"] != null)
            {
                switch (Request.QueryString["mmid"].ToString())
                {
                    case "1":
                        CurrentPageType = PageType.Add;
                        break;

                    case "2":
                        CurrentPageType = PageType.Edit;
                        break;

                    default:
                        CurrentPageType = PageType.Edit;
                        break;
                }
            }

            this.SetLocales(new LocaleController().GetLocales(PortalId));

            // Multi-language mode requires more than one portal locale; with a single locale,
            // neither DatePickerCulture nor LanguageItems is touched.
            IsMultiLanguage = (this.GetLocales().Count > 1);

            if (IsMultiLanguage)
            {
                // DatePickerCulture is set only when the thread culture differs from the portal
                // default; otherwise it keeps its prior value for LoadDatePicker.
                if (PortalSettings.DefaultLanguage != System.Threading.Thread.CurrentThread.CurrentCulture.Name)
                    DatePickerCulture = System.Threading.Thread.CurrentThread.CurrentCulture.Name;

                // The default language is left out of LanguageItems because its text is edited in
                // the main fields.
                foreach (Locale l in this.GetLocales().Values)
                {
                    //Don't load default setting because basic information will be filled there
                    if (PortalSettings.DefaultLanguage != l.Code)
                        LanguageItems.Add(new ListItem(l.Text, l.Code));

                }
            }

        }

        protected void Page_Load(object sender, EventArgs e)
        {

            try
            {
                AdminNoSkinUrl = (this.GetPortalSettings() != null ? this.GetPortalSettings().UseAdminNoSkinUrl : false);

                // The add page shows the type selection panel; every other page type shows the
                // list of existing fields.
                if (CurrentPageType == PageType.Add)
                {
                    pnlMainSelect.Visible = true;
                    pnlFieldsList.Visible = false;
                }
                else
                {
                    pnlMainSelect.Visible = false;
                    pnlFieldsList.Visible = true;
                }

                this.liAdminNavigation.Text = base.GetCustomFieldMainNavigation(Request, AdminNoSkinUrl);

                GridViewHelper.LocalizeHeaderColumns(this.gvListOfCustomFields, base.LocalResourceFile);
                GridViewHelper.LocalizeHeaderColumns(this.gvMultiControlElements, base.LocalResourceFile);
                GridViewHelper.LocalizeHeaderColumns(this.gvChildeParentElements, base.LocalResourceFile);
                GridViewHelper.LocalizeHeaderColumns(this.gvOrderByItems, base.LocalResourceFile);

                titleCreateNEWCF = Localization.GetString("titleCreateNEWCF", base.LocalResourceFile);
                titleUpdateCF = Localization.GetString("titleUpdateCF", base.LocalResourceFile);
                titleExistingCF = Localization.GetString("titleExistingCF", base.LocalResourceFile);
                titleControlBasicSetup = Localization.GetString("titleControlBasicSetup", base.LocalResourceFile);
                titleControlLabelOptions = Localization.GetString("titleControlLabelOptions", base.LocalResourceFile);
                titleValidation = Localization.GetString("titleValidation", base.LocalResourceFile);
                titleOtherOptions = Localization.GetString("titleOtherOptions", base.LocalResourceFile);
                titleOfControle = Localization.GetString("titleOfControle", base.LocalResourceFile);
                searchableOptions = Localization.GetString("searchableOptions", base.LocalResourceFile);
                orderableTitle = Localization.GetString("orderableTitle", base.LocalResourceFile);
                specificOptions = Localization.GetString("specificOptions", base.LocalResourceFile);

                // Keys and values are lowercased, so later lookups such as "mmid" and "cfid" match
                // regardless of URL casing. A null key, as from a bare "?flag" segment, is
                // skipped. Two keys that differ only in case make Add throw, which lands in the
                // catch below and skips the remaining steps.
                NameValueCollection query = HttpUtility.ParseQueryString(Request.QueryString.ToString());
                this.QueryParameters = new Dictionary<string, string>(query.Count);

                foreach (String key in query.AllKeys.Where(k => k != null))
                {
                    this.QueryParameters.Add(key.ToLower(), query.Get(key).ToLower());
                }

                int cfid = 0;

                // The field is loaded from the URL only on the first GET of an edit page with a
                // numeric cfid. On postbacks cfid stays 0, so the next block reloads it instead.
                if (!IsPostBack
                    && this.QueryParameters.ContainsKey("mmid") && this.QueryParameters["mmid"] == "2"
                    && this.QueryParameters.ContainsKey("cfid")
                    && int.TryParse(this.QueryParameters["cfid"], out cfid))
                    this.LoadCustomField(cfid);

                // Refreshes currentField from the stored field id whenever nothing was loaded from
                // the query string, keeping it current across postbacks.
                if (cfid == 0 && GetCurrentFieldId() != 0)
                {
                    currentField.CustomFieldID = GetCurrentFieldId(); 
                    currentField = CustomFieldsDB.GetCustomField(GetCurrentFieldId());
                }

                // The second parameter receives the literal text "null", not a null value.
                odsListOfCustomFields.SelectParameters[0].DefaultValue = base.PortalId.ToString();
                odsListOfCustomFields.SelectParameters[1].DefaultValue = "null";

            }
            catch (Exception exc)
            {
                // Any failure above is only logged with its message and inner exception; the page
                // still goes on to render.
                DataAccess.LogMessage("edsNews DefaultNews failed to load." +
                    @"<br /> <b>Error: " + exc.Message +
                    @"<br />Inner Error: " + exc.InnerException +
                    @"<br />", "Load", base.UserId, base.ModuleId, base.PortalSettings);
            }
        }
        /// <summary>
        /// Runs after postback event handlers, so the visibility rules below see the final grid and
        /// list contents for this request.
        /// </summary>
        protected override void OnPreRender(EventArgs e)
        {
            //-- Control visiblity seettings AFTER Postbacks
            if (gvListOfCustomFields.Rows.Count == 0)
                ddlgvListOfCustomFieldsPageSize.Visible = false;

            //empty??? or "select item" only
            if (ddlDropDownListDefault.Items.Count == 0 || (ddlDropDownListDefault.Items.Count == 1 && ddlDropDownListDefault.SelectedValue == ZERO))
                pnlDropDownListDefault.Visible = false;

            if (cblCheckBoxListDefault.Items.Count == 0)
                pnlCheckBoxListDefault.Visible = false;

            if (rblRadioButtonListDefault.Items.Count == 0)
                pnlRadioButtonListDefault.Visible = false;

            // Multi-element administration and checkbox list options need a saved field, so they
            // stay hidden until a field id exists.
            if (GetCurrentFieldId() == 0)
            {
                pnlNormalMultiElementsAdministration.Visible = false;
                pnlCBLOtherOptions.Visible = false;
            }

            if (CurrentPageType == PageType.Add)
                pnlFieldsList.Visible = false;

            // A disabled type dropdown means an existing field is being edited, so the edit
            // variant of the title is used.
            if (!ddlFieldType.Enabled)
                titleCreateNEWCF = Localization.GetString("titleCreateNEWCF_edit", base.LocalResourceFile);

            // Both rows are reset to visible on every request; only the search panel branch hides
            // them again.
            rowOptionIsHidden.Visible = true;
            pnlValidation.Visible = true;
            //set orderable options visibility
            if (ddlFieldType.SelectedValue == FIELD_TYPES[(int)CFFieldType.TextBox].ToString()
                && !string.IsNullOrEmpty(ddlTextBoxType.SelectedValue))
            {
                // Among text box control types, only TextBox, DateTime, Money, Integer and Decimal
                // offer ordering. The search panel branch leaves pnlOrderable as it already was.
                switch ((CFControlType)Convert.ToInt16(ddlTextBoxType.SelectedValue))
                {
                    case CFControlType.TextBox:
                    case CFControlType.DateTime:
                    case CFControlType.Money:
                    case CFControlType.Integer:
                    case CFControlType.Decimal:
                        pnlOrderable.Visible = true;
                        break;
                    default:
                        pnlOrderable.Visible = false;
                        break;
                }
            }
            else if (ddlFieldType.SelectedValue == FIELD_TYPES[(int)CFFieldType.SearchPanel].ToString()
                     && !string.IsNullOrEmpty(ddlSearchFields.SelectedValue))
            {
                rowOptionIsHidden.Visible = false;
                pnlValidation.Visible = false;
            }
            else
                pnlOrderable.Visible = false;

            // The CSS list panel is shown only while no field is selected.
            if (GetCurrentFieldId() != 0)
                pnlFieldsListcss.Visible = false;
            else
                pnlFieldsListcss.Visible = true;

            EvriRen.Modules.LanraVexNews.ResourceManager resources = new EvriRen.Modules.LanraVexNews.ResourceManager(this.Page);
            resources.RegisterStyleSheet("~/DesktopModules/" + base._RootPath + "/jquery/DatePicker/skins/Black/picker/calendarDate-picker.css");
            resources.RegisterStyleSheet("~/DesktopModules/" + base._RootPath + "/jquery/DatePicker/skins/Black/picker/bootstrap.css");
            resources.RegisterStyleSheet("~/DesktopModules/" + base._RootPath + "/jquery/DatePicker/skins/Black/picker/style.css");
            edsJquery.loadEdsJquery(this.Page, this.ControlPath);
            resources.RegisterScript("~/DesktopModules/" + base._RootPath + "/jquery/DatePicker/skins/Black/picker/jquery.calendarDatePicker.js");
            resources.RegisterScript("~/DesktopModules/" + base._RootPath + "/jquery/DatePicker/skins/Black/picker/jqueryDatePicker.min.js");
            resources.RegisterScript("~/DesktopModules/" + base._RootPath + "/jquery/DatePicker/skins/Black/picker/jqueryDatePick.min.js");
            resources.RegisterScript("~/DesktopModules/" + base._RootPath + "/jquery/accesibleJqueryDatePicker/javascripts/Datepickercontrol.js");

            // Passes DatePickerCulture, which is set only on multi-language portals whose current
            // culture differs from the default.
            resources.LoadDatePicker(this.ControlPath, DatePickerCulture);

            // The date format comes from the thread culture's short date pattern, lowercased. For
            // example, en-US "M/d/yyyy" becomes "m/d/yyyy" in the picker options.
            if (!string.IsNullOrEmpty(ddlTextBoxType.SelectedValue)
                && Convert.ToInt16(ddlTextBoxType.SelectedValue) == (int)CFControlType.DateTime)
            {
                IncludeJavaScript = @"jQuery(document).ready(function($) {
                        $('#" + tbxDefaultValue.ClientID + @"').datepicker({ dateFormat: '" + System.Threading.Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortDatePattern.ToLower() + @"',  inline: true });
                        });";

                // The from/to pickers are added only when the manual range panel is visible, and
                // they are appended after the default value picker.
                if (pnlRangeSearchFromToManual.Visible)
                {
                    IncludeJavaScript = IncludeJavaScript
                        + @" jQuery(document).ready(function($) {
                        $('#" + tbxFromValue.ClientID + @"').datepicker({ dateFormat: '" + System.Threading.Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortDatePattern.ToLower() + @"',  inline: true });
                        });";

                    IncludeJavaScript = IncludeJavaScript
                        + @" jQuery(document).ready(function($) {
                        $('#" + tbxToValue.ClientID + @"').datepicker({ dateFormat: '" + System.Threading.Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortDatePattern.ToLower() + @"',  inline: true });
                        });";
                }
            }
            else if (ddlFieldType.SelectedValue == FIELD_TYPES[(int)CFFieldType.SearchPanel].ToString()
                     && !string.IsNullOrEmpty(ddlSearchFields.SelectedValue)
                     && Convert.ToInt16(ddlSearchFields.SelectedValue) == (int)CFControlType.SearchField_NewsAuthorsOrGroups)
            {
                // Assignment replaces any earlier script and exposes the tree view's client id to
                // the page script as treeDispose.
                IncludeJavaScript = " var treeDispose = \"" + tvAuthorAndGroupSelection.ClientID + "\"; ";
            }

            //update buttons
            liTopAdminNavigation.Text = EvriRen.Modules.LanraVexNews.AdminTopButtons.GenerateHTML(
                PortalSettings
                , ModuleId
                , TabId
                , UserInfo
                , true
                , true
                , false
                , string.Empty
                , base._ControlPath
                ,(this.GetPortalSettings() != null ? this.GetPortalSettings().UseAdminNoSkinUrl : false)
                ,this.GetModuleSettings().CustomResxFolder);
        }
    }
}
