<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Payment.aspx.cs" Inherits="TouchBaseWebSite.Payment" %>

<!DOCTYPE html>
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server">
    <title>Payment</title>
    <style>
        body { font-family: Arial, sans-serif; margin: 20px; }
        .box { border: 1px solid #ccc; padding: 10px; margin: 10px 0; max-width: 480px; }
        .upi-logo { height: 32px; }
    </style>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager runat="server" />
        <asp:UpdateProgress ID="UpdateProgress4" runat="server" AssociatedUpdatePanelID="up_payment_method">
            <ProgressTemplate>Please wait...</ProgressTemplate>
        </asp:UpdateProgress>
        <asp:UpdatePanel ID="up_payment_method" runat="server">
            <ContentTemplate>
                <h2>Payment</h2>
                <p>Purpose of payment: <asp:Label ID="lbl_Purpose_of_Payment" runat="server" /></p>
                <p>Amount: <asp:Label ID="lbl_amount" runat="server" /></p>

                <asp:Panel ID="pnl_PaymentOption" runat="server" CssClass="box">
                    <h3>Choose a payment option</h3>
                    <asp:DataList ID="dl_paymentOptions" runat="server" DataKeyField="pk_payment_option_id"
                        OnItemDataBound="dl_paymentOptions_OnItemDataBound" OnItemCommand="dl_paymentOptions_ItemCommand">
                        <ItemTemplate>
                            <asp:LinkButton ID="lnk_paymentOption" runat="server" CommandName="Select"
                                CommandArgument='<%# Eval("pk_payment_option_id") %>' Text='<%# Eval("payment_option_name") %>' />
                        </ItemTemplate>
                    </asp:DataList>
                </asp:Panel>

                <asp:Panel ID="pnl_UPI_Section" runat="server" Visible="false" CssClass="box">
                    <asp:Panel ID="pnl_QR_code" runat="server">
                        <h3>Pay by UPI QR code</h3>
                        <asp:LinkButton ID="lnk_changeUPI_Qrcode_to_PaymentOption" runat="server" Text="Change"
                            OnClick="lnk_changeUPI_Qrcode_to_PaymentOption_Click" />
                        <div><asp:Image ID="img_QR_code" runat="server" AlternateText="QR code" /></div>
                        <p>Amount: <asp:Label ID="lbl_qrcode_amount" runat="server" /></p>
                        <asp:Image ID="img_graycolorimage" runat="server" AlternateText="" />
                        <asp:LinkButton ID="lnk_From_QR_Code_To_UPIList" runat="server" Text="Pay using a UPI app or UPI ID"
                            OnClick="lnk_From_QR_Code_To_UPIList_Click" />
                    </asp:Panel>

                    <asp:Panel ID="pnl_UPI_Options" runat="server" Visible="false">
                        <h3>UPI</h3>
                        <asp:LinkButton ID="lnk_changeUPI_To_PaymentOption" runat="server" Text="Change"
                            OnClick="lnk_changeUPI_To_PaymentOption_Click" />
                        <asp:DataList ID="dl_UPIlist" runat="server" DataKeyField="pk_upi_id" RepeatDirection="Horizontal"
                            OnItemDataBound="dl_UPIlist_OnItemDataBound" OnItemCommand="dl_UPIlist_ItemCommand">
                            <ItemTemplate>
                                <asp:Image ID="img_upi" runat="server" CssClass="upi-logo" ImageUrl='<%# Eval("upi_image") %>'
                                    AlternateText='<%# Eval("upi_name") %>' />
                                <asp:LinkButton ID="lnk_upi" runat="server" CommandName="Select"
                                    CommandArgument='<%# Eval("pk_upi_id") %>' Text='<%# Eval("upi_name") %>' />
                            </ItemTemplate>
                        </asp:DataList>
                        <p>Or enter your UPI ID: <asp:TextBox ID="txt_UPI_ID" runat="server" /></p>
                        <asp:Button ID="btn_VerifyUPI_and_pay" runat="server" Text="Verify and pay"
                            OnClick="btn_VerifyUPI_and_pay_Click" />
                    </asp:Panel>

                    <asp:Panel ID="pnl_UPI_Options_dropdownlist" runat="server" Visible="false">
                        <asp:HiddenField ID="hdn_UPID_Option" runat="server" />
                        <asp:LinkButton ID="lnk_changeUPI_Dropdown_To_UPIoptions" runat="server" Text="Change"
                            OnClick="lnk_changeUPI_Dropdown_To_UPIoptions_Click" />
                        <div><asp:Image ID="img_UIPID" runat="server" CssClass="upi-logo" AlternateText="UPI app" /></div>
                        <p>UPI ID: <asp:TextBox ID="txt_dropdownlist_UPIID" runat="server" />
                            <asp:DropDownList ID="ddl_UPIID_tag_list" runat="server" /></p>
                        <asp:Button ID="btn_VerifyUPI_Dropdownlist_and_pay" runat="server" Text="Verify and pay"
                            OnClick="btn_VerifyUPI_Dropdownlist_and_pay_Click" />
                    </asp:Panel>
                </asp:Panel>

                <asp:Panel ID="pnl_card_section" runat="server" Visible="false" CssClass="box">
                    <h3>Debit / Credit card</h3>
                    <asp:LinkButton ID="lnk_change_card_to_paymentoption" runat="server" Text="Change"
                        OnClick="lnk_change_card_to_paymentoption_Click" />
                    <p>Card number: <asp:TextBox ID="txt_card_number" runat="server" MaxLength="19" /></p>
                    <p>Expiry: <asp:TextBox ID="txt_card_Expiry_month" runat="server" MaxLength="2" Width="40" placeholder="MM" />
                        / <asp:TextBox ID="txt_card_Expiry_year" runat="server" MaxLength="4" Width="60" placeholder="YY" /></p>
                    <p>CVV: <asp:TextBox ID="txt_card_CVV" runat="server" MaxLength="4" Width="60" TextMode="Password" /></p>
                    <asp:Button ID="btn_Pay_card" runat="server" Text="Pay" OnClick="btn_Pay_card_Click" />
                </asp:Panel>

                <asp:Panel ID="pnl_netbanking" runat="server" Visible="false" CssClass="box">
                    <h3>Net banking</h3>
                    <asp:LinkButton ID="lnk_change_Netbanking_to_paymentoption" runat="server" Text="Change"
                        OnClick="lnk_change_Netbanking_to_paymentoption_Click" />
                    <p><asp:DropDownList ID="ddl_Netbanking_banklist" runat="server" /></p>
                    <asp:Button ID="btn_netbanking_pay" runat="server" Text="Pay" OnClick="btn_netbanking_pay_Click" />
                </asp:Panel>
            </ContentTemplate>
        </asp:UpdatePanel>
    </form>
</body>
</html>
