<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Pay.aspx.cs" Inherits="TouchBaseWebSite.Pay" %>

<!DOCTYPE html>
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server">
    <title>Pay</title>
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
        <asp:Panel ID="pnl_event" runat="server" CssClass="box">
            <asp:Button ID="btn_back" runat="server" Text="Back" CausesValidation="false" OnClick="btn_back_Click" />
            <div class="row"><asp:Image ID="img_photo" runat="server" CssClass="photo" AlternateText="" /></div>
            <h2><asp:Label ID="lbl_title" runat="server" /></h2>
            <p><asp:Label ID="lbl_description" runat="server" /></p>

            <div id="div_AllDistrict" runat="server" class="row" visible="false">
                <label for="ddl_district_list">District</label>
                <asp:DropDownList ID="ddl_district_list" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddl_district_list_SelectedIndexChanged" />
                <asp:RequiredFieldValidator ID="RequiredFieldValidator11" runat="server" ControlToValidate="ddl_district_list" InitialValue="0"
                    ErrorMessage="Select a district." Display="Dynamic" CssClass="err" />
            </div>
            <div id="div_club" runat="server" class="row">
                <label for="ddl_clublist">Club</label>
                <asp:DropDownList ID="ddl_clublist" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddl_clublist_SelectedIndexChanged" />
                <asp:RequiredFieldValidator ID="RequiredFieldValidator9" runat="server" ControlToValidate="ddl_clublist" InitialValue="0"
                    ErrorMessage="Select a club." Display="Dynamic" CssClass="err" />
            </div>
            <div id="div_member" runat="server" class="row">
                <label for="ddl_memberlist">Member</label>
                <asp:DropDownList ID="ddl_memberlist" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddl_memberlist_SelectedIndexChanged" />
                <asp:RequiredFieldValidator ID="RequiredFieldValidator8" runat="server" ControlToValidate="ddl_memberlist" InitialValue="0"
                    ErrorMessage="Select a member." Display="Dynamic" CssClass="err" />
            </div>

            <div id="div_personalDetails" runat="server" visible="false">
                <div id="div_distnumber" runat="server" class="row" visible="false">
                    <label for="txt_DistrictNumber">District number</label>
                    <asp:TextBox ID="txt_DistrictNumber" runat="server" MaxLength="50" />
                    <asp:RequiredFieldValidator ID="RequiredFieldValidator15" runat="server" ControlToValidate="txt_DistrictNumber" Enabled="false"
                        ErrorMessage="Enter the district number." Display="Dynamic" CssClass="err" />
                </div>
                <div id="div_clubname" runat="server" class="row" visible="false">
                    <label for="txt_ClubName">Club name</label>
                    <asp:TextBox ID="txt_ClubName" runat="server" MaxLength="200" />
                    <asp:RequiredFieldValidator ID="RequiredFieldValidator14" runat="server" ControlToValidate="txt_ClubName" Enabled="false"
                        ErrorMessage="Enter the club name." Display="Dynamic" CssClass="err" />
                </div>
                <div id="div_membername" runat="server" class="row" visible="false">
                    <label for="txt_name">Name</label>
                    <asp:TextBox ID="txt_name" runat="server" MaxLength="200" Enabled="false" />
                    <asp:RequiredFieldValidator ID="RequiredFieldValidator12" runat="server" ControlToValidate="txt_name" Enabled="false"
                        ErrorMessage="Enter the name." Display="Dynamic" CssClass="err" />
                </div>
                <div id="div_countrycode" runat="server" class="row" visible="false">
                    <label for="ddl_personalcountrycode">Country</label>
                    <asp:DropDownList ID="ddl_personalcountrycode" runat="server" />
                    <asp:RequiredFieldValidator ID="RequiredFieldValidator13" runat="server" ControlToValidate="ddl_personalcountrycode" InitialValue="0" Enabled="false"
                        ErrorMessage="Select the country." Display="Dynamic" CssClass="err" />
                </div>
                <div id="div_mobile" runat="server" class="row" visible="false">
                    <label for="txt_Mobilenumber">Mobile number</label>
                    <asp:TextBox ID="txt_Mobilenumber" runat="server" MaxLength="10" />
                    <asp:RequiredFieldValidator ID="RequiredFieldValidator16" runat="server" ControlToValidate="txt_Mobilenumber" Enabled="false"
                        ErrorMessage="Enter the mobile number." Display="Dynamic" CssClass="err" />
                </div>
                <div id="div_Emailid" runat="server" class="row" visible="false">
                    <label for="txt_EmailID">Email</label>
                    <asp:TextBox ID="txt_EmailID" runat="server" MaxLength="200" />
                    <asp:RequiredFieldValidator ID="RequiredFieldValidator17" runat="server" ControlToValidate="txt_EmailID" Enabled="false"
                        ErrorMessage="Enter the email." Display="Dynamic" CssClass="err" />
                </div>

                <div id="div_form" runat="server" visible="false">
                    <div id="div_tshirt" runat="server" class="row" visible="false">
                        <label for="ddl_tshirtsize">T-shirt size</label>
                        <asp:DropDownList ID="ddl_tshirtsize" runat="server" />
                        <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="ddl_tshirtsize" InitialValue="0" Enabled="false"
                            ErrorMessage="Select a T-shirt size." Display="Dynamic" CssClass="err" />
                    </div>
                    <div id="div_food" runat="server" class="row" visible="false">
                        <label for="ddl_foodpreference">Food preference</label>
                        <asp:DropDownList ID="ddl_foodpreference" runat="server" />
                        <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="ddl_foodpreference" InitialValue="0" Enabled="false"
                            ErrorMessage="Select a food preference." Display="Dynamic" CssClass="err" />
                    </div>
                    <div id="div_partnerdet" runat="server" visible="false">
                        <div id="div_partnername" runat="server" class="row" visible="false">
                            <label for="txt_PartnerName">Partner name</label>
                            <asp:TextBox ID="txt_PartnerName" runat="server" MaxLength="200" />
                            <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="txt_PartnerName" Enabled="false"
                                ErrorMessage="Enter the partner's name." Display="Dynamic" CssClass="err" />
                        </div>
                        <div id="div_partnercontrycode" runat="server" class="row" visible="false">
                            <label for="ddl_countrycode">Partner's country</label>
                            <asp:DropDownList ID="ddl_countrycode" runat="server" />
                            <asp:RequiredFieldValidator ID="RequiredFieldValidator7" runat="server" ControlToValidate="ddl_countrycode" InitialValue="0" Enabled="false"
                                ErrorMessage="Select the partner's country." Display="Dynamic" CssClass="err" />
                        </div>
                        <div id="div_partnermobile" runat="server" class="row" visible="false">
                            <label for="txt_partnermobilenumber">Partner's mobile number</label>
                            <asp:TextBox ID="txt_partnermobilenumber" runat="server" MaxLength="10" />
                            <asp:RequiredFieldValidator ID="RequiredFieldValidator4" runat="server" ControlToValidate="txt_partnermobilenumber" Enabled="false"
                                ErrorMessage="Enter the partner's mobile number." Display="Dynamic" CssClass="err" />
                        </div>
                        <div id="div_partneremail" runat="server" class="row" visible="false">
                            <label for="txt_partneremailid">Partner's email</label>
                            <asp:TextBox ID="txt_partneremailid" runat="server" MaxLength="200" />
                            <asp:RequiredFieldValidator ID="RequiredFieldValidator5" runat="server" ControlToValidate="txt_partneremailid" Enabled="false"
                                ErrorMessage="Enter the partner's email." Display="Dynamic" CssClass="err" />
                            <asp:RegularExpressionValidator ID="RegularExpressionValidator3" runat="server" ControlToValidate="txt_partneremailid" Enabled="false"
                                ValidationExpression="\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*" ErrorMessage="Enter a valid email." Display="Dynamic" CssClass="err" />
                        </div>
                        <div id="div_partnergender" runat="server" class="row" visible="false">
                            <label for="ddl_partnergender">Partner's gender</label>
                            <asp:DropDownList ID="ddl_partnergender" runat="server">
                                <asp:ListItem Text="-Select-" Value="0" />
                                <asp:ListItem Text="Male" Value="Male" />
                                <asp:ListItem Text="Female" Value="Female" />
                            </asp:DropDownList>
                            <asp:RequiredFieldValidator ID="RequiredFieldValidator6" runat="server" ControlToValidate="ddl_partnergender" InitialValue="0" Enabled="false"
                                ErrorMessage="Select the partner's gender." Display="Dynamic" CssClass="err" />
                        </div>
                    </div>
                    <div id="div_remark" runat="server" class="row" visible="false">
                        <label for="txt_remark"><asp:Label ID="lbl_remartitle" runat="server" /></label>
                        <asp:TextBox ID="txt_remark" runat="server" MaxLength="1000" />
                        <asp:RequiredFieldValidator ID="RequiredFieldValidator10" runat="server" ControlToValidate="txt_remark" Enabled="false"
                            ErrorMessage="This field is required." Display="Dynamic" CssClass="err" />
                    </div>
                </div>
            </div>
            <p>Amount: <asp:Label ID="lbl_cost" runat="server" /></p>
            <asp:Button ID="btn_pay" runat="server" Text="Pay" Visible="false" OnClick="btn_pay_Click" />
        </asp:Panel>

        <asp:Panel ID="pnl_nodata" runat="server" Visible="false" CssClass="box">
            <p>No data found.</p>
        </asp:Panel>
    </form>
</body>
</html>
