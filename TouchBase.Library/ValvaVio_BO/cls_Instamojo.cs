/*
 * Holds one Instamojo payment request together with the ids of the dues or marketplace entry it
 * pays for, and turns its p* fields into MySQL parameters for the queries that store it.
 * IsPaymentCredited checks a returned payment against Instamojo's API: it gets an OAuth token,
 * reads the payment, and accepts it only when it is credited and tied to the expected request.
 * Root and Create_a_Payment_Request are the shapes Json.NET fills from those replies.
 */
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Linq;
using System.Net;
using System.Text;
using MySql.Data.MySqlClient;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace TouchBase.Library.ValvaVio_BO
{
    // An Instamojo payment request as the pages keep it (p*: answer of v2/payment_requests/),
    // with the ids of the entry it pays for.
    public class cls_Instamojo
    {
        public string Signup_Error { get; set; }

        // marketplace entry (Pay.aspx)
        public int Tpk_memberpayment_id { get; set; }
        public int TFk_payment_id { get; set; }
        public int TFk_member_master_profile_id { get; set; }

        // membership dues entry (MembershipDuesPay.aspx)
        public int Pk_membership_member_fees_id { get; set; }
        /// <summary>
        /// This is the fee type of the fee being paid; storing a dues request requires it to match
        /// the fee's Feestypeflag.
        /// </summary>
        public int Feestypeflag { get; set; }
        public int Fk_membershipdues_id { get; set; }

        public string pid { get; set; }
        public string puser { get; set; }
        public string pphone { get; set; }
        public string pemail { get; set; }
        public string pbuyer_name { get; set; }
        /// <summary>
        /// This is a decimal, while Create_a_Payment_Request.amount is a string, so the reply's
        /// text has to be converted before it fits here.
        /// </summary>
        public decimal pamount { get; set; }
        public string ppurpose { get; set; }
        public string pstatus { get; set; }
        public bool psend_sms { get; set; }
        public bool psend_email { get; set; }
        public string psms_status { get; set; }
        public string pemail_status { get; set; }
        public string pshorturl { get; set; }
        public string plongurl { get; set; }
        public string predirect_url { get; set; }
        public string pwebhook { get; set; }
        public string pscheduled_at { get; set; }
        /// <summary>
        /// Nullable, so a missing expiry is stored as NULL.
        /// </summary>
        public DateTime? pexpires_at { get; set; }
        public bool pallow_repeated_payments { get; set; }
        public bool pmark_fulfilled { get; set; }
        public DateTime pcreated_at { get; set; }
        public DateTime pmodified_at { get; set; }
        public string presource_uri { get; set; }

        // The stored request's parameters, @pid to @presource_uri, after the caller's own.
        internal MySqlParameter[] PaymentRequestParameters(params MySqlParameter[] own)
        {
            // The caller's parameters come first, then one per p* field, 23 in all, each created
            // new per call. Null reference-typed values become DBNull, except plongurl, which
            // becomes '', and pid, which is passed as is. Value-typed fields always carry a value,
            // so unset dates go in as DateTime.MinValue.
            return own.Concat(new[] {
                new MySqlParameter("@pid", pid),
                new MySqlParameter("@puser", (object)puser ?? DBNull.Value),
                new MySqlParameter("@pphone", (object)pphone ?? DBNull.Value),
                new MySqlParameter("@pemail", (object)pemail ?? DBNull.Value),
                new MySqlParameter("@pbuyer_name", (object)pbuyer_name ?? DBNull.Value),
                new MySqlParameter("@pamount", pamount),
                new MySqlParameter("@ppurpose", (object)ppurpose ?? DBNull.Value),
                new MySqlParameter("@pstatus", (object)pstatus ?? DBNull.Value),
                new MySqlParameter("@psend_sms", psend_sms),
                new MySqlParameter("@psend_email", psend_email),
                new MySqlParameter("@psms_status", (object)psms_status ?? DBNull.Value),
                new MySqlParameter("@pemail_status", (object)pemail_status ?? DBNull.Value),
                new MySqlParameter("@pshorturl", (object)pshorturl ?? DBNull.Value),
                new MySqlParameter("@plongurl", plongurl ?? ""),
                new MySqlParameter("@predirect_url", (object)predirect_url ?? DBNull.Value),
                new MySqlParameter("@pwebhook", (object)pwebhook ?? DBNull.Value),
                new MySqlParameter("@pscheduled_at", (object)pscheduled_at ?? DBNull.Value),
                new MySqlParameter("@pexpires_at", (object)pexpires_at ?? DBNull.Value),
                new MySqlParameter("@pallow_repeated_payments", pallow_repeated_payments),
                new MySqlParameter("@pmark_fulfilled", pmark_fulfilled),
                new MySqlParameter("@pcreated_at", pcreated_at),
                new MySqlParameter("@pmodified_at", pmodified_at),
                new MySqlParameter("@presource_uri", (object)presource_uri ?? DBNull.Value) }).ToArray();
        }

        // Whether Instamojo holds payment_id as a credited payment of the request payment_request_id
        // (oauth2/token/, then v2/payments/{payment_id}/): the return pages record a payment only then.
        public static bool IsPaymentCredited(string payment_id, string payment_request_id)
        {
            // This is the API's base address. Paths are appended to it directly, so it has to end
            // with '/'.
            string api = ConfigurationManager.AppSettings["MarketPlace_API"];
            try
            {
                using (WebClient client = new WebClient())
                {
                    client.Headers["accept"] = "application/json";
                    // Posts a client-credentials grant as a form; the reply's access_token becomes
                    // the bearer token for the next call.
                    Root token = JsonConvert.DeserializeObject<Root>(Encoding.UTF8.GetString(client.UploadValues(api + "oauth2/token/", new NameValueCollection
                    {
                        { "grant_type", "client_credentials" },
                        { "client_id", ConfigurationManager.AppSettings["MarketPlace_client_id"] },
                        { "client_secret", ConfigurationManager.AppSettings["MarketPlace_client_secret"] }
                    })));
                    client.Headers["Authorization"] = "Bearer " + token.access_token;
                    // Escaping keeps payment_id a single path segment.
                    JObject payment = JObject.Parse(client.DownloadString(api + "v2/payments/" + Uri.EscapeDataString(payment_id) + "/"));
                    // Credited means status is JSON true, so a missing or false status fails. The
                    // payment's request URL, with any trailing slash removed, must end in '/' plus
                    // the request id. Example: '.../payment_requests/abc/' becomes
                    // '.../payment_requests/abc', which matches 'abc' but not 'bc', because of the
                    // slash.
                    return (bool?)payment["status"] == true && ((string)payment["payment_request"] ?? "").TrimEnd('/').EndsWith("/" + payment_request_id);
                }
            }
            catch (WebException)
            {
                // Any HTTP failure, at the token step or the payment step, counts as not credited.
                return false;
            }
        }

        // answer of oauth2/token/
        public class Root
        {
            public string access_token { get; set; }
            public string error { get; set; }
        }

        // answer of v2/payment_requests/
        public class Create_a_Payment_Request
        {
            /// <summary>
            /// The properties mirror the reply's JSON keys, so Json.NET binds them by name.
            /// </summary>
            public string id { get; set; }
            public string user { get; set; }
            public string phone { get; set; }
            public string email { get; set; }
            public string buyer_name { get; set; }
            public string amount { get; set; }
            public string purpose { get; set; }
            public string status { get; set; }
            public bool send_sms { get; set; }
            public bool send_email { get; set; }
            public string sms_status { get; set; }
            public string email_status { get; set; }
            public string shorturl { get; set; }
            public string longurl { get; set; }
            public string redirect_url { get; set; }
            public string webhook { get; set; }
            public string scheduled_at { get; set; }
            public bool allow_repeated_payments { get; set; }
            public bool mark_fulfilled { get; set; }
            /// <summary>
            /// created_at and modified_at bind as DateTime, so the reply's timestamps must parse as
            /// dates.
            /// </summary>
            public DateTime created_at { get; set; }
            public DateTime modified_at { get; set; }
            public string resource_uri { get; set; }
        }
    }
}
