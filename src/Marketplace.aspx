<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Marketplace.aspx.cs" Inherits="TouchBaseWebSite.Marketplace" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <meta name="viewport" content="width=device-width, initial-scale=1" />
    <title>Marketplace</title>
    <style>
        body { font-family: Arial, sans-serif; margin: 0 auto; max-width: 640px; padding: 16px; }
        .purpose { display: block; border: 1px solid #ccc; margin: 8px 0; padding: 10px; text-decoration: none; color: #222; }
    </style>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="sc_manager1" runat="server" />
        <asp:UpdateProgress ID="UpdateProgress4" runat="server" AssociatedUpdatePanelID="UpdateGroup">
            <ProgressTemplate>Please wait...</ProgressTemplate>
        </asp:UpdateProgress>
        <asp:UpdatePanel ID="UpdateGroup" runat="server">
            <ContentTemplate>
                <div>
                    <asp:Image ID="img_logo" runat="server" AlternateText="Club logo" Height="80" />
                    <h2><asp:Label ID="lbl_clubname" runat="server" /></h2>
                    <p>District <asp:Label ID="lbl_districtnumber" runat="server" /></p>
                </div>
                <asp:Repeater ID="rpter_purpose" runat="server">
                    <ItemTemplate>
                        <a class="purpose" href='<%# "comman.aspx?PID=" + Eval("pk_payment_id") + "&amp;ID=" + Eval("fk_group_master_id") %>'>
                            <strong><%# Server.HtmlEncode(Eval("Title").ToString()) %></strong>
                            <span>&#8377; <%# Eval("pamount") %></span>
                        </a>
                    </ItemTemplate>
                </asp:Repeater>
            </ContentTemplate>
        </asp:UpdatePanel>
    </form>
</body>
</html>
