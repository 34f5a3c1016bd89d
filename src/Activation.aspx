<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Activation.aspx.cs" Inherits="WebDashboard.Activation" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Activation</title>
</head>
<body>
    <form id="form1" runat="server" enctype="multipart/form-data">
        <p><asp:Label ID="Label1" runat="server" Text="System activation" /></p>
        <p><asp:Button ID="btnRequestLicense" runat="server" Text="Request License" OnClick="btnRequestLicense_Click" /></p>
        <p>
            <asp:FileUpload ID="FileUpload1" runat="server" />
            <asp:Button ID="btnApplyLicense" runat="server" Text="Apply License" OnClick="btnApplyLicense_Click" />
        </p>
    </form>
</body>
</html>
