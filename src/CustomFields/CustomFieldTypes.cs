namespace EvriRen.Modules.LanraVexNews.CustomFields
{
    /// <summary>
    /// Kind of custom field, the value of the field type list (ddlFieldType).
    /// </summary>
    public enum CFFieldType
    {
        /// <summary>
        /// The numbers are compared with the item values of the field type list, so each member
        /// must keep its number.
        /// </summary>
        FieldsSelectList = 0,
        TextBox = 1,
        CheckBox = 2,
        MultiControl = 3,
        PortalSpecific = 4,
        SearchPanel = 5,
        Special = 6
    }

    /// <summary>
    /// Control of a custom field, stored as ControlTypeID: text boxes below DropDownCalendarpicker,
    /// the check box below 20, multi-choice controls 20 to 24, the upload field, search fields from SearchPanelPart.
    /// </summary>
    public enum CFControlType
    {
        // text boxes
        TextBox = 1,
        /// <summary>
        /// These numbers are stored as ControlTypeID, so existing members must keep them; the
        /// ranges in the summary depend on this numbering.
        /// </summary>
        RichTextBox = 2,
        Integer = 3,
        Decimal = 4,
        Money = 5,
        EmailAddress = 6,
        Link = 7,
        TextArea = 8,
        DateTime = 9,
        Image = 10,
        File = 11,
        CFHidden = 12,
        /// <summary>
        /// Last text box type. The check box follows at 14, and 15 to 19 are unused.
        /// </summary>
        DropDownCalendarpicker = 13,
        // check box
        CheckBox = 14,
        // multi-choice controls
        DropDownList = 20,
        RadioButtonList = 21,
        DropDownListText = 22,
        CheckBoxList = 23,
        SQLdatasource = 24,
        // upload field
        UploadAttachments = 25,
        // types of the news module that this screen does not create
        Label = 40, Address = 41, Time = 42, CurrencySearchRange = 43, CurrencyWithListUnitSearchRange = 44,
        NumberSearchRange = 45, DateTimeSearchRange = 46, Switch = 47, Options = 48, RadioButtonOptions = 49,
        DropDownListOptions = 50, YouTubeVideo = 51, YouTubeVideoList = 52, HyperlinkList = 53, PrivateHTMLEditor = 54,
        // search panel fields, the first of them at SearchPanelPart
        SearchPanelPart = 300, SearchField_NewsCategories = 300,
        /// <summary>
        /// SearchPanelPart and SearchField_NewsCategories share the value 300, so turning 300 into
        /// text may give either name; compare by number.
        /// </summary>
        SearchField_NewsAuthorsOrGroups = 301,
        SearchField_NewsDates = 302,
        SearchField_GeneralSearch = 303,
        SearchField_NewsSortField = 304
    }

    /// <summary>
    /// Standard news fields an order-by item can sort by.
    /// </summary>
    public enum SystemOrderBy
    {
        /// <summary>
        /// An order-by item keeps one of these numbers in SysIdOrderable, so the numbers must stay
        /// fixed.
        /// </summary>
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
