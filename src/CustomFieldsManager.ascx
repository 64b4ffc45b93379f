<%@ Control Language="C#" AutoEventWireup="true" Inherits="EvriRen.Modules.LanraVexNews.CustomFields.Administration.CustomFieldsManager" %>
<%@ Register TagPrefix="dnn" Namespace="DotNetNuke.UI.UserControls" Assembly="DotNetNuke" %>
<asp:Literal ID="liTopAdminNavigation" runat="server" />
<asp:Literal ID="liAdminNavigation" runat="server" />

<asp:Panel ID="pnlMainSelect" runat="server" CssClass="LanraVexNewsMainSelect">
    <h2 class="Head"><%= titleCreateNEWCF %></h2>
    <asp:Label ID="lblInfoWhenControlSelected" runat="server" Visible="false" />
    <table class="LanraVexNewsForm">
        <tr>
            <td><asp:Label ID="lblFieldType" runat="server" resourcekey="lblFieldType" AssociatedControlID="ddlFieldType" /></td>
            <td>
                <asp:DropDownList ID="ddlFieldType" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlFieldType_SelectedIndexChanged">
                    <asp:ListItem Value="0" resourcekey="ftSelect">Select field type</asp:ListItem>
                    <asp:ListItem Value="1" resourcekey="ftTextBox">Text box</asp:ListItem>
                    <asp:ListItem Value="2" resourcekey="ftCheckBox">Check box (yes/no)</asp:ListItem>
                    <asp:ListItem Value="3" resourcekey="ftMultiControl">Multiple choice</asp:ListItem>
                    <asp:ListItem Value="5" resourcekey="ftSearchPanel">Search panel field</asp:ListItem>
                    <asp:ListItem Value="6" resourcekey="ftUpload">Upload field</asp:ListItem>
                </asp:DropDownList>
            </td>
        </tr>
    </table>
    <asp:Panel ID="pnlTextBoxData" runat="server" Visible="false">
        <asp:Label ID="lblTextBoxType" runat="server" resourcekey="lblTextBoxType" AssociatedControlID="ddlTextBoxType" />
        <asp:DropDownList ID="ddlTextBoxType" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlTextBoxType_SelectedIndexChanged">
            <asp:ListItem Value="" resourcekey="ctSelect">Select text box type</asp:ListItem>
            <asp:ListItem Value="1" resourcekey="ctTextBox">Text</asp:ListItem>
            <asp:ListItem Value="2" resourcekey="ctRichText">Rich text</asp:ListItem>
            <asp:ListItem Value="3" resourcekey="ctInteger">Whole number</asp:ListItem>
            <asp:ListItem Value="4" resourcekey="ctDecimal">Decimal number</asp:ListItem>
            <asp:ListItem Value="5" resourcekey="ctMoney">Money</asp:ListItem>
            <asp:ListItem Value="6" resourcekey="ctEmail">E-mail address</asp:ListItem>
            <asp:ListItem Value="7" resourcekey="ctLink">Link</asp:ListItem>
            <asp:ListItem Value="9" resourcekey="ctDateTime">Date and time</asp:ListItem>
        </asp:DropDownList>
    </asp:Panel>
    <asp:Panel ID="pnlMultiControlData" runat="server" Visible="false">
        <asp:Label ID="lblMultiControlType" runat="server" resourcekey="lblMultiControlType" AssociatedControlID="ddlMultiControlType" />
        <asp:DropDownList ID="ddlMultiControlType" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlMultiControlType_SelectedIndexChanged">
            <asp:ListItem Value="" resourcekey="ctSelect">Select control</asp:ListItem>
            <asp:ListItem Value="20" resourcekey="ctDropDownList">Drop-down list</asp:ListItem>
            <asp:ListItem Value="21" resourcekey="ctRadioButtonList">Radio button list</asp:ListItem>
            <asp:ListItem Value="23" resourcekey="ctCheckBoxList">Check box list</asp:ListItem>
        </asp:DropDownList>
    </asp:Panel>
    <asp:Panel ID="pnlPortalSpecificData" runat="server" Visible="false">
        <asp:DropDownList ID="ddlPortalSpecificData" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlPortalSpecificData_SelectedIndexChanged">
            <asp:ListItem Value="" resourcekey="ctSelect">Select control</asp:ListItem>
        </asp:DropDownList>
    </asp:Panel>
    <asp:Panel ID="pnlSearchFields" runat="server" Visible="false">
        <asp:Label ID="lblSearchFields" runat="server" resourcekey="lblSearchFields" AssociatedControlID="ddlSearchFields" />
        <asp:DropDownList ID="ddlSearchFields" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlSearchFields_SelectedIndexChanged">
            <asp:ListItem Value="" resourcekey="ctSelect">Select search field</asp:ListItem>
            <asp:ListItem Value="300" resourcekey="ctNewsCategories">News categories</asp:ListItem>
            <asp:ListItem Value="301" resourcekey="ctNewsAuthors">Authors and groups</asp:ListItem>
            <asp:ListItem Value="302" resourcekey="ctNewsDate">News date</asp:ListItem>
            <asp:ListItem Value="303" resourcekey="ctGeneralSearch">General search</asp:ListItem>
            <asp:ListItem Value="304" resourcekey="ctSortField">Sort field</asp:ListItem>
        </asp:DropDownList>
    </asp:Panel>
</asp:Panel>

<asp:Panel ID="pnlFieldsList" runat="server" CssClass="LanraVexNewsFieldsList">
    <h2 class="Head"><%= titleExistingCF %></h2>
    <asp:Panel ID="pnlFieldsListcss" runat="server">
        <asp:Label ID="lblPageSize" runat="server" resourcekey="lblPageSize" AssociatedControlID="ddlgvListOfCustomFieldsPageSize" />
        <asp:DropDownList ID="ddlgvListOfCustomFieldsPageSize" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlgvListOfCustomFieldsPageSize_SelectedIndexChanged">
            <asp:ListItem Value="10">10</asp:ListItem>
            <asp:ListItem Value="25">25</asp:ListItem>
            <asp:ListItem Value="50">50</asp:ListItem>
        </asp:DropDownList>
        <asp:ObjectDataSource ID="odsListOfCustomFields" runat="server" TypeName="EvriRen.Modules.LanraVexNews.CustomFields.CustomFieldsDB"
            SelectMethod="GetCustomFieldsList" DeleteMethod="DeleteCustomField">
            <SelectParameters>
                <asp:Parameter Name="portalId" Type="Int32" />
                <asp:Parameter Name="controlTypeId" Type="String" />
            </SelectParameters>
            <DeleteParameters>
                <asp:Parameter Name="CustomFieldID" Type="Int32" />
            </DeleteParameters>
        </asp:ObjectDataSource>
        <asp:GridView ID="gvListOfCustomFields" runat="server" DataSourceID="odsListOfCustomFields" DataKeyNames="CustomFieldID" AutoGenerateColumns="false"
            AllowPaging="true" PageSize="10" CssClass="LanraVexNewsGrid" OnRowCommand="gvListOfCustomFields_RowCommand" OnRowDeleted="gvListOfCustomFields_RowDeleted"
            OnRowDataBound="gvListOfCustomFields_RowDataBound">
            <Columns>
                <asp:BoundField DataField="Name" HeaderText="hdrName" />
                <asp:BoundField DataField="Token" HeaderText="hdrToken" />
                <asp:BoundField DataField="ControlTypeID" HeaderText="hdrControlType" />
                <asp:TemplateField HeaderText="hdrPublished">
                    <ItemTemplate><asp:CheckBox ID="cbPublished" runat="server" Enabled="false" Checked='<%# Convert.ToBoolean(Eval("IsPublished")) %>' /></ItemTemplate>
                </asp:TemplateField>
                <asp:TemplateField HeaderText="hdrSearchable">
                    <ItemTemplate><asp:CheckBox ID="cbSearchable" runat="server" Enabled="false" Checked='<%# Convert.ToBoolean(Eval("IsSearchable")) %>' /></ItemTemplate>
                </asp:TemplateField>
                <asp:TemplateField>
                    <ItemTemplate>
                        <asp:LinkButton ID="lbEditCustomField" runat="server" CommandName="Edit" CommandArgument='<%# Eval("CustomFieldID") %>' resourcekey="cmdEdit" Text="Edit" />
                        <asp:LinkButton ID="lbDeleteCustomField" runat="server" CommandName="Delete" resourcekey="cmdDelete" Text="Delete" />
                    </ItemTemplate>
                </asp:TemplateField>
            </Columns>
        </asp:GridView>
    </asp:Panel>
    <asp:Label ID="lblCustomFieldsInfo" runat="server" EnableViewState="false" />
