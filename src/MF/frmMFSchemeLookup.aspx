<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="frmMFSchemeLookup.aspx.cs" Inherits="MF_frmMFSchemeLookup" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Scheme Lookup</title>
    <style type="text/css">
        .noDisplay { display: none; }
        .mwSymTxt { color: #0645ad; }
        .mL2 { margin-left: 2px; }
        .mwRwCsr { cursor: default; opacity: 0.5; }
    </style>
    <script type="text/javascript">
        // The page that opened the lookup receives the choice.
        function AddScheme() {
            if (window.opener && window.opener.AddScheme) window.opener.AddScheme.apply(window.opener, arguments);
        }
        function PopulateScrip() {
            if (window.opener && window.opener.PopulateScrip) window.opener.PopulateScrip.apply(window.opener, arguments);
            return false;
        }
    </script>
</head>
<body>
    <form id="frmMFSchemeLookup" runat="server">
        <asp:HiddenField ID="hidTokenNo" runat="server" />
        <asp:HiddenField ID="hdExchangeAllowed" runat="server" />
        <table>
            <tr>
                <td>Exchange</td>
                <td><asp:DropDownList ID="ddlExchange" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlExchange_SelectedIndexChanged" /></td>
                <td>AMC</td>
                <td><asp:DropDownList ID="ddlAMCName" runat="server" /></td>
            </tr>
            <tr>
                <td>Plan</td>
                <td><asp:DropDownList ID="ddlPlanName" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlPlanName_SelectedIndexChanged" /></td>
                <td>Option</td>
                <td><asp:DropDownList ID="ddlOptionName" runat="server" /></td>
            </tr>
            <tr>
                <td>Sub Option</td>
                <td><asp:DropDownList ID="ddlSubOption" runat="server" /></td>
                <td>Rating</td>
                <td><asp:DropDownList ID="ddlRating" runat="server" /></td>
            </tr>
            <tr>
                <td>Scheme Name</td>
                <td><asp:TextBox ID="txtSchemeName" runat="server" /></td>
                <td>Tax Saving</td>
                <td>
                    <asp:RadioButtonList ID="rdlstTaxSaving" runat="server" RepeatDirection="Horizontal">
                        <asp:ListItem Value="0" Text="No" />
                        <asp:ListItem Value="1" Text="Yes" />
                        <asp:ListItem Value="2" Text="All" Selected="True" />
                    </asp:RadioButtonList>
                </td>
            </tr>
            <tr id="trPanel" runat="server">
                <td>New Fund Offer</td>
                <td colspan="3">
                    <asp:RadioButtonList ID="rdlstNFO" runat="server" RepeatDirection="Horizontal">
                        <asp:ListItem Value="0" Text="No" Selected="True" />
                        <asp:ListItem Value="1" Text="Yes" />
                    </asp:RadioButtonList>
                </td>
            </tr>
            <tr id="trColorCode" runat="server">
                <td>Risk Colour</td>
                <td colspan="3"><asp:DropDownList ID="ddlColorCodeAll" runat="server" /></td>
            </tr>
            <tr>
                <td>Page Size</td>
                <td>
                    <asp:DropDownList ID="ddlPageSize" runat="server">
                        <asp:ListItem Value="5" />
                        <asp:ListItem Value="10" />
                        <asp:ListItem Value="20" />
                    </asp:DropDownList>
                </td>
                <td colspan="2">
                    <asp:Button ID="btnSearch" runat="server" Text="Search" OnClick="btnSearch_Click" />
                    <asp:Button ID="btnClear" runat="server" Text="Clear" OnClick="btnClear_Click" />
                </td>
            </tr>
        </table>
        <asp:ObjectDataSource ID="odsSchemeMaster" runat="server" TypeName="FT.MutualFundBL.MFManager"
            SelectMethod="GetSchemeList" OnSelecting="odsSchemeMaster_Selecting" EnableCaching="true">
            <SelectParameters>
                <asp:ControlParameter Name="strToken" ControlID="hidTokenNo" PropertyName="Value" />
            </SelectParameters>
        </asp:ObjectDataSource>
        <asp:GridView ID="grdSchemeList" runat="server" AutoGenerateColumns="false" AllowPaging="true"
            OnRowDataBound="grdSchemeList_RowDataBound">
            <Columns>
                <asp:TemplateField HeaderText="Action">
                    <ItemTemplate>
                        <%-- Not shown: RowDataBound moves the buttons into the cell when the user may trade. --%>
                        <asp:Panel ID="pnlActions" runat="server" Visible="false">
                            <asp:ImageButton ID="imgbtnPurchase" runat="server" AlternateText="Buy" />
                            <asp:ImageButton ID="imgbtnRedeem" runat="server" AlternateText="Redeem" />
                            <asp:ImageButton ID="imgbtnSIP" runat="server" AlternateText="SIP" />
                        </asp:Panel>
                    </ItemTemplate>
                </asp:TemplateField>
                <asp:BoundField DataField="sExchangeName" HeaderText="Exchange" />
                <asp:BoundField DataField="sAMCName" HeaderText="AMCName" />
                <asp:BoundField DataField="sSchemeName" HeaderText="SchemeName" />
                <asp:BoundField DataField="sPlan" HeaderText="Plan" />
                <asp:BoundField DataField="sOption" HeaderText="Option" />
                <asp:BoundField DataField="sNAV" HeaderText="NAV" />
                <asp:BoundField DataField="sNAVDate" HeaderText="NAVDate" />
                <asp:BoundField DataField="sISIN" HeaderText="ISIN" />
                <asp:BoundField DataField="sAMCSchemeCode" HeaderText="AMCSchemeCode" />
                <asp:BoundField DataField="nRating" HeaderText="Rating" />
                <asp:BoundField DataField="sColorDescription" HeaderText="Risk Value" />
            </Columns>
        </asp:GridView>
    </form>
</body>
</html>
