/*
 * Shows a payment-method chooser and switches between card, UPI and net-banking panels on
 * postback. On first load it fetches one master DataSet through cls_payment.GetMaster_Data, using
 * Type and SessionID, keeps it in ViewState through ds_masterdata, and binds its first table to
 * the option list. Later handlers reuse that stored DataSet: table 1 holds UPI apps, table 2 holds
 * UPI tags keyed by fk_upi_id, and table 3 holds banks. The link handlers hide one panel, show
 * another and clear typed input, so returning to a section starts blank.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using TouchBase.Library;
using TouchBase.Library.Cashfree_BO;

namespace TouchBaseWebSite
{
    public partial class Payment : System.Web.UI.Page
    {
        /// <summary>
        /// Kept in ViewState so the master data survives postbacks without another query; it is
        /// null until LoadMasterData runs, and every handler that indexes its tables relies on that
        /// first load.
        /// </summary>
        public DataSet ds_masterdata
        {
            get
            {
                if (ViewState["ds_masterdata"] != null)
                    return (DataSet)ViewState["ds_masterdata"];
                return null;
            }
            set
            {
                ViewState["ds_masterdata"] = value;
            }
        }

        /// <summary>
        /// Returns 0 when unset; Page_Load sets it to 1 before LoadMasterData reads it.
        /// </summary>
        public int Type
        {
            get
            {
                if (ViewState["Type"] != null)
                    return (int)ViewState["Type"];
                return 0;
            }
            set
            {
                ViewState["Type"] = value;
            }
        }

        /// <summary>
        /// Returns the string "0" when unset, and that is the value LoadMasterData sends unless
        /// something assigns this property first.
        /// </summary>
        public string SessionID
        {
            get
            {
                if (ViewState["SessionID"] != null)
                    return (string)ViewState["SessionID"];
                return "0";
            }
            set
            {
                ViewState["SessionID"] = value;
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // The OR adds TLS 1.1 and 1.2 to the protocols already allowed rather than replacing
            // them; ServicePointManager is process-wide, so this affects every outbound
            // connection, not just this page.
            System.Net.ServicePointManager.SecurityProtocol |= System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;

            // Runs only on the first request; on postbacks the ViewState-backed properties and
            // bound controls carry over.
            if (!IsPostBack)
            {
                string userAgent = Request.UserAgent;
                bool isMobile = IsMobileDevice(userAgent);



                // Must be set before LoadMasterData because it is passed to GetMaster_Data.
                Type = 1;
                this.ID = "CASHFREE_PAYMENT_SESSION_ID";
                LoadMasterData();
            }
        }

        /// <summary>
        /// Case-insensitive substring match, so "Mozilla/5.0 (iPhone; ...)" matches "iPhone" and
        /// returns true; a null or empty agent returns false.
        /// </summary>
        private bool IsMobileDevice(string userAgent)
        {
            string[] mobileKeywords = new string[]
            {
        "Android", "iPhone", "iPod", "iPad", "Opera Mini", "IEMobile", "Mobile", "BlackBerry", "webOS", "Windows Phone", "Symbian", "Kindle", "Silk"
            };

            if (!string.IsNullOrEmpty(userAgent))
            {
                foreach (string keyword in mobileKeywords)
                {
                    if (userAgent.IndexOf(keyword, StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        return true;
                    }
                }
            }

            return false;
        }


        private void LoadMasterData()
        {
            ds_masterdata = cls_payment.GetMaster_Data(Type, SessionID);

            // Each item's CommandArgument must be an integer option id that ItemCommand maps to 1
            // card, 2 UPI or 3 net banking.
            dl_paymentOptions.DataSource = ds_masterdata.Tables[0];
            dl_paymentOptions.DataBind();
        }

        protected void dl_paymentOptions_OnItemDataBound(object sender, DataListItemEventArgs e)
        {

        }
        protected void dl_paymentOptions_ItemCommand(object source, DataListCommandEventArgs e)
        {

            if (e.CommandName == "Select")
            {
                // Every section is hidden first so only the chosen one shows; an id other than 1,
                // 2 or 3 leaves all of them hidden, including the option list.
                pnl_UPI_Section.Visible = false;
                pnl_UPI_Options.Visible = false;
                pnl_UPI_Options_dropdownlist.Visible = false;
                pnl_card_section.Visible = false;
                pnl_netbanking.Visible = false;
                pnl_PaymentOption.Visible = false;
                // Convert.ToInt32 throws FormatException for a non-numeric argument.
                int paymentoptionid = Convert.ToInt32(e.CommandArgument);
                if (paymentoptionid == 1) //card
                {
                    pnl_card_section.Visible = true;

                }
                else if (paymentoptionid == 2)
                {
                    //upi
                    pnl_UPI_Section.Visible = true;
                    // UPI opens on the QR panel; pnl_UPI_Options stays hidden until
                    // lnk_From_QR_Code_To_UPIList is clicked.
                    pnl_QR_code.Visible = true;
                    dl_UPIlist.DataSource = ds_masterdata.Tables[1];
                    dl_UPIlist.DataBind();

                }
                else if (paymentoptionid == 3)
                {
                    // net banking

                    pnl_netbanking.Visible = true;

                    ddl_Netbanking_banklist.DataSource = ds_masterdata.Tables[3];
                    ddl_Netbanking_banklist.DataTextField = "Bank_Name";
                    ddl_Netbanking_banklist.DataValueField = "pk_bank_id";
                    ddl_Netbanking_banklist.DataBind();


                    // Inserted after DataBind, since binding replaces the items; its value "0" is
                    // what the net-banking back link resets the selection to.
                    ddl_Netbanking_banklist.Items.Insert(0, new ListItem("-Choose bank-", "0"));
                }
            }
        }

        protected void dl_UPIlist_OnItemDataBound(object sender, DataListItemEventArgs e)
        {

        }
        protected void dl_UPIlist_ItemCommand(object source, DataListCommandEventArgs e)
        {

            if (e.CommandName == "Select")
            {

                pnl_UPI_Options.Visible = false;
                pnl_UPI_Options_dropdownlist.Visible = true;
                txt_UPI_ID.Text = "";
                // Stores the chosen app id in a hidden field so later postbacks can read it.
                int UPI_ID = Convert.ToInt32(e.CommandArgument);
                hdn_UPID_Option.Value = UPI_ID.ToString();


                DataView dv = ds_masterdata.Tables[1].DefaultView;
                // Filtering DefaultView changes the table's shared view; ToTable takes a filtered
                // copy, e.g. UPI_ID 4 gives " pk_upi_id = 4".
                dv.RowFilter = " pk_upi_id = " + UPI_ID.ToString();
                DataTable upidt = dv.ToTable();

                // Rows[0] throws if no app row matches the id.
                img_UIPID.ImageUrl = upidt.Rows[0]["upi_image"].ToString();


                DataView dv_upi = ds_masterdata.Tables[2].DefaultView;
                // Loads only the tags whose fk_upi_id matches the chosen app.
                dv_upi.RowFilter = " fk_upi_id = " + UPI_ID.ToString();
                DataTable upitagdt = dv_upi.ToTable();

                ddl_UPIID_tag_list.DataSource = upitagdt;
                ddl_UPIID_tag_list.DataTextField = "upi_tag_name";
                ddl_UPIID_tag_list.DataValueField = "pk_tag_id";
                ddl_UPIID_tag_list.DataBind();





            }
        }
        protected void lnk_From_QR_Code_To_UPIList_Click(object sender, EventArgs e)
        {
            pnl_QR_code.Visible = false;
            pnl_UPI_Options.Visible = true;
        }

        protected void lnk_changeUPI_Qrcode_to_PaymentOption_Click(object sender, EventArgs e)
        {
            pnl_UPI_Section.Visible = false;
            pnl_QR_code.Visible = false;
            pnl_PaymentOption.Visible = true;
        }
        protected void lnk_changeUPI_To_PaymentOption_Click(object sender, EventArgs e)
        {
            pnl_UPI_Section.Visible = false;
            pnl_UPI_Options.Visible = false;
            pnl_PaymentOption.Visible = true;
            txt_UPI_ID.Text = "";
        }

        /// <summary>
        /// Returns from the tag dropdown to the app list and clears the typed UPI id.
        /// </summary>
        protected void lnk_changeUPI_Dropdown_To_UPIoptions_Click(object sender, EventArgs e)
        {
            pnl_UPI_Section.Visible = true;
            pnl_UPI_Options_dropdownlist.Visible = false;
            pnl_UPI_Options.Visible = true;
            txt_dropdownlist_UPIID.Text = "";

        }

        protected void lnk_change_card_to_paymentoption_Click(object sender, EventArgs e)
        {
            pnl_card_section.Visible = false;
            pnl_PaymentOption.Visible = true;
            txt_card_number.Text = "";
            txt_card_Expiry_month.Text = "";
            txt_card_Expiry_year.Text = "";
            // Clears all card fields so a later return to the card section starts blank.
            txt_card_CVV.Text = "";
        }
        protected void lnk_change_Netbanking_to_paymentoption_Click(object sender, EventArgs e)
        {
            pnl_netbanking.Visible = false;
            pnl_PaymentOption.Visible = true;
            // "0" matches the placeholder item inserted in ItemCommand.
            ddl_Netbanking_banklist.SelectedValue = "0";

        }
        protected void btn_netbanking_pay_Click(object sender, EventArgs e)
        {

        }
        protected void btn_Pay_card_Click(object sender, EventArgs e)
        {

        }

        protected void btn_VerifyUPI_Dropdownlist_and_pay_Click(object sender, EventArgs e)
        {
           
        }
        protected void btn_VerifyUPI_and_pay_Click(object sender, EventArgs e)
        {
        }
    }
}
