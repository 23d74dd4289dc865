namespace TouchBaseWebSite
{
    public partial class Payment
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.UpdateProgress UpdateProgress4;

        protected global::System.Web.UI.UpdatePanel up_payment_method;

        protected global::System.Web.UI.WebControls.Label lbl_Purpose_of_Payment;

        protected global::System.Web.UI.WebControls.Label lbl_amount;

        protected global::System.Web.UI.WebControls.Panel pnl_PaymentOption;

        protected global::System.Web.UI.WebControls.DataList dl_paymentOptions;

        protected global::System.Web.UI.WebControls.Panel pnl_UPI_Section;

        protected global::System.Web.UI.WebControls.Panel pnl_QR_code;

        protected global::System.Web.UI.WebControls.LinkButton lnk_changeUPI_Qrcode_to_PaymentOption;

        protected global::System.Web.UI.WebControls.Image img_QR_code;

        protected global::System.Web.UI.WebControls.Label lbl_qrcode_amount;

        protected global::System.Web.UI.WebControls.Image img_graycolorimage;

        protected global::System.Web.UI.WebControls.LinkButton lnk_From_QR_Code_To_UPIList;

        protected global::System.Web.UI.WebControls.Panel pnl_UPI_Options;

        protected global::System.Web.UI.WebControls.LinkButton lnk_changeUPI_To_PaymentOption;

        protected global::System.Web.UI.WebControls.DataList dl_UPIlist;

        protected global::System.Web.UI.WebControls.TextBox txt_UPI_ID;

        protected global::System.Web.UI.WebControls.Button btn_VerifyUPI_and_pay;

        protected global::System.Web.UI.WebControls.Panel pnl_UPI_Options_dropdownlist;

        protected global::System.Web.UI.WebControls.HiddenField hdn_UPID_Option;

        protected global::System.Web.UI.WebControls.LinkButton lnk_changeUPI_Dropdown_To_UPIoptions;

        protected global::System.Web.UI.WebControls.Image img_UIPID;

        protected global::System.Web.UI.WebControls.TextBox txt_dropdownlist_UPIID;

        protected global::System.Web.UI.WebControls.DropDownList ddl_UPIID_tag_list;

        protected global::System.Web.UI.WebControls.Button btn_VerifyUPI_Dropdownlist_and_pay;

        protected global::System.Web.UI.WebControls.Panel pnl_card_section;

        protected global::System.Web.UI.WebControls.LinkButton lnk_change_card_to_paymentoption;

        protected global::System.Web.UI.WebControls.TextBox txt_card_number;

        protected global::System.Web.UI.WebControls.TextBox txt_card_Expiry_month;

        protected global::System.Web.UI.WebControls.TextBox txt_card_Expiry_year;

        protected global::System.Web.UI.WebControls.TextBox txt_card_CVV;

        protected global::System.Web.UI.WebControls.Button btn_Pay_card;

        protected global::System.Web.UI.WebControls.Panel pnl_netbanking;

        protected global::System.Web.UI.WebControls.LinkButton lnk_change_Netbanking_to_paymentoption;

        protected global::System.Web.UI.WebControls.DropDownList ddl_Netbanking_banklist;

        protected global::System.Web.UI.WebControls.Button btn_netbanking_pay;
    }
}
