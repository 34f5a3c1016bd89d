<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="MonthlyBudget.aspx.cs" Inherits="WebDashboard.MonthlyBudget" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Monthly budget</title>
</head>
<body>
    <form id="form1" runat="server">
        <p>
            <asp:Label ID="Label1" runat="server" Text="Monthly budget" />
            <asp:Button ID="btnHome" runat="server" Text="Home" OnClick="btnHome_Click" />
        </p>
        <p>
            <asp:Label ID="Label2" runat="server" Text="Year" />
            <asp:DropDownList ID="dpYearPicker" runat="server" AutoPostBack="true" DataSourceID="SqlDataSource2"
                DataTextField="BudgetYear" DataValueField="BudgetYear" OnSelectedIndexChanged="dpYearPicker_SelectedIndexChanged" />
            <asp:SqlDataSource ID="SqlDataSource2" runat="server" ConnectionString="<%$ ConnectionStrings:conStr %>"
                SelectCommand="GetBudgetYears" SelectCommandType="StoredProcedure" />
            <asp:Label ID="Label3" runat="server" Text="Category" />
            <asp:DropDownList ID="dpBudCategory" runat="server" AutoPostBack="true" DataSourceID="SqlDataSource1"
                DataTextField="TypeName" DataValueField="TypeID" OnSelectedIndexChanged="dpBudCategory_SelectedIndexChanged" />
            <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:conStr %>"
                SelectCommand="GetBudgetTypes" SelectCommandType="StoredProcedure" />
        </p>
        <p>
            <asp:Label ID="Label4" runat="server" Text="Value" />
            <asp:TextBox ID="txtBudVal" runat="server" />
            <asp:Button ID="btnUpdate" runat="server" Text="Update" OnClick="btnUpdate_Click" />
        </p>
        <asp:GridView ID="gridBudget" runat="server" AutoGenerateSelectButton="true" OnSelectedIndexChanged="gridBudget_SelectedIndexChanged" />
    </form>
</body>
</html>
