<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="comman.aspx.cs" Inherits="TouchBaseWebSite.comman" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <meta name="viewport" content="width=device-width, initial-scale=1" />
    <title>Payment</title>
    <style>
        body { font-family: Arial, sans-serif; background-size: cover; }
        .box { margin: 0 auto; max-width: 640px; padding: 16px; background: #fff; }
        .row { margin: 8px 0; }
        .row label { display: block; font-weight: bold; }
        .err { color: red; }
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
                <div class="box">
                    <asp:Image ID="img_clublogo" runat="server" AlternateText="Club logo" Height="80" />
                    <h2><asp:Label ID="lbl_clubname" runat="server" /></h2>
                    <p>District <asp:Label ID="lbl_districtnumber" runat="server" /></p>
                    <asp:Button ID="btn_back" runat="server" Text="Back" CausesValidation="false" OnClick="btn_back_Click" />
                    <hr />
                    <asp:Image ID="img_photo" runat="server" AlternateText="Purpose" Width="100%" />
                    <h3><asp:Label ID="lbl_title" runat="server" /></h3>
                    <p><asp:Label ID="lbl_description" runat="server" /></p>

                    <div id="div_clublist" runat="server" visible="false" class="row">
                        <label>Club</label>
                        <asp:DropDownList ID="ddl_clublist" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddl_clublist_SelectedIndexChanged" />
                        <asp:RequiredFieldValidator ID="RequiredFieldValidator9" runat="server" ControlToValidate="ddl_clublist" InitialValue="0" ErrorMessage="Select club" CssClass="err" Display="Dynamic" />
                    </div>
                    <div id="div_memberlist" runat="server" class="row">
                        <label>Member</label>
                        <asp:DropDownList ID="ddl_memberlist" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddl_memberlist_SelectedIndexChanged" />
                        <asp:RequiredFieldValidator ID="RequiredFieldValidator8" runat="server" ControlToValidate="ddl_memberlist" InitialValue="0" ErrorMessage="Select member" CssClass="err" Display="Dynamic" />
                    </div>
                    <p>Amount: &#8377; <asp:Label ID="lbl_cost" runat="server" /></p>

                    <div id="div_memberdet" runat="server" visible="false">
                        <div id="div_name" runat="server" class="row"><label>Name</label><asp:TextBox ID="txt_name" runat="server" ReadOnly="true" /></div>
                        <div id="div_mobilenumber" runat="server" class="row"><label>Mobile number</label><asp:TextBox ID="txt_Mobilenumber" runat="server" ReadOnly="true" /></div>
                        <div id="div_Emailid" runat="server" class="row"><label>Email ID</label><asp:TextBox ID="txt_EmailID" runat="server" ReadOnly="true" /></div>
                    </div>

                    <div id="div_form" runat="server" visible="false">
                        <div id="div_tshirt" runat="server" visible="false" class="row">
                            <label>T-shirt size</label>
                            <asp:DropDownList ID="ddl_tshirtsize" runat="server" />
                            <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" Enabled="false" ControlToValidate="ddl_tshirtsize" InitialValue="0" ErrorMessage="Select T-shirt size" CssClass="err" Display="Dynamic" />
                        </div>
                        <div id="div_food" runat="server" visible="false" class="row">
                            <label>Food preference</label>
                            <asp:DropDownList ID="ddl_foodpreference" runat="server">
                                <asp:ListItem Value="0" Text="-Select-" />
                                <asp:ListItem Value="Veg" Text="Veg" />
                                <asp:ListItem Value="Non-Veg" Text="Non-Veg" />
                            </asp:DropDownList>
                            <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" Enabled="false" ControlToValidate="ddl_foodpreference" InitialValue="0" ErrorMessage="Select food preference" CssClass="err" Display="Dynamic" />
                        </div>
                        <div id="div_partnerdet" runat="server" visible="false">
                            <h4>Partner details</h4>
                            <div id="div_partnername" runat="server" visible="false" class="row">
                                <label>Partner name</label>
                                <asp:TextBox ID="txt_PartnerName" runat="server" />
                                <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" Enabled="false" ControlToValidate="txt_PartnerName" ErrorMessage="Enter partner name" CssClass="err" Display="Dynamic" />
                            </div>
                            <div id="div_partnercontrycode" runat="server" visible="false" class="row">
                                <label>Country code</label>
                                <asp:DropDownList ID="ddl_countrycode" runat="server" />
                                <asp:RequiredFieldValidator ID="RequiredFieldValidator7" runat="server" Enabled="false" ControlToValidate="ddl_countrycode" InitialValue="0" ErrorMessage="Select country code" CssClass="err" Display="Dynamic" />
                            </div>
                            <div id="div_partnermobile" runat="server" visible="false" class="row">
                                <label>Partner mobile number</label>
                                <asp:TextBox ID="txt_partnermobilenumber" runat="server" MaxLength="15" />
                                <asp:RequiredFieldValidator ID="RequiredFieldValidator4" runat="server" Enabled="false" ControlToValidate="txt_partnermobilenumber" ErrorMessage="Enter partner mobile number" CssClass="err" Display="Dynamic" />
                            </div>
                            <div id="div_partneremail" runat="server" visible="false" class="row">
                                <label>Partner email ID</label>
                                <asp:TextBox ID="txt_partneremailid" runat="server" />
                                <asp:RequiredFieldValidator ID="RequiredFieldValidator5" runat="server" Enabled="false" ControlToValidate="txt_partneremailid" ErrorMessage="Enter partner email ID" CssClass="err" Display="Dynamic" />
                                <asp:RegularExpressionValidator ID="RegularExpressionValidator3" runat="server" Enabled="false" ControlToValidate="txt_partneremailid" ValidationExpression="\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*" ErrorMessage="Enter a valid email ID" CssClass="err" Display="Dynamic" />
                            </div>
                            <div id="div_partnergender" runat="server" visible="false" class="row">
                                <label>Partner gender</label>
                                <asp:DropDownList ID="ddl_partnergender" runat="server">
                                    <asp:ListItem Value="0" Text="-Select-" />
                                    <asp:ListItem Value="Male" Text="Male" />
                                    <asp:ListItem Value="Female" Text="Female" />
                                </asp:DropDownList>
                                <asp:RequiredFieldValidator ID="RequiredFieldValidator6" runat="server" Enabled="false" ControlToValidate="ddl_partnergender" InitialValue="0" ErrorMessage="Select partner gender" CssClass="err" Display="Dynamic" />
                            </div>
                        </div>
                        <div id="div_remark" runat="server" visible="false" class="row">
                            <label><asp:Label ID="lbl_remartitle" runat="server" /></label>
                            <asp:TextBox ID="txt_remark" runat="server" />
                            <asp:RequiredFieldValidator ID="RequiredFieldValidator10" runat="server" Enabled="false" ControlToValidate="txt_remark" ErrorMessage="Required" CssClass="err" Display="Dynamic" />
                        </div>
                    </div>

                    <asp:Button ID="btn_pay" runat="server" Text="Pay" Visible="false" OnClick="btn_pay_Click" />
                </div>
            </ContentTemplate>
        </asp:UpdatePanel>
    </form>
</body>
</html>
