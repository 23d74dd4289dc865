<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="weblinkchild.aspx.cs" Inherits="TouchBaseWebSite.weblinkchild" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <meta name="viewport" content="width=device-width, initial-scale=1" />
    <title>Web link</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:UpdateProgress ID="UpdateProgress1" runat="server" AssociatedUpdatePanelID="upd1">
            <ProgressTemplate>Loading...</ProgressTemplate>
        </asp:UpdateProgress>
        <asp:UpdatePanel ID="upd1" runat="server">
            <ContentTemplate>
                <h1><asp:Label ID="lbl_mainheading" runat="server" /></h1>
                <div><asp:Literal ID="ltrl_categorydescrition" runat="server" /></div>
                <h2><asp:Label ID="lbl_aboutheading" runat="server" /></h2>
                <asp:Panel ID="pnl_htmlcode" runat="server" Visible="false">
                    <asp:Literal ID="ltrl_htmlcode" runat="server" />
                </asp:Panel>
                <asp:Panel ID="pnl_pdf" runat="server" Visible="false">
                    <asp:Literal ID="ltEmbed" runat="server" />
                </asp:Panel>
                <asp:Repeater ID="rptr_child1" runat="server">
                    <ItemTemplate>
                        <div><a href='weblinkchild.aspx?CID=<%# Eval("pk_weblink_child_id") %>'><img src='<%# Server.HtmlEncode(Convert.ToString(Eval("logo_image"))) %>' alt="" width="80" /> <%# Server.HtmlEncode(Convert.ToString(Eval("Title"))) %></a></div>
                    </ItemTemplate>
                </asp:Repeater>
            </ContentTemplate>
        </asp:UpdatePanel>
    </form>
</body>
</html>
