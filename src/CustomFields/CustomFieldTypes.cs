namespace EvriRen.Modules.LanraVexNews.CustomFields
{
    /// <summary>
    /// Kind of custom field, the value of the field type list (ddlFieldType).
    /// The administration files name the same kinds in several families.
    /// </summary>
    public enum CFFieldType
    {
        FieldsSelectList = 0,
        TextBox = 1, String = 1, Textbox = 1,
        BooleanControl = 2, Boolean = 2, CheckBox = 2,
        MultiControls = 3, MultiControl = 3, MultiSelectFields = 3,
        Portal = 4, PortalSpecific = 4,
        SearchFields = 5, SpecialData = 5, SearchPanel = 5,
        Special = 6, CustomFiled = 6, Container = 6
    }

    /// <summary>
    /// Control of a custom field, stored as ControlTypeID: text boxes below DropDownCalendarpicker,
    /// the check box below 20, multi-choice controls 20 to 24, the container, search fields from SearchPanelPart.
    /// </summary>
    public enum CFControlType
    {
        // text boxes
        TextBox = 1, Number = 1, htmlTextBox = 1,
        TextEditor = 2, RichTextBox = 2, HtmlEditor = 2,
        Integer = 3, TextBoxInteger = 3, NumberIntRange = 3, dateRange = 3, Short_Integer = 3,
        Decimal = 4, TextBoxDecimal = 4, NumberRange = 4, decimalRange = 4,
        Money = 5, TextBoxMoney = 5, Currency = 5, currencyRange = 5,
        MultiEmail = 6, EmailAddress = 6, Hyperlink = 6, hyperLink = 6,
        Link = 7, HyperLink = 7,
        TextArea = 8, CFInformation = 8,
        DataTime = 9, DateTimePicker = 9, DateSearchRange = 9, date = 9, DateTime = 9,
        Image = 10,
        File = 11,
        CFHidden = 12,
        DropDownCalendarpicker = 13,
        // check box
        Boolean = 14, CheckBox = 14,
        // multi-choice controls
        DropDownList = 20, MC_DropdownList = 20,
        RadioButtonList = 21, MC_RadioButtonList = 21, MultiSelectBox = 21, cblPlusSearch = 21,
        DropDownListText = 22,
        CheckBoxList = 23, MC_CheckBoxList = 23, MC_MultiSelect = 23, MultiCheckboxes = 23, checklist = 23,
        SQLdatasource = 24,
        // upload field
        Special = 25, UploadAttachments = 25, file = 25, Container = 25,
        // types of the news module that this screen does not create
        Label = 40, Address = 41, Time = 42, CurrencySearchRange = 43, CurrencyWithListUnitSearchRange = 44,
        NumberSearchRange = 45, DateTimeSearchRange = 46, Switch = 47, Options = 48, RadioButtonOptions = 49,
        DropDownListOptions = 50, YouTubeVideo = 51, YouTubeVideoList = 52, HyperlinkList = 53, PrivateHTMLEditor = 54,
        // search panel fields
        SearchPanelPart = 300, SearchField_NewsCategories = 300, NewsCategories = 300,
        SearchField_NewsAuthorsOrGroups = 301, NewsAuthors = 301,
        SearchField_NewsDates = 302, NewsDate = 302, Date = 302, dateNewsChange = 302,
        SearchField_GeneralSearch = 303, NewsSearchField = 303, SingleLineTextBox = 303, searchField = 303,
        SearchField_NewsSortField = 304, SortField = 304
    }

    /// <summary>
    /// Standard news fields an order-by item can sort by.
    /// </summary>
    public enum SystemOrderBy
    {
        DateCreated = 1,
        DatePublished = 2,
        DateUpdated = 3,
        NewsTitle = 4,
        AuthorName = 5,
        CategoryName = 6,
        NumberOfComments = 7,
        Views = 8,
        Rating = 9,
        NumberOfVotes = 10,
        ArticleOrder = 11
    }
}
