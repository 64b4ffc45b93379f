<%@ Page Language="C#" AutoEventWireup="true" Inherits="DotNetNuke.Framework.DefaultPage" %>
<%-- Stand-in for the DotNetNuke page that hosts one module control. --%>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta content="text/html; charset=UTF-8" http-equiv="Content-Type" />
    <title>LanraVexNews</title>
</head>
<body>
    <form id="Form" runat="server">
        <asp:ScriptManager ID="ScriptManager" runat="server" />
        <div class="DnnModule">
            <asp:PlaceHolder ID="ModulePane" runat="server" />
        </div>
    </form>
</body>
</html>
