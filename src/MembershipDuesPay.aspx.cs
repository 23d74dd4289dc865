/*
 * Lets a visitor pay membership dues through a hosted payment gateway. The page loads a dues
 * record's member list and event details by the ID query value, the visitor picks a member and a
 * fee option, and the pay button creates a gateway payment request, saves it through
 * cls_marketplace and redirects to the returned payment page. Between postbacks the dues id,
 * back-link id and both DataSets live in ViewState, while the gateway bearer token sits in an
 * instance field and is fetched again whenever it is empty. A member must be selected before
 * paying, because btn_pay_Click reads ds_Memberdetails, which only GetlinkDetails fills.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web.UI;
using System.Web.UI.WebControls;
using TouchBase.Library.ValvaVio_BO;
using static TouchBase.Library.ValvaVio_BO.cls_marketplace;

namespace TouchBaseWebSite
{
    public partial class MembershipDuesPay : System.Web.UI.Page
    {
        #region Properties

        /// <summary>
        /// Each ViewState-backed property here returns a default (0, "0" or null) when its key is
        /// absent, so reading one before assignment does not unbox a null.
        /// </summary>
        public int Formflag
        {
            set { this.ViewState["Formflag"] = value; }
            get { object o = this.ViewState["Formflag"]; if (o != null) return (int)o; else return 0; }
        }

        public string WID
        {
            set { this.ViewState["WID"] = value; }
            // A null query value stored by Page_Load reads back as "0".
            get { object o = this.ViewState["WID"]; if (o != null) return (string)o; else return "0"; }
        }

        public int PID
        {
            set { this.ViewState["PID"] = value; }
            get { object o = this.ViewState["PID"]; if (o != null) return (int)o; else return 0; }
        }

        public int pk_memberpayment_id
        {
            set { this.ViewState["pk_memberpayment_id"] = value; }
            get { object o = this.ViewState["pk_memberpayment_id"]; if (o != null) return (int)o; else return 0; }
        }

        /// <summary>
        /// Holds the result of GetMembershipDuesMemberlistAndDetails: Tables[0] is the member list,
        /// Tables[1] the event header row and Tables[2] the country codes.
        /// </summary>
        public DataSet ds_memberlist
        {
            set { this.ViewState["ds_memberlist"] = value; }
            get { object o = this.ViewState["ds_memberlist"]; if (o != null) return (DataSet)o; else return null; }
        }

        /// <summary>
        /// Holds the selected member's data: Tables[0] is the contact row and Tables[1] the fee
        /// options; btn_pay_Click filters Tables[1] by the chosen fee id.
        /// </summary>
        public DataSet ds_Memberdetails
        {
            set { this.ViewState["ds_Memberdetails"] = value; }
            get { object o = this.ViewState["ds_Memberdetails"]; if (o != null) return (DataSet)o; else return null; }
        }

        /// <summary>
        /// Kept in a plain field rather than ViewState, so each new page instance, including each
        /// postback, starts with an empty token.
        /// </summary>
        private string _applicationBasedAuthenticationToken = "";

        public string Application_Based_Authentication_Token
        {
            set { _applicationBasedAuthenticationToken = value; }
            // The getter turns a null token into an empty string, so callers can test it with
            // IsNullOrWhiteSpace alone.
            get { if (_applicationBasedAuthenticationToken != null) return _applicationBasedAuthenticationToken; else return ""; }
        }

        public int TransactionFlag
        {
            set { this.ViewState["TransactionFlag"] = value; }
            get { object o = this.ViewState["TransactionFlag"]; if (o != null) return (int)o; else return 0; }
        }

        #endregion

        /// <summary>
        /// A new object is created with each page instance. Create_a_Payment_Request fills its
        /// p-prefixed gateway fields, and btn_pay_Click adds the fee and member ids before passing
        /// it to Update_MembershipDues_PaymentDetails.
        /// </summary>
        TouchBase.Library.ValvaVio_BO.cls_Instamojo Main_obj = new TouchBase.Library.ValvaVio_BO.cls_Instamojo();
        protected void Page_Load(object sender, EventArgs e)
        {
            // ORs TLS 1.1 and 1.2 into the process-wide ServicePointManager protocols, keeping any
            // already enabled, so the outbound HttpClient calls can negotiate them.
            System.Net.ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
            if (!IsPostBack)
            {
                // The back button redirects with the WID value, so it is hidden when the query has
                // no WID key.
                if (!Request.QueryString.AllKeys.Contains("WID"))
                {
                    btn_back.Visible = false;
                }
                WID = Request.QueryString["WID"];
                // Convert.ToInt32 turns a missing ID into 0 and throws FormatException for
                // non-numeric text such as "abc".
                PID = Convert.ToInt32(Request.QueryString["ID"]);
                // Blocks the request thread until the token call ends; a non-success reply throws
                // from EnsureSuccessStatusCode and is not caught here.
                Generate_Application_Based_Authentication().GetAwaiter().GetResult();
                BindMemberListAndLinkDetails(PID);
            }
        }

        private void BindMemberListAndLinkDetails(int pk_Membershipdues_id)
        {
            // Tables[2] is bound further down in both branches, so the country list is filled even
            // when the dues record has no members.
            ds_memberlist = TouchBase.Library.ValvaVio_BO.cls_marketplace.GetMembershipDuesMemberlistAndDetails(pk_Membershipdues_id);
            if (ds_memberlist.Tables[0].Rows.Count > 0)
            {
                ddl_memberlist.DataSource = ds_memberlist.Tables[0];
                ddl_memberlist.DataTextField = "member_name";
                ddl_memberlist.DataValueField = "pk_member_master_profile_id";
                ddl_memberlist.DataBind();
                // The "-Select-" item is inserted after DataBind so that binding does not discard
                // it; the selection handler treats its value "0" as no member chosen.
                ddl_memberlist.Items.Insert(0, new ListItem("-Select-", "0"));
                pnl_event.Visible = true;
                pnl_nodata.Visible = false;

                // Header values come from the first row of Tables[1]; this branch assumes that row
                // exists whenever the member list has rows.
                if (!string.IsNullOrWhiteSpace(ds_memberlist.Tables[1].Rows[0]["Background_image"].ToString()))
                {
                    // The stored text is written directly as the CSS background-image value, so it
                    // has to be in CSS form, for example url(...).
                    body_imagebackground.Style["background-image"] = ds_memberlist.Tables[1].Rows[0]["Background_image"].ToString();
                }
                if (!string.IsNullOrWhiteSpace(ds_memberlist.Tables[1].Rows[0]["purposeeventimage"].ToString()))
                {
                    img_photo.ImageUrl = ds_memberlist.Tables[1].Rows[0]["purposeeventimage"].ToString();
                }
                else
                {
                    img_photo.Visible = false;
                }
                lbl_title.Text = ds_memberlist.Tables[1].Rows[0]["Title"].ToString();
                lbl_description.Text = ds_memberlist.Tables[1].Rows[0]["description"].ToString();
            }
            else
            {
                pnl_event.Visible = false;
                pnl_nodata.Visible = true;
                ddl_memberlist.Items.Insert(0, new ListItem("-Select-", "0"));
            }

            ddl_personalcountrycode.DataSource = ds_memberlist.Tables[2];
            ddl_personalcountrycode.DataTextField = "country_master_name";
            ddl_personalcountrycode.DataValueField = "country_master_id";
            ddl_personalcountrycode.DataBind();
            ddl_personalcountrycode.Items.Insert(0, new ListItem("-Select-", "0"));
            // Preselects the country whose id is "1"; GetlinkDetails later replaces this with the
            // member's stored country.
            ddl_personalcountrycode.SelectedValue = "1";
        }

        protected void ddl_memberlist_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Clears and unlocks the previous member's fields first, so switching members does not
            // keep the old name, mobile or email.
            HideAndClearData();
            if (ddl_memberlist.SelectedValue == "0")
            {
                btn_pay.Visible = false;
                div_personalDetails.Visible = false;
                pk_memberpayment_id = 0;
            }
            else
            {
                div_personalDetails.Visible = true;
                btn_pay.Visible = true;
                // The selected value is a member profile id from the bound list, so it converts
                // for every real member entry.
                GetlinkDetails(Convert.ToInt32(ddl_memberlist.SelectedValue));
            }
        }

        private void GetlinkDetails(int Fk_member_master_profile_id)
        {
            // Looks up the member within the current dues record (PID); the result is kept in
            // ViewState for btn_pay_Click.
            ds_Memberdetails = TouchBase.Library.ValvaVio_BO.cls_marketplace.getMembershipduesMemberDetails(Fk_member_master_profile_id, PID);
            if (ds_Memberdetails.Tables[0].Rows.Count > 0)
            {
                txt_name.Text = ds_Memberdetails.Tables[0].Rows[0]["member_name"].ToString();
                ddl_personalcountrycode.SelectedValue = ds_Memberdetails.Tables[0].Rows[0]["country_master_id"].ToString();
                txt_Mobilenumber.Text = ds_Memberdetails.Tables[0].Rows[0]["member_mobile"].ToString();
                // A stored mobile number is locked against editing; HideAndClearData enables the
                // box again on the next selection.
                if (!string.IsNullOrWhiteSpace(txt_Mobilenumber.Text))
                {
                    txt_Mobilenumber.Enabled = false;
                }
                txt_EmailID.Text = ds_Memberdetails.Tables[0].Rows[0]["member_emailid"].ToString();

                if (ds_Memberdetails.Tables[1].Rows.Count > 0)
                {
                    rdo_feestype.DataSource = ds_Memberdetails.Tables[1];
                    rdo_feestype.DataTextField = "feestype";
                    rdo_feestype.DataValueField = "Pk_membership_member_fees_id";
                    rdo_feestype.DataBind();
                }
                else
                {
                    // Binding a null source clears any fee options left over from an earlier
                    // member.
                    rdo_feestype.DataSource = null;
                    rdo_feestype.DataBind();
                }
            }
            else
            {
                // With no contact row the pay button is hidden, but div_personalDetails stays
                // visible from the selection handler.
                pk_memberpayment_id = 0;
                btn_pay.Visible = false;
            }
        }

        private void HideAndClearData()
        {
            txt_name.Text = "";
            txt_Mobilenumber.Text = "";
            txt_Mobilenumber.Enabled = true;
            txt_EmailID.Text = "";
            div_personalDetails.Visible = false;
        }

        protected void btn_back_Click(object sender, EventArgs e)
        {
            // Passing false to Redirect lets the request finish normally instead of aborting the
            // thread.
            Response.Redirect("weblink.aspx?WID=" + WID, false);
        }

        protected void btn_pay_Click(object sender, EventArgs e)
        {
            // Nothing runs when any validator on the page failed.
            if (Page.IsValid)
            {
                // After a postback the token field is empty, so a new token is requested before
                // the payment call.
                if (string.IsNullOrWhiteSpace(Application_Based_Authentication_Token))
                {
                    Generate_Application_Based_Authentication().GetAwaiter().GetResult();
                }
                if (!string.IsNullOrWhiteSpace(Application_Based_Authentication_Token))
                {
                    string mobilenumber = "";
                    // A country-code mobile number is sent only when it is exactly 13 characters
                    // long; a 12-character value, for example, leaves phone empty.
                    if (ds_Memberdetails.Tables[0].Rows.Count > 0)
                    {
                        if (!string.IsNullOrWhiteSpace(ds_Memberdetails.Tables[0].Rows[0]["MobileNumberwithCountryCode"].ToString()) && ds_Memberdetails.Tables[0].Rows[0]["MobileNumberwithCountryCode"].ToString().Length == 13)
                        {
                            mobilenumber = ds_Memberdetails.Tables[0].Rows[0]["MobileNumberwithCountryCode"].ToString();
                        }
                    }
                    else
                    {
                        mobilenumber = "";
                    }

                    // Narrows the fee table to the chosen radio option; unparsable or empty
                    // selections give fees_id 0. Example: SelectedValue "17" gives the filter
                    // "Pk_membership_member_fees_id = 17", and ToTable copies the matching rows
                    // into dt_Fees.
                    DataView dv_Fees = ds_Memberdetails.Tables[1].DefaultView;
                    int fees_id;
                    int.TryParse(rdo_feestype.SelectedValue, out fees_id);
                    dv_Fees.RowFilter = " Pk_membership_member_fees_id = " + fees_id;
                    DataTable dt_Fees = dv_Fees.ToTable();
                    // Exactly one matching fee row is required; no match or duplicate ids end in
                    // the "No fees found" alert.
                    if (dt_Fees.Rows.Count > 0 && dt_Fees.Rows.Count == 1)
                    {
                        // Blocks until the gateway call finishes; afterwards Main_obj.pid holds
                        // the request id on success and an empty string on a failure status.
                        Create_a_Payment_Request(dt_Fees.Rows[0]["feesamount"].ToString(), dt_Fees.Rows[0]["Purpose"].ToString(), PID, Convert.ToInt32(dt_Fees.Rows[0]["Pk_membership_member_fees_id"].ToString()), Convert.ToInt32(dt_Fees.Rows[0]["fk_membership_member_id"].ToString()), txt_name.Text, txt_EmailID.Text, mobilenumber, Convert.ToInt32(dt_Fees.Rows[0]["Feestypeflag"].ToString())).GetAwaiter().GetResult();
                        if (!string.IsNullOrWhiteSpace(Main_obj.pid))
                        {
                            Main_obj.Pk_membership_member_fees_id = Convert.ToInt32(dt_Fees.Rows[0]["Pk_membership_member_fees_id"].ToString());
                            Main_obj.Feestypeflag = Convert.ToInt32(dt_Fees.Rows[0]["Feestypeflag"].ToString());
                            Main_obj.Fk_membershipdues_id = PID;
                            Main_obj.TFk_member_master_profile_id = Convert.ToInt32(ddl_memberlist.SelectedValue);
                            // The fee id, fee type flag and dues id must all be positive before
                            // the payment request is saved.
                            if (Main_obj.Pk_membership_member_fees_id > 0 && Main_obj.Feestypeflag > 0 && Main_obj.Fk_membershipdues_id > 0)
                            {
                                if (Main_obj.TFk_member_master_profile_id > 0 || Main_obj.TFk_member_master_profile_id == 0)
                                {
                                    // Saves the gateway request together with the fee and member
                                    // ids; the returned row's plongurl is used as the payment page
                                    // address.
                                    DataSet ds_Update_MembershipDues_PaymentDetails = TouchBase.Library.ValvaVio_BO.cls_marketplace.Update_MembershipDues_PaymentDetails(Main_obj);
                                    if (ds_Update_MembershipDues_PaymentDetails.Tables[0].Rows.Count > 0)
                                    {
                                        if (Convert.ToInt32(ds_Update_MembershipDues_PaymentDetails.Tables[0].Rows[0]["Pk_membership_member_fees_id"]) > 0 && !string.IsNullOrWhiteSpace(ds_Update_MembershipDues_PaymentDetails.Tables[0].Rows[0]["Pk_membership_member_fees_id"].ToString()))
                                        {
                                            if (!string.IsNullOrWhiteSpace(ds_Update_MembershipDues_PaymentDetails.Tables[0].Rows[0]["plongurl"].ToString()))
                                            {
                                                // Sends the visitor to the gateway's payment page
                                                // once the saved row reports a positive fee id and a
                                                // non-blank URL.
                                                Response.Redirect(ds_Update_MembershipDues_PaymentDetails.Tables[0].Rows[0]["plongurl"].ToString(), false);
                                            }
                                            else
                                            {
                                                ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "alert", "alert('Failed.');", true);
                                            }
                                        }
                                        else
                                        {
                                            ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "alert", "alert('Failed.');", true);
                                        }
                                    }
                                    else
                                    {
                                        ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "alert", "alert('Failed.');", true);
                                    }
                                }
                                else
                                {
                                    ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "alert", "alert('Failed.');", true);
                                }
                            }
                            else
                            {
                                ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "alert", "alert('Failed.');", true);
                            }
                        }
                        else
                        {
                            // Shows the status-based text that Create_a_Payment_Request put in
                            // Signup_Error; for example a 400 reply shows the mobile number
                            // message.
                            ScriptManager.RegisterClientScriptBlock(this.Page, this.GetType(), "alert", "<script>alert('" + Main_obj.Signup_Error + "');</script>", false);
                        }
                    }
                    else
                    {
                        ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "alert", "alert('Failed, No fees found.');", true);
                    }
                }
                else
                {
                    ScriptManager.RegisterClientScriptBlock(this.Page, this.GetType(), "alert", "<script>alert('Authentication credentials were not provided.');</script>", false);
                }
            }
        }

        #region INSTAMOJO PAYMENT GETWAY INTIGRATION SECTION

        /// <summary>
        /// Posts a payment request to v2/payment_requests/ under the configured API base, with the
        /// bearer token, buyer details and a redirect URL that carries the dues, fee, member and
        /// fee-type ids to the thank-you page. Example: ids 5, 17 and 3 with type 2 give
        /// MembershipDuesThankyou.aspx?Fk_membershipdues_id=5&amp;Pk_membership_member_fees_id=17&amp;fk_membership_member_id=3&amp;Feestype=2.
        /// Repeated payments, gateway email and SMS are switched off. Results go into Main_obj, not
        /// a return value.
        /// </summary>
        private async Task Create_a_Payment_Request(string amount, string purpose, int Fk_membershipdues_id, int Pk_membership_member_fees_id, int fk_membership_member_id, string buyer_name, string email, string phone, int Feestypeflag)
        {
            var httpClient = new HttpClient();
            var request = new HttpRequestMessage
            { // MARKETPLACE_API creadantilis are in webconfig
                Method = HttpMethod.Post, RequestUri = new Uri(ConfigurationManager.AppSettings["MarketPlace_API"].ToString() + "v2/payment_requests/"),
                Headers = { { "accept", "application/json" }, { "Authorization", "Bearer " + Application_Based_Authentication_Token }, },
                Content = new FormUrlEncodedContent(new Dictionary<string, string>
                {
                    {"amount", amount },
                    {"purpose", purpose },
                    {"buyer_name", buyer_name },
                    {"email", email  },
                    {"phone", phone },
                    { "redirect_url" , ConfigurationManager.AppSettings["Weblink_redirectURL"].ToString()  +"MembershipDuesThankyou.aspx?Fk_membershipdues_id=" + Fk_membershipdues_id.ToString() + "&Pk_membership_member_fees_id="+Pk_membership_member_fees_id.ToString() + "&fk_membership_member_id="+fk_membership_member_id.ToString() +"&Feestype=" + Feestypeflag.ToString() },
                    {"webhook" , "https://webhook.payhooks.example/Payment_link_webhook/webhook_receiver_For_MembershpDues.php"},
                    {"allow_repeated_payments", "false"},
                    {"send_email", "false"},
                    {"send_sms", "false"},
                }),
            };

            using (var response = await httpClient.SendAsync(request))
            {
                // The status is read from the text of HttpResponseMessage.ToString(), which
                // includes "StatusCode: 201" and similar; only 200 and 201 lead to parsing the
                // body.
                if (response.ToString().Contains("StatusCode: 201") || response.ToString().Contains("StatusCode: 200"))
                {
                    // Only a 200 or 201 reply reaches this line, so this check passes.
                    response.EnsureSuccessStatusCode();
                    var root = Newtonsoft.Json.JsonConvert.DeserializeObject<TouchBase.Library.ValvaVio_BO.cls_Instamojo.Create_a_Payment_Request>(await response.Content.ReadAsStringAsync());
                    Main_obj.pid = root.id;
                    Main_obj.puser = root.user;
                    Main_obj.pphone = root.phone;
                    Main_obj.pemail = root.email;
                    Main_obj.pbuyer_name = root.buyer_name;
                    Main_obj.pamount = Convert.ToDecimal(root.amount);
                    Main_obj.ppurpose = root.purpose;
                    Main_obj.pstatus = root.status;
                    Main_obj.psend_sms = root.send_sms;
                    Main_obj.psend_email = root.send_email;
                    // Optional fields that come back blank are stored as empty strings rather than
                    // null.
                    Main_obj.psms_status = !string.IsNullOrWhiteSpace(root.sms_status) ? root.sms_status : "";
                    Main_obj.pemail_status = !string.IsNullOrWhiteSpace(root.email_status) ? root.email_status : "";
                    Main_obj.pshorturl = !string.IsNullOrWhiteSpace(root.shorturl) ? root.shorturl : "";
                    Main_obj.plongurl = !string.IsNullOrWhiteSpace(root.longurl) ? root.longurl : "";
                    Main_obj.predirect_url = !string.IsNullOrWhiteSpace(root.redirect_url) ? root.redirect_url : "";
                    Main_obj.pwebhook = !string.IsNullOrWhiteSpace(root.webhook) ? root.webhook : "";
                    Main_obj.pscheduled_at = !string.IsNullOrWhiteSpace(root.scheduled_at) ? root.scheduled_at : "";
                    // The expiry is stored as null whatever the response contains.
                    Main_obj.pexpires_at = null;
                    Main_obj.pallow_repeated_payments = root.allow_repeated_payments;
                    Main_obj.pmark_fulfilled = root.mark_fulfilled;
                    Main_obj.pcreated_at = root.created_at;
                    Main_obj.pmodified_at = root.modified_at;
                    Main_obj.presource_uri = root.resource_uri;
                }
                else
                {
                    // An empty pid is what btn_pay_Click checks to show Signup_Error instead of
                    // saving the request.
                    Main_obj.pid = "";
                    if (response.ToString().Contains("StatusCode: 400"))
                    {
                        Main_obj.Signup_Error = "Enter valid mobile number.";
                    }
                    else if (response.ToString().Contains("StatusCode: 401"))
                    {
                        Main_obj.Signup_Error = "Authentication credentials were not provided.";
                    }
                    else
                    {
                        Main_obj.Signup_Error = "Unknown error.";
                    }
                }
            }
        }

        /// <summary>
        /// Obtains a bearer token with the OAuth 2 client-credentials grant, sending the client id
        /// and secret from appSettings to oauth2/token/ under the configured API base. A success
        /// reply with a blank access_token shows the returned error text as an alert and leaves the
        /// token empty.
        /// </summary>
        private async Task Generate_Application_Based_Authentication()
        {
            var httpClient = new HttpClient();
            // MARKETPLACE_API creadantilis are in webconfig
            var request = new HttpRequestMessage
            {
                Method = HttpMethod.Post, RequestUri = new Uri(ConfigurationManager.AppSettings["MarketPlace_API"].ToString() + "oauth2/token/"), Headers = { { "accept", "application/json" }, },
                Content = new FormUrlEncodedContent(new Dictionary<string, string>
                    {
                        {"grant_type", "client_credentials"},
                        {"client_id", ConfigurationManager.AppSettings["MarketPlace_client_id"].ToString()},
                        {"client_secret", ConfigurationManager.AppSettings["MarketPlace_client_secret"].ToString()}
                    }),
            };

            using (var response = await httpClient.SendAsync(request))
            {
                // A non-success reply throws HttpRequestException, which neither this method nor
                // its callers catch.
                response.EnsureSuccessStatusCode();
                var root = Newtonsoft.Json.JsonConvert.DeserializeObject<TouchBase.Library.ValvaVio_BO.cls_Instamojo.Root>(await response.Content.ReadAsStringAsync());
                if (!string.IsNullOrWhiteSpace(root.access_token))
                {
                    Application_Based_Authentication_Token = root.access_token;
                }
                else
                {
                    if (TransactionFlag == -1)
                    {
                        ScriptManager.RegisterClientScriptBlock(this, typeof(Page), "alert", "<script>alert('" + root.error + "');</script>", false);
                    }
                    else
                    {
                        ScriptManager.RegisterClientScriptBlock(this, typeof(Page), "alert", "<script>alert('" + root.error + "');</script>", false);
                    }
                }
            }
        }

        #endregion
    }
}
