/*
 * Verifies a payment-gateway return on first load and shows either a success or a failure block;
 * the page also holds the calls that talk to a marketplace API for that payment. Page_Load
 * requires six query-string values, confirms the credit with cls_Instamojo.IsPaymentCredited and
 * records it through AddUpdateMemberonlineonlineentry, and p_Out_id decides which div shows. Each
 * API method looks up member keys with GetmemberIDs and then awaits
 * Generate_Application_Based_Authentication, so the bearer token in ViewState is fresh before the
 * request is built. What comes back is written into MySQL or passed to UpdateSettlementDetails.
 * Settlement calls take their form fields from ViewState-backed properties and leave their outcome
 * in Main_obj, so those properties must be set before each call and Main_obj read after it.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Web.UI;
using System.Web.UI.WebControls;
using TouchBase.Library.ValvaVio_BO;
using TouchBase.Library.Utilities;
using static TouchBase.Library.ValvaVio_BO.cls_marketplace;
using sattlement = TouchBase.Library.ValvaVio_BO.cls_marketplace.sattlement;

namespace TouchBaseWebSite
{
    public partial class Thankyou : System.Web.UI.Page
    {
        /// <summary>
        /// Bearer token for marketplace calls, kept in ViewState so it survives postbacks. It reads
        /// as an empty string both when it was never set and after
        /// Generate_Application_Based_Authentication stores null, so callers test it with
        /// IsNullOrWhiteSpace rather than for null.
        /// </summary>
        public string Application_Based_Authentication_Token
        {
            get
            {
                if (ViewState["Application_Based_Authentication_Token"] != null)
                {
                    return (String)ViewState["Application_Based_Authentication_Token"];
                }
                return "";
            }
            set
            {
                ViewState["Application_Based_Authentication_Token"] = value;
            }
        }

        /// <summary>
        /// paymentID supplies the payment id in the URL for Create_a_settlement. The four
        /// properties after it (settlement_id, type, submerchant, amount) are the form fields that
        /// both settlement methods post; each reads as an empty string until assigned, and an empty
        /// value is still sent as an empty form field.
        /// </summary>
        public string paymentID
        {
            get
            {
                if (ViewState["paymentID"] != null)
                {
                    return (String)ViewState["paymentID"];
                }
                return "";
            }
            set
            {
                ViewState["paymentID"] = value;
            }
        }

        /// <summary>
        /// Settlementupdate fills this with a fresh random value for each segregation row, so every
        /// settlement request carries its own identifier.
        /// </summary>
        public string settlement_id
        {
            get
            {
                if (ViewState["settlement_id"] != null)
                {
                    return (String)ViewState["settlement_id"];
                }
                return "";
            }
            set
            {
                ViewState["settlement_id"] = value;
            }
        }

        public string type
        {
            get
            {
                if (ViewState["type"] != null)
                {
                    return (String)ViewState["type"];
                }
                return "";
            }
            set
            {
                ViewState["type"] = value;
            }
        }
        public string submerchant
        {
            get
            {
                if (ViewState["submerchant"] != null)
                {
                    return (String)ViewState["submerchant"];
                }
                return "";
            }
            set
            {
                ViewState["submerchant"] = value;
            }
        }
        /// <summary>
        /// Kept as text and posted unchanged; the amount recorded afterwards comes from the API
        /// response, not from this property.
        /// </summary>
        public string amount
        {
            get
            {
                if (ViewState["amount"] != null)
                {
                    return (String)ViewState["amount"];
                }
                return "";
            }
            set
            {
                ViewState["amount"] = value;
            }
        }

        /// <summary>
        /// Receives the result of the most recent settlement request. Both settlement methods
        /// assign success and message on every path, so a value left from an earlier row never
        /// carries into the next check. Each page object gets its own instance, so nothing carries
        /// across requests.
        /// </summary>
        cls_marketplace Main_obj = new cls_marketplace();

        /// <summary>
        /// Every failure path ends in the same div_Not_Done view: a missing key, a blank value, an
        /// unconfirmed credit, an empty result or a p_Out_id of zero. The visitor therefore cannot
        /// tell which check failed.
        /// </summary>
        protected void Page_Load(Object sender, EventArgs e)
        {
            // Adds TLS 1.1 and 1.2 to the process-wide protocol set with OR, keeping any protocols
            // already enabled; the setting affects every outbound HTTPS call in the application
            // domain, not just this page's.
            System.Net.ServicePointManager.SecurityProtocol |= System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;
            // Verification runs only on the initial request; a postback skips it and does not
            // recheck the payment.
            if (!Page.IsPostBack)
            {
                // AllKeys.Contains tests presence only; a key sent as "payment_id=" passes here
                // and is caught by the blank test below.
                if (Request.QueryString.AllKeys.Contains("GroupID") == true && Request.QueryString.AllKeys.Contains("fk_payment_id") == true && Request.QueryString.AllKeys.Contains("profile_id") == true && Request.QueryString.AllKeys.Contains("payment_id") == true && Request.QueryString.AllKeys.Contains("payment_status") == true && Request.QueryString.AllKeys.Contains("payment_request_id") == true)
                {
                    // The && chain short-circuits, so the remote credit check runs last and only
                    // when all six values are non-blank. If IsPaymentCredited returns false,
                    // nothing is written to the database.
                    if (!String.IsNullOrWhiteSpace(Request.QueryString["GroupID"]) && !String.IsNullOrWhiteSpace(Request.QueryString["fk_payment_id"]) && !String.IsNullOrWhiteSpace(Request.QueryString["profile_id"]) && !String.IsNullOrWhiteSpace(Request.QueryString["payment_id"]) && !String.IsNullOrWhiteSpace(Request.QueryString["payment_status"]) && !String.IsNullOrWhiteSpace(Request.QueryString["payment_request_id"]) && cls_Instamojo.IsPaymentCredited(Request.QueryString["payment_id"], Request.QueryString["payment_request_id"]))
                    {
                        // The blank test above does not cover format: a value such as "12a" makes
                        // Convert.ToInt32 throw FormatException, and this method does not handle
                        // it.
                        int fk_payment_id = Convert.ToInt32(Request.QueryString["fk_payment_id"]);
                        int profile_id = Convert.ToInt32(Request.QueryString["profile_id"]);
                        String payment_id = Request.QueryString["payment_id"];
                        String payment_status = Request.QueryString["payment_status"];
                        String payment_request_id = Request.QueryString["payment_request_id"];
                        // Records the gateway's payment_id, payment_status and payment_request_id
                        // against the internal payment and profile; the outcome comes back as the
                        // p_Out_id column of the first row of the first table.
                        DataSet ds = cls_marketplace.AddUpdateMemberonlineonlineentry(fk_payment_id, profile_id, payment_id, payment_status, payment_request_id);
                        if (ds.Tables[0].Rows.Count > 0)
                        {
                            // A positive id counts as recorded; for example, p_Out_id 42 shows
                            // div_Done, while 0 or -1 shows div_Not_Done.
                            if (Convert.ToInt32(ds.Tables[0].Rows[0]["p_Out_id"]) > 0)
                            {
                                div_Done.Visible = true;
                                div_Not_Done.Visible = false;
                            }
                            else
                            {
                                div_Done.Visible = false;
                                div_Not_Done.Visible = true;
                            }
                        }
                        else
                        {
                            // An empty first table is treated the same as a failed write.
                            div_Done.Visible = false;
                            div_Not_Done.Visible = true;
                        }
                    }
                    else
                    {
                        div_Done.Visible = false;
                        div_Not_Done.Visible = true;
                    }
                }
                else
                {
                    div_Done.Visible = false;
                    div_Not_Done.Visible = true;
                }
            }
        }

        /// <summary>
        /// Marks a gateway payment as fulfilled. After the member lookup and a fresh token, it
        /// POSTs to v2/payments/{id}/fulfil/. Only on a 200 or 201 reply does it set
        /// isFulfilPayment to 1 for the profile and payment found in the lookup; any other reply
        /// leaves the database unchanged and shows nothing to the user.
        /// </summary>
        private async void Fulfileapayment(string Var_PaymentID)
        {
            // Only the first row supplies the keys, and additional rows for the same payment id
            // are ignored. No row at all leads to the alert branch instead of any API call.
            DataSet ds_result = cls_marketplace.GetmemberIDs(Var_PaymentID);
            if (ds_result.Tables[0].Rows.Count > 0)
            {
                // This must finish before the header is built, because the Authorization value is
                // read from the token property. A token reply without access_token leaves the
                // property empty, and the method then returns without sending a request.
                await Generate_Application_Based_Authentication();
                if (!String.IsNullOrWhiteSpace(Application_Based_Authentication_Token))
                {
                    var FullFil_Obj = new cls_marketplace.Make_Fulfil_payment();
                    var httpClient = new HttpClient();
                    // The path is appended directly to the MarketPlace_API setting, so that
                    // setting must end with "/"; for payment id P1 the request goes to the base
                    // followed by "v2/payments/P1/fulfil/".
                    var request = new HttpRequestMessage
                    {
                        Method = HttpMethod.Post,
                        RequestUri = new System.Uri(ConfigurationManager.AppSettings["MarketPlace_API"].ToString() + @"v2/payments/" + Var_PaymentID + @"/fulfil/"),
                        Headers =
                    {
                        { "accept", "application/json" },
                        { "Authorization", "Bearer "+Application_Based_Authentication_Token+"" },
                    },
                    };
                    using (var response = await httpClient.SendAsync(request))
                    {
                        // Matches on the response's ToString text, which contains "StatusCode:
                        // 200" or "StatusCode: 201" for those codes. Because only those codes
                        // pass, EnsureSuccessStatusCode on the next line does not throw.
                        if (response.ToString().Contains("StatusCode: 201") == true || response.ToString().Contains("StatusCode: 200") == true)
                        {
                            response.EnsureSuccessStatusCode();
                            var body = await response.Content.ReadAsStringAsync();

                            // The database update below depends only on the status code, not on
                            // the success value in this body.
                            var results = JsonConvert.DeserializeObject<cls_marketplace.Make_Fulfil_payment>(body);

                            FullFil_Obj.fulfil = results.fulfil;
                            FullFil_Obj.success = results.success;
                            FullFil_Obj.message = results.message;

                            StringBuilder sb = new StringBuilder();
                            // The parameterized update is keyed on both profile id and payment id,
                            // so only rows for that pair are flagged; running it twice leaves the
                            // flag at 1.
                            sb.Append("update tbl_instamojo_clubuser_memberspayment_master set isFulfilPayment=1 where Fk_member_master_profile_id=@Fk_member_master_profile_id and Fk_payment_id=@Fk_payment_id;");
                            using (MySql.Data.MySqlClient.MySqlConnection cnn = new MySql.Data.MySqlClient.MySqlConnection(GlobalVars.strConn))
                            {
                                cnn.Open();
                                using (MySql.Data.MySqlClient.MySqlCommand cmd = new MySql.Data.MySqlClient.MySqlCommand(sb.ToString(), cnn))
                                {
                                    cmd.CommandType = CommandType.Text;
                                    cmd.Parameters.AddWithValue("@Fk_member_master_profile_id", Convert.ToString(ds_result.Tables[0].Rows[0]["Fk_member_master_profile_id"]));
                                    cmd.Parameters.AddWithValue("@Fk_payment_id", Convert.ToString(ds_result.Tables[0].Rows[0]["Fk_payment_id"]));
                                    cmd.ExecuteNonQuery();
                                }
                                if (cnn.State == ConnectionState.Open)
                                {
                                    cnn.Close();
                                }
                            }
                        }
                        else
                        {
                            FullFil_Obj.success = false;
                        }
                    }
                }
            }
            else
            {
                // Registered under this page type and the key "alert", so a second registration
                // with the same pair in the same request is ignored.
                ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "alert", "<script>alert('No record found');</script>", false);
            }
        }

        /// <summary>
        /// Copies the marketplace's record of a payment into the Det_ columns of the member payment
        /// row. The steps are a lookup, a fresh token, a GET to v2/payments/{id}/, and then one
        /// parameterized update keyed the same way as the fulfil flag. A reply other than 200 or
        /// 201 writes nothing.
        /// </summary>
        private async void GetPaymentDetails(string Var_PaymentID)
        {
            DataSet ds_result = cls_marketplace.GetmemberIDs(Var_PaymentID);
            if (ds_result.Tables[0].Rows.Count > 0)
            {
                await Generate_Application_Based_Authentication();
                if (!String.IsNullOrWhiteSpace(Application_Based_Authentication_Token))
                {
                    var PaymentDetails_Obj = new cls_marketplace.PaymentDetails();
                    var httpClient = new HttpClient();
                    var request = new HttpRequestMessage
                    {
                        Method = HttpMethod.Get,
                        RequestUri = new System.Uri(ConfigurationManager.AppSettings["MarketPlace_API"].ToString() + @"v2/payments/" + Var_PaymentID + @"/"),
                        Headers =
                    {
                        { "accept", "application/json" },
                        { "Authorization", "Bearer "+Application_Based_Authentication_Token+"" },
                    },
                    };
                    using (var response = await httpClient.SendAsync(request))
                    {
                        if (response.ToString().Contains("StatusCode: 201")  == true || response.ToString().Contains("StatusCode: 200") == true)
                        {
                            response.EnsureSuccessStatusCode();
                            var body = await response.Content.ReadAsStringAsync();

                            // Json.NET fills PaymentDetails by matching property names to JSON
                            // field names without regard to case; a field missing from the reply
                            // keeps its default and is written as such.
                            var results = JsonConvert.DeserializeObject<cls_marketplace.PaymentDetails>(body);

                            StringBuilder sb = new StringBuilder();
                            sb.Append("update tbl_instamojo_clubuser_memberspayment_master set Det_status=@Det_status, Det_seller=@Det_seller, Det_currency=@Det_currency, Det_amount=@Det_amount, Det_name=@Det_name, Det_email=@Det_email, Det_phone=@Det_phone, Det_fees=@Det_fees, Det_total_taxes=@Det_total_taxes, Det_instrument_type=@Det_instrument_type, Det_billing_instrument=@Det_billing_instrument, Det_failure=@Det_failure,Det_created_at=@Det_created_at, Det_updated_at=@Det_updated_at, Det_resource_uri=@Det_resource_uri, Det_payoutlink=@Det_payoutlink where Fk_member_master_profile_id=@Fk_member_master_profile_id and Fk_payment_id=@Fk_payment_id;");
                            using (MySql.Data.MySqlClient.MySqlConnection cnn = new MySql.Data.MySqlClient.MySqlConnection(GlobalVars.strConn))
                            {
                                cnn.Open();
                                using (MySql.Data.MySqlClient.MySqlCommand cmd = new MySql.Data.MySqlClient.MySqlCommand(sb.ToString(), cnn))
                                {
                                    cmd.CommandType = CommandType.Text;
                                    cmd.Parameters.AddWithValue("@Det_status", results.status);
                                    cmd.Parameters.AddWithValue("@Det_seller", Convert.ToString(results.seller));
                                    cmd.Parameters.AddWithValue("@Det_currency", Convert.ToString(results.currency));
                                    cmd.Parameters.AddWithValue("@Det_amount", Convert.ToString(results.amount));
                                    cmd.Parameters.AddWithValue("@Det_name", Convert.ToString(results.name));
                                    cmd.Parameters.AddWithValue("@Det_email", Convert.ToString(results.email));
                                    cmd.Parameters.AddWithValue("@Det_phone", Convert.ToString(results.phone));
                                    cmd.Parameters.AddWithValue("@Det_fees", Convert.ToString(results.fees));
                                    cmd.Parameters.AddWithValue("@Det_total_taxes", Convert.ToString(results.total_taxes));
                                    cmd.Parameters.AddWithValue("@Det_instrument_type", Convert.ToString(results.instrument_type));
                                    cmd.Parameters.AddWithValue("@Det_billing_instrument", Convert.ToString(results.billing_instrument));
                                    cmd.Parameters.AddWithValue("@Det_failure", Convert.ToString(results.failure));
                                    // Timestamps are written as 24-hour text, so 2:05:09 PM
                                    // becomes 14:05:09 after the year-month-day part; a timestamp
                                    // missing from the reply is written as the DateTime default
                                    // value.
                                    cmd.Parameters.AddWithValue("@Det_created_at", results.created_at.ToString("yyyy-MM-dd HH:mm:ss"));
                                    cmd.Parameters.AddWithValue("@Det_updated_at", results.updated_at.ToString("yyyy-MM-dd HH:mm:ss"));
                                    cmd.Parameters.AddWithValue("@Det_resource_uri", Convert.ToString(results.resource_uri));
                                    cmd.Parameters.AddWithValue("@Det_payoutlink", Convert.ToString(results.payout));
                                    cmd.Parameters.AddWithValue("@Fk_member_master_profile_id", Convert.ToString(ds_result.Tables[0].Rows[0]["Fk_member_master_profile_id"]));
                                    cmd.Parameters.AddWithValue("@Fk_payment_id", Convert.ToString(ds_result.Tables[0].Rows[0]["Fk_payment_id"]));
                                    cmd.ExecuteNonQuery();
                                }
                                if (cnn.State == ConnectionState.Open)
                                {
                                    cnn.Close();
                                }
                            }
                        }
                        else
                        {
                            // A non-success reply only marks the local object; no column is
                            // changed.
                            PaymentDetails_Obj.success = false;
                        }
                    }
                }
            }
            else
            {
                ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "alert", "<script>alert('No record found');</script>", false);
            }
        }

        /// <summary>
        /// Splits a paid amount into marketplace settlements. For each segregation row of the
        /// payment, it posts one settlement and, on success, records it with
        /// UpdateSettlementDetails. Rows are processed in the order GetSegregationListofpaymentlink
        /// returns them, one awaited request at a time.
        /// </summary>
        private async void Settlementupdate(string Var_PaymentID)
        {

            DataSet ds_result = cls_marketplace.GetmemberIDs(Var_PaymentID);
            if (ds_result.Tables[0].Rows.Count > 0)
            {
                await Generate_Application_Based_Authentication();
                if (!String.IsNullOrWhiteSpace(Application_Based_Authentication_Token))
                {
                    // The segregation list is keyed by the payment and profile ids of the first
                    // lookup row; an empty list ends the method with no request and no message.
                    DataSet ds_result1 = cls_marketplace.GetSegregationListofpaymentlink(Convert.ToInt32(ds_result.Tables[0].Rows[0]["Fk_payment_id"]), Convert.ToInt32(ds_result.Tables[0].Rows[0]["Fk_member_master_profile_id"]));
                    if (ds_result1.Tables[0].Rows.Count > 0)
                    {
                        Boolean flag = true;
                        foreach (DataRow row in ds_result1.Tables[0].Rows)
                        {
                            // A new 20-character id from CreateRandomPassword is made for every
                            // row. The same value is both posted and stored, so the local record
                            // and the settlement share it.
                            String var_settlement_id = cls_marketplace.CreateRandomPassword(20);

                            // paymentID is taken from the query string, while the request URL is
                            // built from Var_PaymentID; the property only matters to
                            // Create_a_settlement.
                            paymentID = Request.QueryString["payment_id"];
                            settlement_id = var_settlement_id;
                            // These assignments must come before the call, which reads them when
                            // building its form body; each iteration overwrites the previous row's
                            // values.
                            type = Convert.ToString(row["type"]);
                            submerchant = Convert.ToString(row["submerchant"]);
                            amount = Convert.ToString(row["amount"]);

                            await Create_a_settlementManually(Var_PaymentID);
                            // The awaited call reassigns Main_obj.success on every path, so this
                            // test reflects the current row only.
                            if (Main_obj.success == true)
                            {
                                // The recorded amount and creation time are the values returned by
                                // the API. The submerchant and settlement id are the row's own
                                // values, and the profile, club and payment ids come from the
                                // first lookup row.
                                cls_marketplace.UpdateSettlementDetails(Convert.ToInt32(row["Pk_combine_id"]), var_settlement_id, Convert.ToString(row["submerchant"]), Convert.ToDecimal(Main_obj.amount), Main_obj.created, Main_obj.success, Main_obj.message, Convert.ToInt32(ds_result.Tables[0].Rows[0]["Fk_member_master_profile_id"]), Convert.ToInt32(ds_result.Tables[0].Rows[0]["fk_Club_id"]), Convert.ToInt32(ds_result.Tables[0].Rows[0]["Fk_payment_id"]));
                            }
                            else
                            {
                                // The first failure stops the loop. With three rows where the
                                // second fails, row one stays recorded, row two is not recorded,
                                // and row three is never sent.
                                flag = false;
                                break;
                            }
                        }
                        if (flag == true)
                        {
                        }
                    }
                }
            }
            else
            {
                ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "alert", "<script>alert('No record found');</script>", false);
            }
        }

        /// <summary>
        /// Gets an application token through the OAuth2 client-credentials grant: the client id and
        /// secret from configuration are posted as a form to oauth2/token/, and access_token is
        /// read from the JSON reply. The token is stored in the ViewState property rather than
        /// returned, which is why callers await this method and then read
        /// Application_Based_Authentication_Token.
        /// </summary>
        private async Task Generate_Application_Based_Authentication()
        {
            var httpClient = new HttpClient();
            var request = new HttpRequestMessage
            {
                Method = HttpMethod.Post,
                RequestUri = new System.Uri(ConfigurationManager.AppSettings["MarketPlace_API"].ToString() + @"oauth2/token/"),
                Headers =
                    {
                        { "accept", "application/json" },
                    },
                Content = new FormUrlEncodedContent(new Dictionary<String, String>
                    {
                        { "grant_type", @"client_credentials" },
                        { "client_id", ConfigurationManager.AppSettings["MarketPlace_client_id"].ToString() },
                        { "client_secret", ConfigurationManager.AppSettings["MarketPlace_client_secret"].ToString() },
                    })
            };
            using (var response = await httpClient.SendAsync(request))
            {
                // Unlike the other requests, a non-2xx reply here throws HttpRequestException to
                // the caller instead of setting a flag.
                response.EnsureSuccessStatusCode();
                var body = await response.Content.ReadAsStringAsync();
                // The reply is parsed with the same sattlement type used for settlement results,
                // and only its access_token is read.
                var results = JsonConvert.DeserializeObject<sattlement>(body);
                if (!String.IsNullOrWhiteSpace(results.access_token))
                {
                    Application_Based_Authentication_Token = results.access_token;
                }
                else
                {
                    // Setting null makes the property read as empty, which callers treat as having
                    // no token.
                    Application_Based_Authentication_Token = null;
                }
            }
        }

        /// <summary>
        /// Posts one settlement for the payment id held in paymentID. It differs from
        /// Create_a_settlementManually only in where the URL's payment id comes from, so paymentID
        /// and the four form properties must be set first.
        /// </summary>
        private async Task Create_a_settlement()
        {
            var httpClient = new HttpClient();
            var request = new HttpRequestMessage
            {
                Method = HttpMethod.Post,
                RequestUri = new System.Uri(ConfigurationManager.AppSettings["MarketPlace_API"].ToString() + @"v2/payments/" + paymentID + @"/settlements/"),
                Headers =
                    {
                        { "accept", "application/json" },
                        { "Authorization", "Bearer "+Application_Based_Authentication_Token+"" },
                    },
                Content = new FormUrlEncodedContent(new Dictionary<String, String>
                    {
                        { "settlement_id", settlement_id },
                        { "type", type },
                        { "submerchant", submerchant },
                        { "amount", amount },
                    })
            };
            using (var response = await httpClient.SendAsync(request))
            {
                // Only 200 and 201 replies are read, and the body's success and message then
                // decide the result; every other status sets success to false and message to
                // "failed".
                if (response.ToString().Contains("StatusCode: 201") == true || response.ToString().Contains("StatusCode: 200") == true)
                {
                    response.EnsureSuccessStatusCode();
                    var body = await response.Content.ReadAsStringAsync();
                    var results = JsonConvert.DeserializeObject<sattlement>(body);
                    Main_obj.settlement_id = results.settlement_id;
                    Main_obj.submerchant = results.submerchant;
                    Main_obj.created = results.created;
                    Main_obj.amount = results.amount;
                    Main_obj.type = results.type;
                    Main_obj.success = results.success;
                    Main_obj.message = results.message;
                }
                else
                {
                    Main_obj.success = false;
                    Main_obj.message = "failed";
                }
            }
        }


        /// <summary>
        /// The same request as Create_a_settlement, but the payment id is passed in; this is the
        /// variant Settlementupdate awaits for each row.
        /// </summary>
        private async Task Create_a_settlementManually(string Var_PaymentID)
        {
            var httpClient = new HttpClient();
            var request = new HttpRequestMessage
            {
                Method = HttpMethod.Post,
                RequestUri = new System.Uri(ConfigurationManager.AppSettings["MarketPlace_API"].ToString() + @"v2/payments/" + Var_PaymentID + @"/settlements/"),
                Headers =
                    {
                        { "accept", "application/json" },
                        { "Authorization", "Bearer "+Application_Based_Authentication_Token+"" },
                    },
                Content = new FormUrlEncodedContent(new Dictionary<String, String>
                    {
                        { "settlement_id", settlement_id },
                        { "type", type },
                        { "submerchant", submerchant },
                        { "amount", amount },
                    })
            };
            using (var response = await httpClient.SendAsync(request))
            {
                if (response.ToString().Contains("StatusCode: 201") == true || response.ToString().Contains("StatusCode: 200") == true)
                {
                    response.EnsureSuccessStatusCode();
                    var body = await response.Content.ReadAsStringAsync();
                    var results = JsonConvert.DeserializeObject<sattlement>(body);
                    Main_obj.settlement_id = results.settlement_id;
                    Main_obj.submerchant = results.submerchant;
                    Main_obj.created = results.created;
                    Main_obj.amount = results.amount;
                    Main_obj.type = results.type;
                    Main_obj.success = results.success;
                    Main_obj.message = results.message;
                }
                else
                {
                    Main_obj.success = false;
                    Main_obj.message = "failed";
                }
            }
        }

        /// <summary>
        /// Builds an HTML receipt email as one string: a 620-pixel centred table with an optional
        /// logo row, a greeting, one labelled line per payment field, and finally the body argument
        /// inside a div. All arguments are concatenated as given, so any markup in them becomes
        /// part of the message.
        /// </summary>
        private String msgbody(String membername, String clubName, String districtnumber, String purpose, String amount, String paymentdateteime, String offonline, String paymentmojoid, string Headerlogo, string body)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<!DOCTYPE html PUBLIC '-//W3C//DTD XHTML 1.0 Transitional//EN' 'http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd'>");
            sb.Append("<html xmlns='https://www.w3.org/1999/xhtml'>");
            sb.Append("<head>");
            sb.Append("<meta http-equiv='Content-Type' content='text/html; charset=utf-8'/>");
            sb.Append("<title>Mailer</title>");
            sb.Append("</head>");
            sb.Append("<body leftmargin='0' topmargin='0' marginwidth='0' marginheight='0'>");
            sb.Append("<table width = '620px' cellspacing = '0' align = 'center' style = 'border: 1px solid #ccc; border-collapse: collapse'>");
            sb.Append("<tbody>");
            // Only an exact empty string drops the logo row; a null Headerlogo does not equal ""
            // and still produces the row with an empty image source.
            if (Headerlogo != "")
            {
                sb.Append("<tr width = '620px' height = '80px'>");
                sb.Append("<td colspan = '5' align = 'center' style = 'padding: 8px;border-bottom: 2px solid #00a5ea; background-color: #fff'>");
                sb.Append("<img src = '" + Headerlogo + "'/>");
                sb.Append("</td>");
                sb.Append("</tr>");
            }
            sb.Append("<tr>");
            sb.Append("<td colspan = '5' style = 'padding:0'>");
            sb.Append("<h4 class='text-center' style='background-color: #eee;padding: 10px;margin-top: 0;color: #777;text-align: center;'>Payment Receipt</h4>");
            sb.Append("</td>");
            sb.Append("</tr>");
            sb.Append("<tr>");
            sb.Append("<td colspan = '3' style= 'padding-left:20px'>");
            sb.Append("</b><br>");
            sb.Append("<p style= 'font-size: 16px; color: #414042; font-style: italic; font-family: Arial,Helvetica,sans-serif; line-height: 30px'><b> Dear " + membername + ",</b><br>");
            sb.Append("</p>");
            sb.Append("<p style = 'font-size: 14px; color: #414042; font-style: italic; font-family: Arial,Helvetica,sans-serif; line-height: 25px'>");
            sb.Append("<b> District Name : </b>" + districtnumber + "<br>");
            sb.Append("<b>Club Name : </b>" + clubName + "<br>");
            sb.Append("<b>Purpose of the payment  : </b>" + purpose + "<br>");
            // The amount text is followed by "/-", so "500" shows as "500/-".
            sb.Append("<b>Amount received : </b>" + amount + "/-<br>");
            sb.Append("<b>Date and time : </b>" + paymentdateteime + "<br>");
            sb.Append("<b>Method of payment : </b>" + offonline + "<br>");
            sb.Append("<b>Transaction ID : </b>" + paymentmojoid + "<br>");
            sb.Append("</p>");
            sb.Append("<div>" + body + "</div>");
            sb.Append("</td>");
            sb.Append("<td width = '20px'></td>");
            sb.Append("</tr>");
            sb.Append("</tbody>");
            sb.Append("</table>");
            sb.Append("</body></html>");
            return sb.ToString();
        }
    }
}
