<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="MembershipDuesPay.aspx.cs" Inherits="TouchBaseWebSite.MembershipDuesPay" %>

<!DOCTYPE html>
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server">
    <title>Membership Dues</title>
    <style>
        body { font-family: Arial, sans-serif; margin: 20px; background-size: cover; }
        .box { max-width: 520px; background: #fff; border: 1px solid #ccc; padding: 12px; }
        .row { margin: 8px 0; }
        .row label { display: block; font-weight: bold; }
        .err { color: #c00; }
        .photo { max-width: 100%; }
    </style>
</head>
<body id="body_imagebackground" runat="server">
    <form id="form1" runat="server">
        <asp:ScriptManager runat="server" />
        <asp:UpdateProgress ID="updProgress" runat="server" AssociatedUpdatePanelID="UpdatePanel1">
            <ProgressTemplate>Please wait...</ProgressTemplate>
        </asp:UpdateProgress>
        <asp:UpdatePanel ID="UpdatePanel1" runat="server">
            <ContentTemplate>
                <asp:Panel ID="pnl_event" runat="server" CssClass="box">
                    <asp:Button ID="btn_back" runat="server" Text="Back" CausesValidation="false" OnClick="btn_back_Click" />
                    <div class="row"><asp:Image ID="img_photo" runat="server" CssClass="photo" AlternateText="" /></div>
                    <h2><asp:Label ID="lbl_title" runat="server" /></h2>
                    <p><asp:Label ID="lbl_description" runat="server" /></p>

                    <div id="div_member" runat="server" class="row">
                        <label for="ddl_memberlist">Member</label>
                        <asp:DropDownList ID="ddl_memberlist" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddl_memberlist_SelectedIndexChanged" />
                        <asp:RequiredFieldValidator ID="RequiredFieldValidator8" runat="server" ControlToValidate="ddl_memberlist" InitialValue="0"
                            ErrorMessage="Select a member." Display="Dynamic" CssClass="err" />
                    </div>

                    <div id="div_personalDetails" runat="server" visible="false">
                        <div class="row">
                            <label for="txt_name">Name</label>
                            <asp:TextBox ID="txt_name" runat="server" MaxLength="200" />
                            <asp:RequiredFieldValidator ID="RequiredFieldValidator12" runat="server" ControlToValidate="txt_name"
                                ErrorMessage="Enter the name." Display="Dynamic" CssClass="err" />
                        </div>
                        <div class="row">
                            <label for="txt_Mobilenumber">Mobile number</label>
                            <asp:DropDownList ID="ddl_personalcountrycode" runat="server" />
                            <asp:RequiredFieldValidator ID="RequiredFieldValidator13" runat="server" ControlToValidate="ddl_personalcountrycode" InitialValue="0"
                                ErrorMessage="Select the country code." Display="Dynamic" CssClass="err" />
                            <asp:TextBox ID="txt_Mobilenumber" runat="server" MaxLength="10" />
                            <asp:RegularExpressionValidator ID="RegularExpressionValidator2" runat="server" ControlToValidate="txt_Mobilenumber"
                                ValidationExpression="^[0-9]{10}$" ErrorMessage="Enter a 10 digit mobile number." Display="Dynamic" CssClass="err" />
                            <asp:RequiredFieldValidator ID="RequiredFieldValidator16" runat="server" ControlToValidate="txt_Mobilenumber"
                                ErrorMessage="Enter the mobile number." Display="Dynamic" CssClass="err" />
                        </div>
                        <div class="row">
                            <label for="txt_EmailID">Email</label>
                            <asp:TextBox ID="txt_EmailID" runat="server" MaxLength="200" />
                            <asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="txt_EmailID"
                                ValidationExpression="\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*" ErrorMessage="Enter a valid email." Display="Dynamic" CssClass="err" />
                            <asp:RequiredFieldValidator ID="RequiredFieldValidator17" runat="server" ControlToValidate="txt_EmailID"
                                ErrorMessage="Enter the email." Display="Dynamic" CssClass="err" />
                        </div>
                        <div class="row">
                            <label>Fees type</label>
                            <asp:RadioButtonList ID="rdo_feestype" runat="server" />
                            <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="rdo_feestype"
                                ErrorMessage="Select a fees type." Display="Dynamic" CssClass="err" />
                        </div>
                    </div>
                    <asp:Button ID="btn_pay" runat="server" Text="Pay" Visible="false" OnClick="btn_pay_Click" />
                </asp:Panel>

                <asp:Panel ID="pnl_nodata" runat="server" Visible="false" CssClass="box">
                    <p>No data found.</p>
                </asp:Panel>
            </ContentTemplate>
        </asp:UpdatePanel>
    </form>
</body>
</html>
