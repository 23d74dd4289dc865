<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="event_pay_v2.aspx.cs" Inherits="TouchBaseWebSite.event_pay_v2" %>

<!DOCTYPE html>
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
    <title>Event registration</title>
    <style>
        body { font-family: Arial, sans-serif; margin: 20px; background-size: cover; }
        .box { max-width: 520px; background: #fff; border: 1px solid #ccc; padding: 12px; }
        .row { margin: 8px 0; }
        .row label { display: block; font-weight: bold; }
        .err { color: #c00; }
        .photo { max-width: 100%; }
    </style>
    <script src="<%= System.Configuration.ConfigurationManager.AppSettings["cashfree_checkout_js"] %>"></script>
    <script>
        // Opens Cashfree's checkout for the payment session that btn_pay_Click put in hdn_session_id.
        function openPay() {
            var cashfree = Cashfree({ mode: document.getElementById("hdn_XEnvironment").value });
            cashfree.checkout({ paymentSessionId: document.getElementById("hdn_session_id").value, redirectTarget: "_self" });
        }
    </script>
</head>
<body id="body_imagebackground" runat="server">
    <form id="form1" runat="server">
        <asp:ScriptManager runat="server" />
        <asp:Label ID="lbl_Error" runat="server" CssClass="err" />
        <asp:UpdateProgress ID="updProgress" runat="server" AssociatedUpdatePanelID="UpdatePanel1">
            <ProgressTemplate>Please wait...</ProgressTemplate>
        </asp:UpdateProgress>
        <asp:UpdatePanel ID="UpdatePanel1" runat="server">
            <Triggers>
                <asp:PostBackTrigger ControlID="btn_pay" />
                <asp:PostBackTrigger ControlID="btn_back" />
            </Triggers>
            <ContentTemplate>
                <asp:HiddenField ID="hdn_session_id" runat="server" />
                <asp:HiddenField ID="hdn_XEnvironment" runat="server" />
                <asp:Panel ID="pnl_event" runat="server" CssClass="box">
                    <asp:Button ID="btn_back" runat="server" Text="Back" CausesValidation="false" OnClick="btn_back_Click" />
                    <div class="row"><asp:Image ID="img_photo" runat="server" CssClass="photo" AlternateText="" /></div>
                    <h2><asp:Label ID="lbl_title" runat="server" /></h2>
                    <p><asp:Label ID="lbl_description" runat="server" /></p>

                    <div id="div_AllDistrict" runat="server" class="row" visible="false">
                        <label>District</label>
                        <asp:DropDownList ID="ddl_district_list" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddl_district_list_SelectedIndexChanged" />
                        <asp:RequiredFieldValidator ID="RequiredFieldValidator11" runat="server" ControlToValidate="ddl_district_list" InitialValue="0" ErrorMessage="Select a district." Display="Dynamic" CssClass="err" />
                    </div>
                    <div id="div_club" runat="server" class="row">
                        <label>Club</label>
                        <asp:DropDownList ID="ddl_clublist" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddl_clublist_SelectedIndexChanged" />
                        <asp:RequiredFieldValidator ID="RequiredFieldValidator9" runat="server" ControlToValidate="ddl_clublist" InitialValue="0" ErrorMessage="Select a club." Display="Dynamic" CssClass="err" />
                    </div>
                    <div id="div_member" runat="server" class="row">
                        <label>Member</label>
                        <asp:DropDownList ID="ddl_memberlist" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddl_memberlist_SelectedIndexChanged" />
                        <asp:RequiredFieldValidator ID="RequiredFieldValidator8" runat="server" ControlToValidate="ddl_memberlist" InitialValue="0" ErrorMessage="Select a member." Display="Dynamic" CssClass="err" />
                    </div>

                    <div id="div_personalDetails" runat="server" visible="false">
                        <div id="div1" runat="server" class="row">
                            <label>Registration type</label>
                            <asp:DropDownList ID="ddl_registrationtype" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddl_registrationtype_SelectedIndexChanged" />
                            <asp:RequiredFieldValidator ID="RequiredFieldValidator21" runat="server" ControlToValidate="ddl_registrationtype" InitialValue="0" ErrorMessage="Select a registration type." Display="Dynamic" CssClass="err" />
                        </div>
                        <div id="div_distnumber" runat="server" class="row" visible="false">
                            <label>District number</label>
                            <asp:TextBox ID="txt_DistrictNumber" runat="server" MaxLength="50" />
                            <asp:RequiredFieldValidator ID="RequiredFieldValidator15" runat="server" ControlToValidate="txt_DistrictNumber" Enabled="false" ErrorMessage="Enter the district number." Display="Dynamic" CssClass="err" />
                        </div>
                        <div id="div_clubname" runat="server" class="row" visible="false">
                            <label>Club name</label>
                            <asp:TextBox ID="txt_ClubName" runat="server" MaxLength="200" />
                            <asp:RequiredFieldValidator ID="RequiredFieldValidator14" runat="server" ControlToValidate="txt_ClubName" Enabled="false" ErrorMessage="Enter the club name." Display="Dynamic" CssClass="err" />
                        </div>
                        <div id="div_membername" runat="server" class="row" visible="false">
                            <label>Name</label>
                            <asp:TextBox ID="txt_name" runat="server" MaxLength="200" Enabled="false" />
                            <asp:RequiredFieldValidator ID="RequiredFieldValidator12" runat="server" ControlToValidate="txt_name" Enabled="false" ErrorMessage="Enter the name." Display="Dynamic" CssClass="err" />
                        </div>
                        <div id="div_countrycode" runat="server" class="row" visible="false">
                            <label>Country</label>
                            <asp:DropDownList ID="ddl_personalcountrycode" runat="server" />
                            <asp:RequiredFieldValidator ID="RequiredFieldValidator13" runat="server" ControlToValidate="ddl_personalcountrycode" InitialValue="0" Enabled="false" ErrorMessage="Select the country." Display="Dynamic" CssClass="err" />
                        </div>
                        <div id="div_mobile" runat="server" class="row" visible="false">
                            <label>Mobile number</label>
                            <asp:TextBox ID="txt_Mobilenumber" runat="server" MaxLength="15" Visible="false" />
                            <asp:Label ID="lbl_mobilenumber" runat="server" />
                            <asp:RegularExpressionValidator ID="RegularExpressionValidator2" runat="server" ControlToValidate="txt_Mobilenumber" ValidationExpression="^[0-9]+$" ErrorMessage="Digits only." Display="Dynamic" CssClass="err" />
                            <asp:RegularExpressionValidator ID="RegularExpressionValidator4" runat="server" ControlToValidate="txt_Mobilenumber" ValidationExpression="^.{7,15}$" ErrorMessage="Enter a valid mobile number." Display="Dynamic" CssClass="err" />
                            <asp:RequiredFieldValidator ID="RequiredFieldValidator16" runat="server" ControlToValidate="txt_Mobilenumber" Enabled="false" ErrorMessage="Enter the mobile number." Display="Dynamic" CssClass="err" />
                        </div>
                        <div id="div_Emailid" runat="server" class="row" visible="false">
                            <label>Email</label>
                            <asp:TextBox ID="txt_EmailID" runat="server" MaxLength="200" Visible="false" />
                            <asp:Label ID="lbl_EmailId" runat="server" Visible="false" />
                            <asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="txt_EmailID" ValidationExpression="^[^@\s]+@[^@\s]+\.[^@\s]+$" ErrorMessage="Enter a valid email." Display="Dynamic" CssClass="err" />
                            <asp:RequiredFieldValidator ID="RequiredFieldValidator17" runat="server" ControlToValidate="txt_EmailID" Enabled="false" ErrorMessage="Enter the email." Display="Dynamic" CssClass="err" />
                        </div>
                    </div>

                    <div id="div_form" runat="server" visible="false">
                        <div id="div_tshirt" runat="server" class="row" visible="false">
                            <label>T-shirt size</label>
                            <asp:DropDownList ID="ddl_tshirtsize" runat="server" />
                            <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="ddl_tshirtsize" InitialValue="0" Enabled="false" ErrorMessage="Select the T-shirt size." Display="Dynamic" CssClass="err" />
                        </div>
                        <div id="div_food" runat="server" class="row" visible="false">
                            <label>Food preference</label>
                            <asp:DropDownList ID="ddl_foodpreference" runat="server" />
                            <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="ddl_foodpreference" InitialValue="0" Enabled="false" ErrorMessage="Select the food preference." Display="Dynamic" CssClass="err" />
                        </div>
                        <div id="div_partnerdet" runat="server" visible="false">
                            <h3>Partner</h3>
                            <div id="div_partnername" runat="server" class="row" visible="false">
                                <label>Partner name</label>
                                <asp:TextBox ID="txt_PartnerName" runat="server" MaxLength="200" />
                                <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="txt_PartnerName" Enabled="false" ErrorMessage="Enter the partner's name." Display="Dynamic" CssClass="err" />
                            </div>
                            <div id="div_partnercontrycode" runat="server" class="row" visible="false">
                                <label>Partner country</label>
                                <asp:DropDownList ID="ddl_countrycode" runat="server" />
                                <asp:RequiredFieldValidator ID="RequiredFieldValidator7" runat="server" ControlToValidate="ddl_countrycode" InitialValue="0" Enabled="false" ErrorMessage="Select the partner's country." Display="Dynamic" CssClass="err" />
                            </div>
                            <div id="div_partnermobile" runat="server" class="row" visible="false">
                                <label>Partner mobile</label>
                                <asp:TextBox ID="txt_partnermobilenumber" runat="server" MaxLength="15" />
                                <asp:RequiredFieldValidator ID="RequiredFieldValidator4" runat="server" ControlToValidate="txt_partnermobilenumber" Enabled="false" ErrorMessage="Enter the partner's mobile." Display="Dynamic" CssClass="err" />
                            </div>
                            <div id="div_partneremail" runat="server" class="row" visible="false">
                                <label>Partner email</label>
                                <asp:TextBox ID="txt_partneremailid" runat="server" MaxLength="200" />
                                <asp:RequiredFieldValidator ID="RequiredFieldValidator5" runat="server" ControlToValidate="txt_partneremailid" Enabled="false" ErrorMessage="Enter the partner's email." Display="Dynamic" CssClass="err" />
                                <asp:RegularExpressionValidator ID="RegularExpressionValidator3" runat="server" ControlToValidate="txt_partneremailid" Enabled="false" ValidationExpression="^[^@\s]+@[^@\s]+\.[^@\s]+$" ErrorMessage="Enter a valid email." Display="Dynamic" CssClass="err" />
                            </div>
                            <div id="div_partnergender" runat="server" class="row" visible="false">
                                <label>Partner gender</label>
                                <asp:DropDownList ID="ddl_partnergender" runat="server">
                                    <asp:ListItem Value="0" Text="-Select-" />
                                    <asp:ListItem Value="Male" Text="Male" />
                                    <asp:ListItem Value="Female" Text="Female" />
                                </asp:DropDownList>
                                <asp:RequiredFieldValidator ID="RequiredFieldValidator6" runat="server" ControlToValidate="ddl_partnergender" InitialValue="0" Enabled="false" ErrorMessage="Select the partner's gender." Display="Dynamic" CssClass="err" />
                            </div>
                        </div>
                        <div id="div_remark" runat="server" class="row" visible="false">
                            <label><asp:Label ID="lbl_remartitle" runat="server" /></label>
                            <asp:TextBox ID="txt_remark" runat="server" MaxLength="500" />
                            <asp:RequiredFieldValidator ID="RequiredFieldValidator10" runat="server" ControlToValidate="txt_remark" Enabled="false" ErrorMessage="Required." Display="Dynamic" CssClass="err" />
                        </div>
                        <div id="div_remark1" runat="server" class="row" visible="false">
                            <label><asp:Label ID="lbl_remartitle1" runat="server" /></label>
                            <asp:TextBox ID="txt_remark1" runat="server" MaxLength="500" />
                            <asp:RequiredFieldValidator ID="RequiredFieldValidator18" runat="server" ControlToValidate="txt_remark1" Enabled="false" ErrorMessage="Required." Display="Dynamic" CssClass="err" />
                        </div>
                        <div id="div_remark2" runat="server" class="row" visible="false">
                            <label><asp:Label ID="lbl_remartitle2" runat="server" /></label>
                            <asp:TextBox ID="txt_remark2" runat="server" MaxLength="500" />
                            <asp:RequiredFieldValidator ID="RequiredFieldValidator19" runat="server" ControlToValidate="txt_remark2" Enabled="false" ErrorMessage="Required." Display="Dynamic" CssClass="err" />
                        </div>
                        <div id="div_designation" runat="server" class="row" visible="false">
                            <label><asp:Label ID="lbl_designationtextname" runat="server" /></label>
                            <asp:DropDownList ID="ddl_designation" runat="server" />
                            <asp:RequiredFieldValidator ID="RequiredFieldValidator20" runat="server" ControlToValidate="ddl_designation" InitialValue="0" Enabled="false" ErrorMessage="Select one." Display="Dynamic" CssClass="err" />
                        </div>
                    </div>

                    <div class="row">
                        <asp:Label ID="Label1" runat="server" Text="Amount (INR): " />
                        <asp:Label ID="lbl_Amount" runat="server" Text="0" />
                    </div>
                    <asp:Button ID="btn_pay" runat="server" Text="Pay" Visible="false" OnClick="btn_pay_Click" />
                </asp:Panel>
                <asp:Panel ID="pnl_nodata" runat="server" CssClass="box" Visible="false">
                    <p>This event registration link is not available.</p>
                </asp:Panel>
            </ContentTemplate>
        </asp:UpdatePanel>
    </form>
</body>
</html>