</asp:Panel>

<asp:Panel ID="pnlAllSettings" runat="server">
<asp:Panel ID="pnlControlOptions" runat="server" Visible="false" CssClass="LanraVexNewsControlOptions">
    <asp:Panel ID="pnlBasicOptions" runat="server">
        <h3 class="SubHead"><%= titleControlBasicSetup %></h3>
        <table class="LanraVexNewsForm">
            <tr>
                <td><asp:Label ID="lblCustomFieldName" runat="server" resourcekey="lblCustomFieldName" AssociatedControlID="tbxCustomFieldName" /></td>
                <td><asp:TextBox ID="tbxCustomFieldName" runat="server" MaxLength="200" />
                    <asp:RequiredFieldValidator ID="rfvCustomFieldName" runat="server" ControlToValidate="tbxCustomFieldName" ValidationGroup="CustomField" Display="Dynamic" CssClass="NormalRed" resourcekey="rfvCustomFieldName" Text="*" /></td>
            </tr>
            <tr>
                <td><asp:Label ID="lblToken" runat="server" resourcekey="lblToken" AssociatedControlID="tbxToken" /></td>
                <td><asp:TextBox ID="tbxToken" runat="server" MaxLength="100" />
                    <asp:RequiredFieldValidator ID="rfvToken" runat="server" ControlToValidate="tbxToken" ValidationGroup="CustomField" Display="Dynamic" CssClass="NormalRed" resourcekey="rfvToken" Text="*" />
                    <asp:RequiredFieldValidator ID="rfvTokenExists" runat="server" ControlToValidate="tbxToken" Enabled="false" Display="Dynamic" CssClass="NormalRed" Text="*" />
                    <asp:UpdatePanel ID="UpdatePanel1" runat="server" RenderMode="Inline" OnUnload="UpdatePanel_Unload">
                        <ContentTemplate>
                            <asp:Button ID="btnCheckToken" runat="server" CausesValidation="false" resourcekey="btnCheckToken" Text="Check token" OnClick="btnCheckToken_Click" />
                            <asp:Label ID="lblCheckToken" runat="server" EnableViewState="false" />
                        </ContentTemplate>
                    </asp:UpdatePanel></td>
            </tr>
        </table>

        <asp:Panel ID="pnlTextBoxDefault" runat="server" Visible="false">
            <asp:Label ID="lblDefaultValue" runat="server" resourcekey="lblDefaultValue" AssociatedControlID="tbxDefaultValue" />
            <asp:TextBox ID="tbxDefaultValue" runat="server" />
        </asp:Panel>
        <asp:Panel ID="pnlTextBoxMoneyDef" runat="server" Visible="false">
            <table class="LanraVexNewsForm">
                <tr><td><asp:Label ID="lblBasePortalCurrency" runat="server" resourcekey="lblBasePortalCurrency" /></td>
                    <td><asp:Label ID="lblBasePortalCurrencyValue" runat="server" /></td></tr>
                <tr><td><asp:Label ID="lblMoneyDefSelect" runat="server" resourcekey="lblMoneyDefSelect" AssociatedControlID="ddlMoneyDefSelect" /></td>
                    <td><asp:DropDownList ID="ddlMoneyDefSelect" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlMoneyDefSelect_SelectedIndexChanged" />
                        <asp:RequiredFieldValidator ID="rfvMoneyDefSelect" runat="server" ControlToValidate="ddlMoneyDefSelect" InitialValue="0" ValidationGroup="CustomField" Display="Dynamic" CssClass="NormalRed" Text="*" /></td></tr>
                <tr><td><asp:Label ID="lblCurrencySimbol" runat="server" resourcekey="lblCurrencySimbol" AssociatedControlID="ddlCurrencySimbol" /></td>
                    <td><asp:DropDownList ID="ddlCurrencySimbol" runat="server" Enabled="false" /></td></tr>
                <tr><td><asp:Label ID="lblCurrencyDecimalDigits" runat="server" resourcekey="lblCurrencyDecimalDigits" AssociatedControlID="tbxCurrencyDecimalDigits" /></td>
                    <td><asp:TextBox ID="tbxCurrencyDecimalDigits" runat="server" Text="2" Columns="2" />
                        <asp:RequiredFieldValidator ID="rfvCurrencyDecimalDigits" runat="server" ControlToValidate="tbxCurrencyDecimalDigits" ValidationGroup="CustomField" Display="Dynamic" CssClass="NormalRed" Text="*" />
                        <asp:CompareValidator ID="cvCurrencyDecimalDigits" runat="server" ControlToValidate="tbxCurrencyDecimalDigits" Operator="DataTypeCheck" Type="Integer" ValidationGroup="CustomField" Display="Dynamic" CssClass="NormalRed" Text="*" />
                        <asp:RangeValidator ID="rvCurrencyDecimalDigits" runat="server" ControlToValidate="tbxCurrencyDecimalDigits" MinimumValue="0" MaximumValue="4" Type="Integer" ValidationGroup="CustomField" Display="Dynamic" CssClass="NormalRed" Text="0 - 4" /></td></tr>
            </table>
        </asp:Panel>
        <asp:Panel ID="pnlRichTextBoxDefault" runat="server" Visible="false">
            <asp:Label ID="lblRichTextDefault" runat="server" resourcekey="lblDefaultValue" />
            <dnn:TextEditor ID="rtbDefault" runat="server" Columns="60" />
        </asp:Panel>
        <asp:Panel ID="pnlCheckBoxDefault" runat="server" Visible="false">
            <asp:CheckBox ID="cbDefaultValue" runat="server" resourcekey="cbDefaultValue" />
        </asp:Panel>

        <asp:Panel ID="pnlMultiControlsDefault" runat="server" Visible="false">
            <asp:Label ID="lblDefMulticontrol" runat="server" resourcekey="lblDefMulticontrol" CssClass="SubHead" />
            <asp:Label ID="lblInfoMultiPreSave" runat="server" />
            <asp:Panel ID="pnlIsParentOrChilde" runat="server">
                <table id="tblSelectParentChildeControlType" runat="server" class="LanraVexNewsForm">
                    <tr><td>
                        <asp:RadioButtonList ID="rblIsParentOrChilde" runat="server" AutoPostBack="true" RepeatDirection="Horizontal" OnSelectedIndexChanged="rblIsParentOrChilde_SelectedIndexChanged">
                            <asp:ListItem Value="0" Selected="True" resourcekey="rbStandardField">Standard field</asp:ListItem>
                            <asp:ListItem Value="childField" resourcekey="rbChildField">Child of another field</asp:ListItem>
                        </asp:RadioButtonList>
                    </td></tr>
                </table>
            </asp:Panel>
            <asp:Label ID="lblMultiElementsMainInfo" runat="server" />
            <asp:Panel ID="pnlStandardTypeSourceSelect" runat="server">
                <asp:RadioButtonList ID="rblStandardTypeSourceSelect" runat="server" AutoPostBack="true" RepeatDirection="Horizontal" OnSelectedIndexChanged="rblStandardTypeSourceSelect_SelectedIndexChanged">
                    <asp:ListItem Value="0" Selected="True" resourcekey="rbStandardElements">Standard elements</asp:ListItem>
                    <asp:ListItem Value="1" resourcekey="rbPortalCommonData">Portal common data</asp:ListItem>
                </asp:RadioButtonList>
            </asp:Panel>
            <asp:Panel ID="pnlSelectParentID" runat="server" Visible="false">
                <asp:Label ID="lblParentCFSelect" runat="server" resourcekey="lblParentCFSelect" AssociatedControlID="ddlParentCFSelect" />
                <asp:DropDownList ID="ddlParentCFSelect" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlParentCFSelect_SelectedIndexChanged" />
                <asp:LinkButton ID="lbResetParentCF" runat="server" resourcekey="lbResetParentCF" Text="Reset parent" OnClick="lbResetParentCF_Click" />
            </asp:Panel>
            <asp:Panel ID="pnlIsChilde" runat="server" Visible="false">
                <asp:UpdatePanel ID="upCreateChildeElement" runat="server" OnUnload="UpdatePanel_Unload">
                    <ContentTemplate>
                        <asp:Label ID="lblSelectPerentElement" runat="server" resourcekey="lblSelectPerentElement" AssociatedControlID="ddlSelectPerentElement" />
                        <asp:DropDownList ID="ddlSelectPerentElement" runat="server" />
                        <asp:TextBox ID="tbxElementWithParentText" runat="server" MaxLength="300" />
                        <asp:RequiredFieldValidator ID="rfvSaveElementWithParent" runat="server" ControlToValidate="tbxElementWithParentText" ValidationGroup="ChildElement" Display="Dynamic" CssClass="NormalRed" Text="*" />
                        <asp:Button ID="btnSaveElementWithParent" runat="server" ValidationGroup="ChildElement" resourcekey="btnSaveElementWithParent" Text="Add element" OnClick="btnSaveElementWithParent_Click" />
                        <asp:Label ID="lblSaveElementWithParentInfo" runat="server" EnableViewState="false" />
                    </ContentTemplate>
                </asp:UpdatePanel>
                <asp:UpdateProgress ID="uppCreateChildeElement" runat="server" AssociatedUpdatePanelID="upCreateChildeElement"><ProgressTemplate>...</ProgressTemplate></asp:UpdateProgress>
                <asp:Panel ID="pnlChildeAdministration" runat="server">
                    <asp:ObjectDataSource ID="odsChildeParentElements" runat="server" TypeName="EvriRen.Modules.LanraVexNews.CustomFields.CustomFieldsDB"
                        SelectMethod="GetChildeParentElements" UpdateMethod="UpdateChildeParentElement">
                        <SelectParameters>
                            <asp:Parameter Name="customFieldId" Type="Int32" DefaultValue="0" />
                            <asp:Parameter Name="parentCustomFieldId" Type="Int32" DefaultValue="0" />
                            <asp:Parameter Name="parentElementId" Type="Int32" DefaultValue="0" />
                        </SelectParameters>
                    </asp:ObjectDataSource>
                    <asp:UpdatePanel ID="upMultiElements" runat="server" OnUnload="UpdatePanel_Unload">
                        <ContentTemplate>
                            <asp:Label ID="lblFilterByParents" runat="server" resourcekey="lblFilterByParents" />
                            <asp:DropDownList ID="ddlFilterByCFParentID" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlFilterByCFParentID_SelectedIndexChanged" />
                            <asp:DropDownList ID="ddlFilterByCFELParentID" runat="server" AutoPostBack="true" Visible="false" OnSelectedIndexChanged="ddlFilterByCFELParentID_SelectedIndexChanged" />
                            <asp:GridView ID="gvChildeParentElements" runat="server" DataSourceID="odsChildeParentElements" DataKeyNames="Id,ParentId" AutoGenerateColumns="false"
                                CssClass="LanraVexNewsGrid" OnRowCommand="gvChildeParentElements_RowCommand" OnRowUpdating="gvChildeParentElements_RowUpdating"
                                OnRowDataBound="gvChildeParentElements_RowDataBound" OnRowEditing="gvChildeParentElements_RowEditing" OnPreRender="gvChildeParentElements_PreRender">
                                <Columns>
                                    <asp:TemplateField>
                                        <ItemTemplate>
                                            <asp:LinkButton ID="btnExchangeElementsTop" runat="server" CommandName="UpItem" CommandArgument='<%# Eval("Id") %>' resourcekey="cmdUp" Text="Up" />
                                            <asp:LinkButton ID="btnExchangeElementsBottom" runat="server" CommandName="DownItem" CommandArgument='<%# Eval("Id") %>' resourcekey="cmdDown" Text="Down" />
                                        </ItemTemplate>
                                    </asp:TemplateField>
                                    <asp:TemplateField HeaderText="hdrElement">
                                        <ItemTemplate><%# Eval("Text") %></ItemTemplate>
                                        <EditItemTemplate><asp:TextBox ID="txtLocName" runat="server" Text='<%# Bind("Text") %>' MaxLength="300" /></EditItemTemplate>
                                    </asp:TemplateField>
                                    <asp:TemplateField HeaderText="hdrParent">
                                        <ItemTemplate><%# GetParentName(Eval("ParentElementName"), Eval("ParentCFName")) %>
                                            <asp:HiddenField ID="hdnCurrentParentID" runat="server" Value='<%# Eval("ParentId") %>' /></ItemTemplate>
                                        <EditItemTemplate>
                                            <asp:DropDownList ID="ddlCControls" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlParentCustomFieldEdit_SelectedIndexChanged" />
                                            <asp:DropDownList ID="ddlParentControls" runat="server" />
                                        </EditItemTemplate>
                                    </asp:TemplateField>
                                    <asp:CommandField ShowEditButton="true" />
                                    <asp:TemplateField>
                                        <ItemTemplate>
                                            <asp:LinkButton ID="btnDelMultiElement" runat="server" CommandName="UpdateItem" resourcekey="cmdLocalize" Text="Localize" />
                                        </ItemTemplate>
                                    </asp:TemplateField>
                                    <asp:TemplateField Visible="false">
                                        <ItemTemplate>
                                            <asp:DropDownList ID="ddl" runat="server" />
                                            <asp:TextBox ID="textbox1" runat="server" MaxLength="300" />
                                            <asp:LinkButton ID="lbLoadLocalization" runat="server" CommandName="EditLocalizationItem" CommandArgument='<%# Eval("Id") %>' resourcekey="cmdLoad" Text="Load" />
                                            <asp:LinkButton ID="lbSaveLocalization" runat="server" CommandName="btnSave" CommandArgument='<%# Eval("Id") %>' resourcekey="cmdSave" Text="Save" />
                                            <asp:LinkButton ID="lbDeleteLocalization" runat="server" CommandName="DeleteLocalizationItem" CommandArgument='<%# Eval("Id") %>' resourcekey="cmdDelete" Text="Delete" />
                                            <asp:LinkButton ID="lbCancelLocalization" runat="server" CommandName="CancelItem" resourcekey="cmdClose" Text="Close" />
                                        </ItemTemplate>
                                        <EditItemTemplate />
                                    </asp:TemplateField>
                                    <asp:TemplateField>
                                        <ItemTemplate><asp:DropDownList ID="ddlParentSelect" runat="server" Enabled="false" /></ItemTemplate>
                                    </asp:TemplateField>
                                </Columns>
                            </asp:GridView>
                        </ContentTemplate>
                    </asp:UpdatePanel>
                    <asp:UpdateProgress ID="uppMultiElements" runat="server" AssociatedUpdatePanelID="upMultiElements"><ProgressTemplate>...</ProgressTemplate></asp:UpdateProgress>
                </asp:Panel>
            </asp:Panel>
            <asp:Panel ID="pnlPortalCommonItems" runat="server" Visible="false">
                <asp:DropDownList ID="ddlPortalCommonData" runat="server" />
            </asp:Panel>
            <asp:Panel ID="pnlNormalMultiElementsAdministration" runat="server" Visible="false">
                <asp:TextBox ID="tbxMultiControlElementText" runat="server" MaxLength="300" />
                <asp:Button ID="btnCreateDropDownElement" runat="server" CausesValidation="false" resourcekey="btnCreateDropDownElement" Text="Add element" OnClick="btnCreateDropDownElement_Click" />
                <asp:Label ID="lblCreateMultiElementInfo" runat="server" EnableViewState="false" />
                <asp:Panel ID="pnlMultiControlElements" runat="server" Visible="false">
                    <asp:Panel ID="pnlDropDownListDefault" runat="server" Visible="false">
                        <asp:Label ID="lblDropDownListDefault" runat="server" resourcekey="lblMultiDefault" AssociatedControlID="ddlDropDownListDefault" />
                        <asp:DropDownList ID="ddlDropDownListDefault" runat="server" OnDataBound="ddlDropDownListDefault_DataBound" />
                    </asp:Panel>
                    <asp:Panel ID="pnlRadioButtonListDefault" runat="server" Visible="false">
                        <asp:Label ID="lblRadioButtonListDefault" runat="server" resourcekey="lblMultiDefault" />
                        <asp:RadioButtonList ID="rblRadioButtonListDefault" runat="server" />
                    </asp:Panel>
                    <asp:Panel ID="pnlCheckBoxListDefault" runat="server" Visible="false">
                        <asp:Label ID="lblCheckBoxListDefault" runat="server" resourcekey="lblMultiDefaults" />
                        <asp:CheckBoxList ID="cblCheckBoxListDefault" runat="server" />
                    </asp:Panel>
                    <asp:ObjectDataSource ID="odsMultiControlElements" runat="server" TypeName="EvriRen.Modules.LanraVexNews.CustomFields.CustomFieldsDB"
                        SelectMethod="GetMultiControlsElementsLoc" UpdateMethod="UpdateMultiControlElement">
                        <SelectParameters>
                            <asp:Parameter Name="customFieldId" Type="Int32" DefaultValue="0" />
                            <asp:Parameter Name="language" Type="String" DefaultValue="" ConvertEmptyStringToNull="false" />
                        </SelectParameters>
                    </asp:ObjectDataSource>
                    <asp:GridView ID="gvMultiControlElements" runat="server" DataSourceID="odsMultiControlElements" DataKeyNames="FieldElementID,CustomFieldID" AutoGenerateColumns="false"
                        CssClass="LanraVexNewsGrid" OnRowCommand="gvMultiControlElements_RowCommand" OnRowUpdating="gvMultiControlElements_RowUpdating"
                        OnRowUpdated="gvMultiControlElements_RowUpdated" OnRowDataBound="gvMultiControlElements_RowDataBound" OnPreRender="gvMultiControlElements_PreRender">
                        <Columns>
                            <asp:TemplateField>
                                <ItemTemplate>
                                    <asp:LinkButton ID="MC_lBtndeleteMultiElement" runat="server" CommandName="btnExchangeElementsTop" CommandArgument='<%# Eval("FieldElementID") %>' resourcekey="cmdUp" Text="Up" />
                                    <asp:LinkButton ID="MC_lBtndeleteMove" runat="server" CommandName="btnExchangeElementsBottom" CommandArgument='<%# Eval("FieldElementID") %>' resourcekey="cmdDown" Text="Down" />
                                </ItemTemplate>
                                <EditItemTemplate />
                            </asp:TemplateField>
                            <asp:TemplateField HeaderText="hdrElement">
                                <ItemTemplate><%# Eval("Text") %></ItemTemplate>
                                <EditItemTemplate><asp:TextBox ID="txtThiredCultureElementText" runat="server" Text='<%# Bind("Text") %>' MaxLength="300" /></EditItemTemplate>
                            </asp:TemplateField>
                            <asp:CommandField ShowEditButton="true" />
                            <asp:TemplateField>
                                <ItemTemplate>
                                    <asp:LinkButton ID="btnDelMultiElement" runat="server" CommandName="btnAddChilde" resourcekey="cmdLocalize" Text="Localize" />
                                </ItemTemplate>
                                <EditItemTemplate />
                            </asp:TemplateField>
                            <asp:TemplateField Visible="false">
                                <ItemTemplate>
                                    <asp:DropDownList ID="ddlThiredCultureElement" runat="server" />
                                    <asp:TextBox ID="txtThiredCultureElementText" runat="server" MaxLength="300" />
                                    <asp:LinkButton ID="lbLoadLocalization" runat="server" CommandName="btnEditMultiElement" CommandArgument='<%# Eval("FieldElementID") %>' resourcekey="cmdLoad" Text="Load" />
                                    <asp:LinkButton ID="lbSaveLocalization" runat="server" CommandName="btnDelSubMultiElement" CommandArgument='<%# Eval("FieldElementID") %>' resourcekey="cmdSave" Text="Save" />
                                    <asp:LinkButton ID="lbDeleteLocalization" runat="server" CommandName="btnDelMultiElement" CommandArgument='<%# Eval("FieldElementID") %>' resourcekey="cmdDelete" Text="Delete" />
                                    <asp:LinkButton ID="btnSaveNewElement" runat="server" CommandName="btnSaveNewElement" resourcekey="cmdClose" Text="Close" />
                                </ItemTemplate>
                                <EditItemTemplate />
                            </asp:TemplateField>
                            <asp:BoundField DataField="Position" HeaderText="hdrPosition" ReadOnly="true" />
                            <asp:TemplateField>
                                <ItemTemplate />
                            </asp:TemplateField>
                        </Columns>
                    </asp:GridView>
                </asp:Panel>
            </asp:Panel>
        </asp:Panel>
    </asp:Panel>

    <h3 class="SubHead"><%= titleControlLabelOptions %></h3>
    <table class="LanraVexNewsForm">
        <tr><td colspan="2"><asp:CheckBox ID="cbLabelVisible" runat="server" Checked="true" resourcekey="cbLabelVisible" /></td></tr>
        <tr><td><asp:Label ID="lblLabelOfTheFeild" runat="server" resourcekey="lblLabelOfTheFeild" AssociatedControlID="tbxLabelOfTheFeild" /></td>
            <td><asp:TextBox ID="tbxLabelOfTheFeild" runat="server" MaxLength="300" /></td></tr>
        <tr><td><asp:Label ID="lblLabelHelp" runat="server" resourcekey="lblLabelHelp" AssociatedControlID="tbxLabelHelp" /></td>
            <td><asp:TextBox ID="tbxLabelHelp" runat="server" TextMode="MultiLine" Rows="2" /></td></tr>
    </table>
    <asp:UpdatePanel ID="uplbLabelLocalization" runat="server" UpdateMode="Conditional" OnUnload="UpdatePanel_Unload">
        <ContentTemplate>
            <div id="rowLabelLocalization" runat="server" visible="false">
                <asp:Button ID="lbLabelLocalization" runat="server" CausesValidation="false" resourcekey="lbLabelLocalization" Text="Localize label" OnClick="lbLabelLocalization_Click" />
            </div>
        </ContentTemplate>
    </asp:UpdatePanel>
    <asp:UpdatePanel ID="upLabelLocalization" runat="server" UpdateMode="Conditional" OnUnload="UpdatePanel_Unload">
        <ContentTemplate>
            <asp:Panel ID="pnlLabelLocalization" runat="server" Visible="false" CssClass="LanraVexNewsLocalization">
                <asp:DropDownList ID="ddlLabelSelectLanguage" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlLabelSelectLanguage_SelectedIndexChanged" />
                <asp:TextBox ID="tbxLabelOfTheFeildLoc" runat="server" MaxLength="300" />
                <asp:TextBox ID="tbxLabelHelpLoc" runat="server" TextMode="MultiLine" Rows="2" />
                <asp:Button ID="lbSaveLabelLocalization" runat="server" CausesValidation="false" resourcekey="cmdSave" Text="Save" OnClick="lbSaveLabelLocalization_Click" />
                <asp:Button ID="lbCopyLabelLocalization" runat="server" CausesValidation="false" resourcekey="cmdCopy" Text="Copy default" OnClick="lbCopyLabelLocalization_Click" />
                <asp:Button ID="lbDeleteLabelLocalization" runat="server" CausesValidation="false" resourcekey="cmdDelete" Text="Delete" OnClick="lbDeleteLabelLocalization_Click" />
                <asp:Button ID="lbCloseLabelLocalization" runat="server" CausesValidation="false" resourcekey="cmdClose" Text="Close" OnClick="lbCloseLabelLocalization_Click" />
                <asp:Label ID="lblLabelLocalizationInfo" runat="server" EnableViewState="false" />
            </asp:Panel>
        </ContentTemplate>
    </asp:UpdatePanel>
    <asp:UpdateProgress ID="uppLabelLocalization" runat="server" AssociatedUpdatePanelID="upLabelLocalization"><ProgressTemplate>...</ProgressTemplate></asp:UpdateProgress>

    <asp:Panel ID="pnlValidation" runat="server">
        <h3 class="SubHead"><%= titleValidation %></h3>
        <asp:Panel ID="pnlValidationOptions" runat="server">
            <table class="LanraVexNewsForm">
                <tr><td colspan="2"><asp:CheckBox ID="cbRequired" runat="server" resourcekey="cbRequired" /></td></tr>
                <tr><td><asp:Label ID="lblRequiredErrorMsg" runat="server" resourcekey="lblRequiredErrorMsg" AssociatedControlID="tbxRequiredErrorMsg" /></td>
                    <td><asp:TextBox ID="tbxRequiredErrorMsg" runat="server" MaxLength="300" /></td></tr>
                <tr><td><asp:Label ID="lblValidationType" runat="server" resourcekey="lblValidationType" AssociatedControlID="ddlValidationType" /></td>
                    <td><asp:DropDownList ID="ddlValidationType" runat="server">
                            <asp:ListItem Value="0" resourcekey="vtNone">None</asp:ListItem>
                            <asp:ListItem Value="1" resourcekey="vtRange">Range</asp:ListItem>
                            <asp:ListItem Value="2" resourcekey="vtRegularExpression">Regular expression</asp:ListItem>
                        </asp:DropDownList></td></tr>
                <tr><td><asp:Label ID="lblRange" runat="server" resourcekey="lblRange" /></td>
                    <td><asp:TextBox ID="tbxRangeFrom" runat="server" Columns="8" /> - <asp:TextBox ID="tbxRangeTo" runat="server" Columns="8" /></td></tr>
                <tr><td><asp:Label ID="lblRegularExpression" runat="server" resourcekey="lblRegularExpression" AssociatedControlID="tbxRegularExpression" /></td>
                    <td><asp:TextBox ID="tbxRegularExpression" runat="server" MaxLength="500" /></td></tr>
            </table>
            <asp:UpdatePanel ID="uplbValidationLocalization" runat="server" UpdateMode="Conditional" OnUnload="UpdatePanel_Unload">
                <ContentTemplate>
                    <div id="rowValidationLocalization" runat="server" visible="false">
                        <asp:Button ID="lbValidationLocalization" runat="server" CausesValidation="false" resourcekey="lbValidationLocalization" Text="Localize message" OnClick="lbValidationLocalization_Click" />
                    </div>
                </ContentTemplate>
            </asp:UpdatePanel>
            <asp:UpdatePanel ID="upValidationLocalization" runat="server" UpdateMode="Conditional" OnUnload="UpdatePanel_Unload">
                <ContentTemplate>
                    <asp:Panel ID="pnlValidationLocalization" runat="server" Visible="false" CssClass="LanraVexNewsLocalization">
                        <asp:DropDownList ID="ddlValidationSelectLanguage" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlValidationSelectLanguage_SelectedIndexChanged" />
                        <asp:TextBox ID="tbxRequiredErrorMsgLoc" runat="server" MaxLength="300" />
                        <asp:Button ID="lbSaveValidationLocalization" runat="server" CausesValidation="false" resourcekey="cmdSave" Text="Save" OnClick="lbSaveValidationLocalization_Click" />
                        <asp:Button ID="lbCopyValidationLocalization" runat="server" CausesValidation="false" resourcekey="cmdCopy" Text="Copy default" OnClick="lbCopyValidationLocalization_Click" />
                        <asp:Button ID="lbDeleteValidationLocalization" runat="server" CausesValidation="false" resourcekey="cmdDelete" Text="Delete" OnClick="lbDeleteValidationLocalization_Click" />
                        <asp:Button ID="lbCloseValidationLocalization" runat="server" CausesValidation="false" resourcekey="cmdClose" Text="Close" OnClick="lbCloseValidationLocalization_Click" />
                        <asp:Label ID="lblValidationLocalizationInfo" runat="server" EnableViewState="false" />
                    </asp:Panel>
                </ContentTemplate>
            </asp:UpdatePanel>
            <asp:UpdateProgress ID="UpdateProgress1" runat="server" AssociatedUpdatePanelID="upValidationLocalization"><ProgressTemplate>...</ProgressTemplate></asp:UpdateProgress>
        </asp:Panel>
    </asp:Panel>

    <asp:Panel ID="pnlOtherSettings" runat="server">
        <h3 class="SubHead"><%= titleOtherOptions %></h3>
        <table class="LanraVexNewsForm">
            <tr><td><asp:CheckBox ID="cbIsPublished" runat="server" Checked="true" resourcekey="cbIsPublished" /></td></tr>
            <tr id="rowOptionIsHidden" runat="server"><td><asp:CheckBox ID="cbIsHidden" runat="server" resourcekey="cbIsHidden" /></td></tr>
        </table>
        <asp:Panel ID="pnlCBLOtherOptions" runat="server" Visible="false">
            <asp:CheckBox ID="cbShowAllMultiElements" runat="server" resourcekey="cbShowAllMultiElements" />
        </asp:Panel>
    </asp:Panel>

    <asp:Panel ID="pnlSearchable" runat="server">
        <h3 class="SubHead"><%= searchableOptions %></h3>
        <asp:CheckBox ID="cbIsSearchable" runat="server" AutoPostBack="true" resourcekey="cbIsSearchable" OnCheckedChanged="cbIsSearchable_CheckedChanged" />
        <asp:Panel ID="pnlIsSearchable" runat="server">
            <table class="LanraVexNewsForm">
                <tr id="rowSearchLogicalOperator" runat="server">
                    <td><asp:Label ID="lblSearchLogicalOperator" runat="server" resourcekey="lblSearchLogicalOperator" /></td>
                    <td><asp:RadioButtonList ID="rblSearchLogicalOperator" runat="server" RepeatDirection="Horizontal">
                            <asp:ListItem Value="0" Selected="True" resourcekey="loOr">Or</asp:ListItem>
                            <asp:ListItem Value="1" resourcekey="loAnd">And</asp:ListItem>
                        </asp:RadioButtonList></td>
                </tr>
                <tr id="trSearchMultiCheckBoxViewType" runat="server">
                    <td><asp:Label ID="lblSearchMultiCheckBoxViewType" runat="server" resourcekey="lblSearchMultiCheckBoxViewType" /></td>
                    <td><asp:RadioButtonList ID="rblSearchMultiCheckBoxViewType" runat="server" RepeatDirection="Horizontal">
                            <asp:ListItem Value="0" Selected="True" resourcekey="vwCheckBoxes">Check boxes</asp:ListItem>
                            <asp:ListItem Value="1" resourcekey="vwDropDown">Drop-down list</asp:ListItem>
                        </asp:RadioButtonList></td>
                </tr>
            </table>
        </asp:Panel>
        <asp:Panel ID="pnlIsSearchableExtensions" runat="server" Visible="false">
            <asp:RadioButtonList ID="rblSearchExtensionType" runat="server" AutoPostBack="true" RepeatDirection="Horizontal" OnSelectedIndexChanged="rblSearchExtensionType_SelectedIndexChanged">
                <asp:ListItem Value="0" Selected="True" resourcekey="seDistinct">Distinct values</asp:ListItem>
                <asp:ListItem Value="1" resourcekey="seRange">Range</asp:ListItem>
            </asp:RadioButtonList>
            <asp:Panel ID="pnlRangeSearch" runat="server" Visible="false">
                <asp:RadioButtonList ID="rblCalculateFromDB" runat="server" AutoPostBack="true" RepeatDirection="Horizontal" OnSelectedIndexChanged="rblCalculateFromDB_SelectedIndexChanged">
                    <asp:ListItem Value="0" Selected="True" resourcekey="rsFromDB">Range from the stored values</asp:ListItem>
                    <asp:ListItem Value="1" resourcekey="rsManual">Range set here</asp:ListItem>
                </asp:RadioButtonList>
                <asp:Panel ID="pnlRangeSearchFromToManual" runat="server" Visible="false">
                    <asp:Label ID="lblFromValue" runat="server" resourcekey="lblFromValue" AssociatedControlID="tbxFromValue" />
                    <asp:TextBox ID="tbxFromValue" runat="server" Columns="12" />
                    <asp:Label ID="lblToValue" runat="server" resourcekey="lblToValue" AssociatedControlID="tbxToValue" />
                    <asp:TextBox ID="tbxToValue" runat="server" Columns="12" />
                </asp:Panel>
                <asp:Label ID="lblRangeSearchFromToManualInfo" runat="server" EnableViewState="false" />
            </asp:Panel>
            <asp:Panel ID="pnlRangeSearchStepInteger" runat="server" Visible="false">
                <asp:Label ID="lblRangeSearchStepInteger" runat="server" resourcekey="lblRangeSearchStep" AssociatedControlID="tbRangeSearchStepInteger" />
                <asp:TextBox ID="tbRangeSearchStepInteger" runat="server" Text="2" Columns="6" />
                <asp:RangeValidator ID="rvRangeSearchStepInteger" runat="server" ControlToValidate="tbRangeSearchStepInteger" MinimumValue="1" MaximumValue="1000000" Type="Integer" ValidationGroup="CustomField" Display="Dynamic" CssClass="NormalRed" Text="*" />
            </asp:Panel>
            <asp:Panel ID="pnlRangeSearchStepDecimal" runat="server" Visible="false">
                <asp:Label ID="lblRangeSearchStepDecimal" runat="server" resourcekey="lblRangeSearchStep" AssociatedControlID="tbRangeSearchStepDecimal" />
                <asp:TextBox ID="tbRangeSearchStepDecimal" runat="server" Text="0.01" Columns="6" />
            </asp:Panel>
        </asp:Panel>
    </asp:Panel>

    <asp:Panel ID="pnlOrderable" runat="server" Visible="false">
        <h3 class="SubHead"><%= orderableTitle %></h3>
        <asp:CheckBox ID="cbIsOrderable" runat="server" resourcekey="cbIsOrderable" />
    </asp:Panel>

    <asp:Panel ID="pnlSpecificOptions" runat="server" Visible="false">
        <h3 class="SubHead"><%= specificOptions %></h3>
        <asp:Panel ID="pnlTextBox_Text" runat="server" Visible="false">
            <asp:CheckBox ID="cbMultiLineTextBox" runat="server" resourcekey="cbMultiLineTextBox" />
        </asp:Panel>
        <asp:Panel ID="pnlHyperLinkOptions" runat="server" Visible="false">
            <asp:CheckBox ID="cbHyperLinkOpenLinkInNewWindow" runat="server" resourcekey="cbHyperLinkOpenLinkInNewWindow" />
        </asp:Panel>
        <asp:Panel ID="pnlDateTimePickerOptions" runat="server" Visible="false">
            <asp:CheckBox ID="cbShowTimePicker" runat="server" resourcekey="cbShowTimePicker" />
        </asp:Panel>
        <asp:Panel ID="pnlNewsCategories" runat="server" Visible="false">
            <asp:UpdatePanel ID="upCategorySelection" runat="server" OnUnload="UpdatePanel_Unload">
                <ContentTemplate>
                    <asp:LinkButton ID="lblCategorySelectionExpandAll" runat="server" CausesValidation="false" resourcekey="cmdExpandAll" Text="Expand all" OnClick="TreeViewExpandAll_Click" />
                    <asp:LinkButton ID="lblCategorySelectionCollapseAll" runat="server" CausesValidation="false" resourcekey="cmdCollapseAll" Text="Collapse all" OnClick="TreeViewCollapseAll_Click" />
                    <asp:LinkButton ID="lbCategorySelectionSelectAll" runat="server" CausesValidation="false" resourcekey="cmdSelectAll" Text="Select all" OnClick="TreeViewSelectAll_Click" />
                    <asp:LinkButton ID="lbCategorySelectionDeselectAll" runat="server" CausesValidation="false" resourcekey="cmdDeselectAll" Text="Deselect all" OnClick="TreeViewDeselectAll_Click" />
                    <asp:TreeView ID="tvNewsCategories" runat="server" ShowCheckBoxes="All" />
                </ContentTemplate>
            </asp:UpdatePanel>
            <asp:UpdateProgress ID="uppCategorySelection" runat="server" AssociatedUpdatePanelID="upCategorySelection"><ProgressTemplate>...</ProgressTemplate></asp:UpdateProgress>
            <asp:CustomValidator ID="cvCategoriesTreeView" runat="server" Enabled="false" Display="Dynamic" resourcekey="cvCategoriesTreeView" />
        </asp:Panel>
        <asp:Panel ID="pnlAuthorAndGroupSelection" runat="server" Visible="false">
            <asp:UpdatePanel ID="upAuthorAndGroupSelection" runat="server" OnUnload="UpdatePanel_Unload">
                <ContentTemplate>
                    <asp:LinkButton ID="lblAuthorAndGroupExpandAll" runat="server" CausesValidation="false" resourcekey="cmdExpandAll" Text="Expand all" OnClick="TreeViewExpandAll_Click" />
                    <asp:LinkButton ID="lblAuthorAndGroupCollapseAll" runat="server" CausesValidation="false" resourcekey="cmdCollapseAll" Text="Collapse all" OnClick="TreeViewCollapseAll_Click" />
                    <asp:LinkButton ID="lbAuthorAndGroupSelectAll" runat="server" CausesValidation="false" resourcekey="cmdSelectAll" Text="Select all" OnClick="TreeViewSelectAll_Click" />
                    <asp:LinkButton ID="lbAuthorAndGroupDeselectAll" runat="server" CausesValidation="false" resourcekey="cmdDeselectAll" Text="Deselect all" OnClick="TreeViewDeselectAll_Click" />
                    <asp:TreeView ID="tvAuthorAndGroupSelection" runat="server" ShowCheckBoxes="All" />
                </ContentTemplate>
            </asp:UpdatePanel>
            <asp:UpdateProgress ID="uppAuthorAndGroupSelection" runat="server" AssociatedUpdatePanelID="upAuthorAndGroupSelection"><ProgressTemplate>...</ProgressTemplate></asp:UpdateProgress>
            <asp:CustomValidator ID="cvAuthorsTreeView" runat="server" Enabled="false" Display="Dynamic" resourcekey="cvAuthorsTreeView" />
        </asp:Panel>
        <asp:Panel ID="pnlNewsDate" runat="server" Visible="false">
            <asp:UpdatePanel ID="upNewsDate" runat="server" OnUnload="UpdatePanel_Unload">
                <ContentTemplate>
                    <asp:Label ID="lblNewsDateField" runat="server" resourcekey="lblNewsDateField" AssociatedControlID="ddlNewsDateField" />
                    <asp:DropDownList ID="ddlNewsDateField" runat="server">
                        <asp:ListItem Value="" resourcekey="ndSelect">Select date field</asp:ListItem>
                        <asp:ListItem Value="DatePublished" resourcekey="sortDatePublished">Date published</asp:ListItem>
                        <asp:ListItem Value="DateCreated" resourcekey="sortDateCreated">Date created</asp:ListItem>
                        <asp:ListItem Value="DateUpdated" resourcekey="sortDateUpdated">Date updated</asp:ListItem>
                    </asp:DropDownList>
                    <asp:CheckBox ID="cbNewsDateShowTime" runat="server" resourcekey="cbNewsDateShowTime" />
                </ContentTemplate>
            </asp:UpdatePanel>
            <asp:UpdateProgress ID="uppNewsDate" runat="server" AssociatedUpdatePanelID="upNewsDate"><ProgressTemplate>...</ProgressTemplate></asp:UpdateProgress>
        </asp:Panel>
        <asp:Panel ID="pnlSearchField" runat="server" Visible="false">
            <asp:CheckBox ID="cbSearchFieldAutocomplete" runat="server" resourcekey="cbSearchFieldAutocomplete" />
        </asp:Panel>
        <asp:Panel ID="pnlSortField" runat="server" Visible="false">
            <asp:UpdatePanel ID="upSortField" runat="server" OnUnload="UpdatePanel_Unload">
                <ContentTemplate>
                    <asp:Label ID="lblSaveBeforeInsert" runat="server" Visible="false" resourcekey="lblSaveBeforeInsert" />
                    <table class="LanraVexNewsForm">
                        <tr><td><asp:Label ID="lblOrderByName" runat="server" resourcekey="lblOrderByName" AssociatedControlID="tbxOrderByName" /></td>
                            <td><asp:TextBox ID="tbxOrderByName" runat="server" MaxLength="200" /></td></tr>
                        <tr><td><asp:Label ID="lblSortFieldBy" runat="server" resourcekey="lblSortFieldBy" AssociatedControlID="ddlSortFieldBy" /></td>
                            <td><asp:DropDownList ID="ddlSortFieldBy" runat="server" />
                                <asp:DropDownList ID="ddlSortFieldAscDesc" runat="server">
                                    <asp:ListItem Value="ASC" resourcekey="sortAsc">Ascending</asp:ListItem>
                                    <asp:ListItem Value="DESC" resourcekey="sortDesc">Descending</asp:ListItem>
                                </asp:DropDownList>
                                <asp:Button ID="btnAddSortField" runat="server" CausesValidation="false" resourcekey="btnAddSortField" Text="Add" OnClick="btnAddSortField_Click" /></td></tr>
                    </table>
                    <asp:ListBox ID="listSortFields" runat="server" Rows="5" />
                    <asp:Button ID="btnRemoveSortFields" runat="server" CausesValidation="false" resourcekey="btnRemoveSortFields" Text="Remove" OnClick="btnRemoveSortFields_Click" />
                    <asp:Label ID="lblInfoAddOrderBy" runat="server" EnableViewState="false" />
                    <asp:Panel ID="pnlOrderByAdministration" runat="server" Visible="false">
                        <asp:ObjectDataSource ID="odsOrderByItems" runat="server" TypeName="EvriRen.Modules.LanraVexNews.CustomFields.CustomFieldsDB" SelectMethod="GetOrderByItems"
                            UpdateMethod="UpdateOrderByItem">
                            <SelectParameters>
                                <asp:Parameter Name="customFieldId" Type="Int32" DefaultValue="0" />
                            </SelectParameters>
                        </asp:ObjectDataSource>
                        <asp:GridView ID="gvOrderByItems" runat="server" DataSourceID="odsOrderByItems" DataKeyNames="Id,OrderByItemId" AutoGenerateColumns="false" CssClass="LanraVexNewsGrid"
                            OnRowCommand="gvOrderByItems_RowCommand" OnRowUpdating="gvOrderByItems_RowUpdating" OnRowEditing="gvOrderByItems_RowEditing"
                            OnRowDataBound="gvOrderByItems_RowDataBound" OnPreRender="gvOrderByItems_PreRender">
                            <Columns>
                                <asp:TemplateField>
                                    <ItemTemplate>
                                        <asp:LinkButton ID="UpItem" runat="server" CommandName="UpItem" CommandArgument='<%# Eval("Id") %>' resourcekey="cmdUp" Text="Up" />
                                        <asp:LinkButton ID="DownItem" runat="server" CommandName="DownItem" CommandArgument='<%# Eval("Id") %>' resourcekey="cmdDown" Text="Down" />
                                    </ItemTemplate>
                                    <EditItemTemplate />
                                </asp:TemplateField>
                                <asp:TemplateField HeaderText="hdrOrderByName">
                                    <ItemTemplate><%# Eval("Name") %></ItemTemplate>
                                    <EditItemTemplate><asp:TextBox ID="txtLocName" runat="server" Text='<%# Bind("Name") %>' MaxLength="200" /></EditItemTemplate>
                                </asp:TemplateField>
                                <asp:TemplateField HeaderText="hdrOrderByDefinition">
                                    <ItemTemplate><%# GetSortByDefinitionValue(Eval("CfIdOrderable"), Eval("SysIdOrderable"), Eval("SortOrder"), Eval("OrderByDefinition")) %></ItemTemplate>
                                </asp:TemplateField>
                                <asp:TemplateField>
                                    <ItemTemplate><asp:LinkButton ID="btnEdit" runat="server" CommandName="Edit" resourcekey="cmdEdit" Text="Edit" Visible="false" /></ItemTemplate>
                                    <EditItemTemplate>
                                        <asp:LinkButton ID="lbUpdateOrderByItem" runat="server" CommandName="Update" resourcekey="cmdUpdate" Text="Update" />
                                        <asp:LinkButton ID="lbCancelOrderByItem" runat="server" CommandName="Cancel" resourcekey="cmdCancel" Text="Cancel" />
                                    </EditItemTemplate>
                                </asp:TemplateField>
                                <asp:TemplateField>
                                    <ItemTemplate><asp:LinkButton ID="btnUpdate" runat="server" CommandName="UpdateItem" resourcekey="cmdLocalize" Text="Localize" /></ItemTemplate>
                                    <EditItemTemplate />
                                </asp:TemplateField>
                                <asp:TemplateField Visible="false">
                                    <ItemTemplate>
                                        <asp:DropDownList ID="ddl" runat="server" Visible="false" />
                                        <asp:TextBox ID="textbox1" runat="server" MaxLength="200" Visible="false" />
                                        <asp:LinkButton ID="EditLocalizationItem" runat="server" CommandName="EditLocalizationItem" CommandArgument='<%# Eval("Id") %>' resourcekey="cmdLoad" Text="Load" Visible="false" />
                                        <asp:LinkButton ID="btnSave" runat="server" CommandName="btnSave" CommandArgument='<%# Eval("Id") %>' resourcekey="cmdSave" Text="Save" Visible="false" />
                                        <asp:LinkButton ID="lbDeleteLocalization" runat="server" CommandName="DeleteLocalizationItem" CommandArgument='<%# Eval("Id") %>' resourcekey="cmdDelete" Text="Delete" />
                                        <asp:LinkButton ID="CancelItem" runat="server" CommandName="CancelItem" resourcekey="cmdClose" Text="Close" Visible="false" />
                                    </ItemTemplate>
                                    <EditItemTemplate />
                                </asp:TemplateField>
                                <asp:TemplateField>
                                    <ItemTemplate />
                                </asp:TemplateField>
                            </Columns>
                        </asp:GridView>
                    </asp:Panel>
                </ContentTemplate>
            </asp:UpdatePanel>
            <asp:UpdateProgress ID="uppSortField" runat="server" AssociatedUpdatePanelID="upSortField"><ProgressTemplate>...</ProgressTemplate></asp:UpdateProgress>
        </asp:Panel>
        <asp:Panel ID="pnlUploadField" runat="server" Visible="false">
            <table class="LanraVexNewsForm">
                <tr><td><asp:Label ID="lblUploadContentType" runat="server" resourcekey="lblUploadContentType" /></td>
                    <td><asp:RadioButtonList ID="rblUploadContentType" runat="server" RepeatDirection="Horizontal">
                            <asp:ListItem Value="0" Selected="True" resourcekey="ucFiles">Files</asp:ListItem>
                            <asp:ListItem Value="1" resourcekey="ucImages">Images</asp:ListItem>
                        </asp:RadioButtonList></td></tr>
                <tr><td><asp:Label ID="lblUploadFileSizeLimit" runat="server" resourcekey="lblUploadFileSizeLimit" AssociatedControlID="tbxUploadFileSizeLimit" /></td>
                    <td><asp:TextBox ID="tbxUploadFileSizeLimit" runat="server" Columns="8" />
                        <asp:RequiredFieldValidator ID="rfvUploadFileSizeLimit" runat="server" ControlToValidate="tbxUploadFileSizeLimit" ValidationGroup="CustomField" Display="Dynamic" CssClass="NormalRed" Text="*" />
                        <asp:CompareValidator ID="cvUploadFileSizeLimit" runat="server" ControlToValidate="tbxUploadFileSizeLimit" Operator="DataTypeCheck" Type="Integer" ValidationGroup="CustomField" Display="Dynamic" CssClass="NormalRed" Text="*" /></td></tr>
                <tr><td><asp:Label ID="lblFileTypes" runat="server" resourcekey="lblFileTypes" AssociatedControlID="tbxFileTypes" /></td>
                    <td><asp:TextBox ID="tbxFileTypes" runat="server" MaxLength="300" /></td></tr>
            </table>
        </asp:Panel>
    </asp:Panel>

    <div class="LanraVexNewsButtons">
        <asp:Button ID="btnSaveField" runat="server" ValidationGroup="CustomField" resourcekey="btnSaveField" Text="Save" OnClick="btnSaveField_Click" />
        <asp:Button ID="btnUpdateField" runat="server" ValidationGroup="CustomField" Visible="false" resourcekey="btnUpdateField" Text="Update" OnClick="btnUpdateField_Click" />
        <asp:Button ID="btnCancel" runat="server" CausesValidation="false" Visible="false" resourcekey="btnCancel" Text="Cancel" OnClick="btnCancel_Click" />
        <asp:Button ID="btnClose" runat="server" CausesValidation="false" resourcekey="btnClose" Text="Close" OnClick="btnClose_Click" />
    </div>
</asp:Panel>
<asp:Label ID="lblSaveInfo" runat="server" EnableViewState="false" />
</asp:Panel>
<script type="text/javascript"><%= IncludeJavaScript %></script>
