/*
 * Plain data classes with no logic beyond one alias property: a portal's custom field definition
 * with its label, validation, typed default values, search and range settings, plus multi-choice
 * elements, uploaded file names, currencies and sort items. Nothing here loads or saves them;
 * callers fill and read the properties. Only IsPublished and ShowLabel start at something other
 * than their type's default.
 */
using System;
using System.Xml.Linq;

namespace EvriRen.Modules.LanraVexNews.CustomFields
{
    /// <summary>
    /// The outer class has no members of its own and only holds the two nested types.
    /// </summary>
    public class CustomFieldsController
    {
        /// <summary>
        /// A custom field that news articles of a portal carry.
        /// </summary>
        public class CustomField
        {
            public int CustomFieldID { get; set; }
            public int PortalID { get; set; }
            public int ControlTypeID { get; set; }
            public string Name { get; set; }
            public string Token { get; set; }
            /// <summary>
            /// New fields start published and with a visible label, unlike every other flag here,
            /// which starts false.
            /// </summary>
            public bool IsPublished { get; set; } = true;
            public bool IsHidden { get; set; }
            public bool IsSearchable { get; set; }
            public bool ShowLabel { get; set; } = true;
            public bool IsOrderable { get; set; }
            public string LabelValue { get; set; }
            public string LabelHelp { get; set; }
            public bool IsRequired { get; set; }
            public int ValidationType { get; set; }
            public string RegularExpression { get; set; }
            public string ValidationErrorMsg { get; set; }
            public bool ValidationFocusOnError { get; set; }
            public bool ShowAllMultiElements { get; set; }
            public string DefText { get; set; }
            public string DefRichText { get; set; }
            /// <summary>
            /// The three typed defaults stay null unless set, while DefBool below cannot be unset
            /// and reads false.
            /// </summary>
            public int? DefInteger { get; set; }
            public decimal? DefDecimal { get; set; }
            public DateTime? DefDtime { get; set; }
            public bool DefBool { get; set; }
            public string ACode { get; set; }
            public string DisplayFormat { get; set; }
            public bool IsChilde { get; set; }
            public bool IsParent { get; set; }
            public int? CommonDataID { get; set; }
            public byte SearchLogicalOperator { get; set; }
            /// <summary>
            /// Holds an XML document rather than typed properties, so its layout is whatever the
            /// reader and writer agree on.
            /// </summary>
            public XDocument Options { get; set; }
            /// <summary>
            /// A nullable bool, so it has three states: null, true and false.
            /// </summary>
            public bool? RangeSource { get; set; }
            public string FromValue { get; set; }
            public string ToValue { get; set; }
        }

        /// <summary>
        /// An element (choice) of a multi-choice custom field.
        /// </summary>
        public class CustomFieldMultiElement
        {
            /// <summary>
            /// Carries only the element ID, unlike CFMultiElementInfo below, which also has the
            /// field, text, position and child flag.
            /// </summary>
            public int FieldElementID { get; set; }
        }
    }

    public class CFMultiElementInfo
    {
        public int FieldElementID { get; set; }
        public int CustomFieldID { get; set; }
        public string Text { get; set; }
        public int Position { get; set; }
        public bool HasChildes { get; set; }
    }

    public class CFMultiElementShort
    {
        public int FieldElementID { get; set; }
        public int CustomFieldID { get; set; }
        public string Text { get; set; }
    }

    public class CFFileUploadInfo
    {
        public int ArticleID { get; set; }
        public string FileName { get; set; }
    }

    public class FieldsCurrency
    {
        public string ACode { get; set; }
        public string Currency { get; set; }
    }

    public class CurrencyBaseSettings
    {
        public string ACodeBase { get; set; }
    }

    public class OrderByItem
    {
        public int Id { get; set; }
        /// <summary>
        /// A read-only alias that returns Id, so setting Id changes both.
        /// </summary>
        public int OrderByItemId { get { return Id; } }
        public int CustomFieldID { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Both links are nullable, so an item can point at a custom field, a system field, both or
        /// neither.
        /// </summary>
        public int? CfIdOrderable { get; set; }
        public int? SysIdOrderable { get; set; }
        public string SortOrder { get; set; }
        public string OrderByDefinition { get; set; }
    }

    public class CustomFieldItem
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
