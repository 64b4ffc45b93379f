-- Schema of the LanraVexNews custom fields (SQLite), with the news module's tables that the
-- custom fields administration reads.

CREATE TABLE IF NOT EXISTS LanraVexNews_CustomFields (
    CustomFieldID INTEGER PRIMARY KEY AUTOINCREMENT,
    PortalID INTEGER NOT NULL,
    ControlTypeID INTEGER NOT NULL,
    Name TEXT NOT NULL,
    Token TEXT NOT NULL,
    IsPublished INTEGER NOT NULL DEFAULT 1,
    IsHidden INTEGER NOT NULL DEFAULT 0,
    IsSearchable INTEGER NOT NULL DEFAULT 0,
    ShowLabel INTEGER NOT NULL DEFAULT 1,
    IsOrderable INTEGER NOT NULL DEFAULT 0,
    LabelValue TEXT,
    LabelHelp TEXT,
    IsRequired INTEGER NOT NULL DEFAULT 0,
    ValidationType INTEGER NOT NULL DEFAULT 0,
    RegularExpression TEXT,
    ValidationErrorMsg TEXT,
    ValidationFocusOnError INTEGER NOT NULL DEFAULT 1,
    ShowAllMultiElements INTEGER NOT NULL DEFAULT 0,
    DefText TEXT,
    DefRichText TEXT,
    DefInteger INTEGER,
    DefDecimal TEXT,
    DefDtime TEXT,
    DefBool INTEGER NOT NULL DEFAULT 0,
    ACode TEXT,
    DisplayFormat TEXT,
    IsChilde INTEGER NOT NULL DEFAULT 0,
    IsParent INTEGER NOT NULL DEFAULT 0,
    CommonDataID INTEGER,
    SearchLogicalOperator INTEGER NOT NULL DEFAULT 0,
    Options TEXT,
    RangeSource INTEGER,
    FromValue TEXT,
    ToValue TEXT
);

-- elements of the multi-choice fields; ParentElementID is the element of the parent field
CREATE TABLE IF NOT EXISTS LanraVexNews_CFMultiElements (
    FieldElementID INTEGER PRIMARY KEY AUTOINCREMENT,
    CustomFieldID INTEGER NOT NULL REFERENCES LanraVexNews_CustomFields (CustomFieldID),
    ParentElementID INTEGER REFERENCES LanraVexNews_CFMultiElements (FieldElementID),
    IsParent INTEGER NOT NULL DEFAULT 0,
    Text TEXT NOT NULL,
    IsSelected INTEGER NOT NULL DEFAULT 0,
    Position INTEGER NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS LanraVexNews_CFFieldLocalization (
    CustomFieldID INTEGER NOT NULL,
    LanguageCode TEXT NOT NULL,
    LabelValue TEXT,
    LabelHelp TEXT,
    ValidationErrorMsg TEXT,
    PRIMARY KEY (CustomFieldID, LanguageCode)
);

CREATE TABLE IF NOT EXISTS LanraVexNews_CFElementLocalization (
    FieldElementID INTEGER NOT NULL,
    LanguageCode TEXT NOT NULL,
    Text TEXT NOT NULL,
    PRIMARY KEY (FieldElementID, LanguageCode)
);

CREATE TABLE IF NOT EXISTS LanraVexNews_CFOrderByItems (
    Id INTEGER PRIMARY KEY AUTOINCREMENT,
    CustomFieldID INTEGER NOT NULL,
    Name TEXT NOT NULL,
    CfIdOrderable INTEGER,
    SysIdOrderable INTEGER,
    SortOrder TEXT NOT NULL,
    Position INTEGER NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS LanraVexNews_CFOrderByItemLocalization (
    OrderByItemID INTEGER NOT NULL,
    LanguageCode TEXT NOT NULL,
    Name TEXT NOT NULL,
    PRIMARY KEY (OrderByItemID, LanguageCode)
);

CREATE TABLE IF NOT EXISTS LanraVexNews_CFSearchCategories (CustomFieldID INTEGER NOT NULL, CategoryID INTEGER NOT NULL);
CREATE TABLE IF NOT EXISTS LanraVexNews_CFSearchAuthors (CustomFieldID INTEGER NOT NULL, UserID INTEGER NOT NULL);
CREATE TABLE IF NOT EXISTS LanraVexNews_CFSearchAuthorGroups (CustomFieldID INTEGER NOT NULL, GroupID INTEGER NOT NULL);

CREATE TABLE IF NOT EXISTS LanraVexNews_Currencies (ACode TEXT PRIMARY KEY, Currency TEXT NOT NULL);
CREATE TABLE IF NOT EXISTS LanraVexNews_PortalBaseCurrency (PortalID INTEGER PRIMARY KEY, ACodeBase TEXT NOT NULL);

CREATE TABLE IF NOT EXISTS LanraVexNews_CFFileUploads (
    FileID INTEGER PRIMARY KEY AUTOINCREMENT,
    CustomFieldID INTEGER NOT NULL,
    ArticleID INTEGER NOT NULL,
    FileName TEXT NOT NULL
);

-- the news module's categories, authors and author groups
CREATE TABLE IF NOT EXISTS LanraVexNews_Categories (
    CategoryID INTEGER PRIMARY KEY AUTOINCREMENT,
    PortalID INTEGER NOT NULL,
    ParentCategoryID INTEGER,
    Title TEXT NOT NULL,
    Position INTEGER NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS LanraVexNews_AuthorGroups (
    GroupID INTEGER PRIMARY KEY AUTOINCREMENT,
    PortalID INTEGER NOT NULL,
    GroupName TEXT NOT NULL
);
CREATE TABLE IF NOT EXISTS LanraVexNews_Authors (
    UserID INTEGER PRIMARY KEY,
    PortalID INTEGER NOT NULL,
    DisplayName TEXT NOT NULL,
    GroupID INTEGER REFERENCES LanraVexNews_AuthorGroups (GroupID)
);
