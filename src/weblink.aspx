<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="weblink.aspx.cs" Inherits="TouchBaseWebSite.weblink" %>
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
                <asp:Panel ID="pnl_event" runat="server">
                    <h1><asp:Label ID="lbl_mainheading" runat="server" /></h1>
                    <asp:Image ID="img_weblinkbaners" runat="server" AlternateText="" style="max-width:100%" />
                    <div><asp:Literal ID="ltrl_categorydescrition" runat="server" /></div>
                    <p><a id="href_mainbtntext" runat="server"><asp:Label ID="lbl_mainbtntext" runat="server" /></a></p>
                    <h2><asp:Label ID="lbl_aboutheading" runat="server" /></h2>
                    <div id="div_sublinks" runat="server">
                        <asp:Repeater ID="rptr_child1" runat="server">
                            <ItemTemplate>
                                <div><a href='weblinkchild.aspx?CID=<%# Eval("pk_weblink_child_id") %>'><img src='<%# Server.HtmlEncode(Convert.ToString(Eval("logo_image"))) %>' alt="" width="80" /> <%# Server.HtmlEncode(Convert.ToString(Eval("Title"))) %></a></div>
                            </ItemTemplate>
                        </asp:Repeater>
                    </div>
                    <asp:Panel ID="pnl_youtube" runat="server" Visible="false">
                        <iframe id="youtube_viewer" runat="server" width="560" height="315" frameborder="0" allowfullscreen="allowfullscreen"></iframe>
                    </asp:Panel>
                    <asp:Panel ID="pnl_htmlcode" runat="server" Visible="false">
                        <asp:Literal ID="ltrl_htmlcode" runat="server" />
                    </asp:Panel>
                </asp:Panel>
                <asp:Panel ID="pnl_nodata" runat="server" Visible="false">
                    <p>No data found.</p>
                </asp:Panel>
            </ContentTemplate>
        </asp:UpdatePanel>
    </form>
</body>
</html>
