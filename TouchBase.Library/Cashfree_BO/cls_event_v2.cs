/*
 * Backs a paid event registration: it reads a link's form setup, its clubs and members, and a
 * member's last registration, then saves the registration, creates a Cashfree order over HTTP, and
 * records first that order and then the payment. Every database call sends one SQL batch through
 * GlobalVars.ExecuteDataSet and returns its result sets as a DataSet, with P turning null values
 * into DBNull. The methods keep no state of their own. They meet in
 * tbl_eventpayment_memberpayment, where each later write finds the row by pk_memberpayment_id and
 * order_id with paid_flag = 0. So a registration must be saved with its order_id before the
 * Cashfree order or the payment can be attached to it.
 */
using System;
using System.Configuration;
using System.Data;
using System.IO;
using System.Net;
using System.Text;
using MySql.Data.MySqlClient;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TouchBase.Library.Utilities;

namespace TouchBase.Library.Cashfree_BO
{
    // Event registration links paid through Cashfree (event_pay_v2.aspx, event_thank_you_v2.aspx).
    // Tables: db/schema.sql.
    // Members have no country of their own here: their number is taken with country 1 (India, +91).
    public partial class cls_event_v2
    {
        /// <summary>
        /// Json.NET fills this from Cashfree's order reply in Create_order. The properties carry
        /// the JSON key names so they bind without attributes, and reply keys with no matching
        /// property are dropped.
        /// </summary>
        public class Order
        {
            public string cf_order_id { get; set; }
            public string order_id { get; set; }
            public string order_status { get; set; }
            /// <summary>
            /// This is the value Update_EventPaymentlink_PaymentDetails stores and hands back as
            /// o_payment_session_id.
            /// </summary>
            public string payment_session_id { get; set; }
            public decimal order_amount { get; set; }
            public string order_currency { get; set; }
        }

        // Create_order's answer: Order when Cashfree created it, else ApplicationError with the gateway's message.
        public class Root
        {
            public Order Order { get; set; }
            public string ApplicationError { get; set; }
        }

        /// <summary>
        /// Wraps a value as a named parameter and sends DBNull when it is null, so the SQL gets
        /// NULL; ints and decimals are boxed and passed as they are.
        /// </summary>
        static MySqlParameter P(string name, object value) { return new MySqlParameter(name, value ?? DBNull.Value); }

        // 0 link, 1 districts, 2 header, 3 countries, 4 T-shirt sizes, 5 field flags, 6 FormType, 7 food,
        // 8 designations, 9 registration types, 10 per-type extras, 11 order prefix.
        public static DataSet EventpaymentlinkDistrictlist(int fk_payment_id)
        {
            // One batch makes one round trip, and the adapter builds one table per SELECT in the
            // order listed above. For an unknown id, the sets filtered by @id come back with no
            // rows while the lookup lists (districts, countries, sizes, food) still fill, so
            // callers should check row counts before reading row 0.
            return GlobalVars.ExecuteDataSet(@"
SELECT pk_eventpayment_id, IsForAllDistricts, fk_district_master_id FROM tbl_eventpayment_link WHERE pk_eventpayment_id = @id;
SELECT pk_district_master_id, district_number FROM tbl_district_master ORDER BY district_number;
SELECT Title, description, Background_image, purposeeventimage FROM tbl_eventpayment_link WHERE pk_eventpayment_id = @id;
SELECT pk_country_id AS country_master_id, country_name AS country_master_name, country_code FROM tbl_country ORDER BY pk_country_id;
SELECT Pk_tshirtsize_id, tshirtsize FROM tbl_tshirtsize ORDER BY Pk_tshirtsize_id;
SELECT isform, istshirtsize, isfood, ispartner, ispartnername, ispartnermobile, ispartneremailid, ispartnergender,
       isremartTitle, remartTitle, isremart1Title, remart1Title, isremart2Title, remart2Title,
       ischeckDesignation, Designationlablingtext, isPersonalname, isPersonaldistrictnumber, isPersonalclubname
  FROM tbl_eventpayment_link WHERE pk_eventpayment_id = @id;
SELECT FormType FROM tbl_eventpayment_link WHERE pk_eventpayment_id = @id;
SELECT Pk_food_id, foodtype FROM tbl_foodtype ORDER BY Pk_food_id;
SELECT pk_eventpayment_designation_id, designation_name FROM tbl_eventpayment_designation WHERE fk_eventpayment_id = @id ORDER BY designation_name;
SELECT pk_registration_type_id, registration_type, Amount FROM tbl_eventpayment_registration_type WHERE fk_eventpayment_id = @id ORDER BY pk_registration_type_id;
SELECT x.fk_registration_type_id, x.tag_name, x.tag_value FROM tbl_eventpayment_registration_extra x
  JOIN tbl_eventpayment_registration_type t ON t.pk_registration_type_id = x.fk_registration_type_id WHERE t.fk_eventpayment_id = @id;
SELECT OrderID FROM tbl_eventpayment_link WHERE pk_eventpayment_id = @id;",
                P("@id", fk_payment_id));
        }

        // Clubs of the district, or of the link's own district when fk_district_master_id is 0.
        public static DataSet EventpaymentlinkBindClublist_new(int pk_payment_id, int fk_district_master_id)
        {
            // IF takes the caller's district only when it is above 0, so 0 or a negative value
            // means the link's own district. Example: district 0 with link 5 reads the district
            // stored on link 5; if link 5 does not exist, the subquery gives NULL, the comparison
            // is never true, and no clubs return.
            return GlobalVars.ExecuteDataSet(@"
SELECT pk_group_master_id, ClubName FROM tbl_group_master
 WHERE fk_district_master_id = IF(@district > 0, @district,
       (SELECT fk_district_master_id FROM tbl_eventpayment_link WHERE pk_eventpayment_id = @id))
 ORDER BY ClubName;",
                P("@id", pk_payment_id), P("@district", fk_district_master_id));
        }

        /// <summary>
        /// Lists one club's members by name; the SQL filters on Filter_Fk_club_id.
        /// </summary>
        public static DataSet getEventpaymentlink_memberlist(int pk_payment_id, int Filter_Fk_club_id)
        {
            return GlobalVars.ExecuteDataSet(@"
SELECT pk_member_master_profile_id, member_name FROM tbl_member_master_profile WHERE fk_group_master_id = @club ORDER BY member_name;",
                P("@club", Filter_Fk_club_id));
        }

        // 0 member, 1 the member's latest registration on this link, 2 registration types, 3 extras, 4 order prefix.
        public static DataSet getEventpaymentlinkDetails(int Fk_member_master_profile_id, int fk_payment_id)
        {
            // The member row joins country 1 for every member, so MobileNumberwithCountryCode is
            // that country's code followed by the mobile, or '' when the mobile is empty. The
            // registration set has no paid_flag filter: it brings back this member's highest
            // pk_memberpayment_id on this link, paid or not, or no row on a first visit.
            return GlobalVars.ExecuteDataSet(@"
SELECT m.pk_member_master_profile_id, m.member_name, c.pk_country_id AS country_master_id, m.member_mobile, m.member_emailid,
       IF(m.member_mobile = '', '', CONCAT(c.country_code, m.member_mobile)) AS MobileNumberwithCountryCode
  FROM tbl_member_master_profile m JOIN tbl_country c ON c.pk_country_id = 1
 WHERE m.pk_member_master_profile_id = @member;
SELECT pk_memberpayment_id, fk_registration_type_id, fk_tshirtsize_id, Fk_foodTypeId, partnername, Partnercountryid,
       partnermobilenumber, partneremailid, partnergender, remark, remark1, remark2, fk_designation_id,
       district_numberstr, clubnamestr
  FROM tbl_eventpayment_memberpayment WHERE fk_eventpayment_id = @id AND Fk_member_master_profile_id = @member
 ORDER BY pk_memberpayment_id DESC LIMIT 1;
SELECT pk_registration_type_id, registration_type, Amount FROM tbl_eventpayment_registration_type WHERE fk_eventpayment_id = @id ORDER BY pk_registration_type_id;
SELECT x.fk_registration_type_id, x.tag_name, x.tag_value FROM tbl_eventpayment_registration_extra x
  JOIN tbl_eventpayment_registration_type t ON t.pk_registration_type_id = x.fk_registration_type_id WHERE t.fk_eventpayment_id = @id;
SELECT OrderID FROM tbl_eventpayment_link WHERE pk_eventpayment_id = @id;",
                P("@member", Fk_member_master_profile_id), P("@id", fk_payment_id));
        }

        // Updates the given unpaid registration, else inserts a new one; returns p_pk_memberpayment_out_id.
        public static DataSet AddupdateEventPaymentlinkMemberdetails(int pk_memberpayment_id, int fk_payment_id, int Fk_member_master_profile_id, string member_name,
            int fk_country_id, string member_mobile, string member_emailid, int fk_tshirtsize_id, int Fk_foodTypeId,
            string partnername, int Partnercountryid, string partnermobilenumber, string partneremailid, string partnergender, string remark,
            string district_numberstr, string clubnamestr, decimal amount,
            string remark1, string remark2, int fk_designation_id, string order_id, int fk_registration_type_id)
        {
            // Builds a new parameter array on each call, so the UPDATE batch and the INSERT batch
            // each get their own parameter objects from the same arguments.
            MySqlParameter[] ps()
            {
                return new[] {
                    P("@pk", pk_memberpayment_id), P("@link", fk_payment_id), P("@member", Fk_member_master_profile_id), P("@name", member_name),
                    P("@country", fk_country_id), P("@mobile", member_mobile), P("@email", member_emailid), P("@tshirt", fk_tshirtsize_id),
                    P("@food", Fk_foodTypeId), P("@pname", partnername), P("@pcountry", Partnercountryid), P("@pmobile", partnermobilenumber),
                    P("@pemail", partneremailid), P("@pgender", partnergender), P("@remark", remark), P("@dist", district_numberstr),
                    P("@club", clubnamestr), P("@amount", amount), P("@remark1", remark1), P("@remark2", remark2),
                    P("@designation", fk_designation_id), P("@order", order_id), P("@regtype", fk_registration_type_id) };
            }
            // Only a positive id tries the update; 0 or less goes straight to the insert.
            if (pk_memberpayment_id > 0)
            {
                // The UPDATE also blanks cf_order_id, payment_session_id and order_status, so
                // order details from an earlier attempt do not stay on the row until
                // Update_EventPaymentlink_PaymentDetails writes the new ones. The UPDATE yields no
                // result set, so the SELECT lands in Tables[0]. It finds the row only when it is
                // on this link, still unpaid, and now carries @order.
                DataSet upd = GlobalVars.ExecuteDataSet(@"
UPDATE tbl_eventpayment_memberpayment SET Fk_member_master_profile_id = @member, member_name = @name, fk_country_id = @country, member_mobile = @mobile,
       member_emailid = @email, fk_tshirtsize_id = @tshirt, Fk_foodTypeId = @food, partnername = @pname, Partnercountryid = @pcountry,
       partnermobilenumber = @pmobile, partneremailid = @pemail, partnergender = @pgender, remark = @remark, district_numberstr = @dist,
       clubnamestr = @club, amount = @amount, remark1 = @remark1, remark2 = @remark2, fk_designation_id = @designation, order_id = @order,
       fk_registration_type_id = @regtype, cf_order_id = '', payment_session_id = '', order_status = ''
 WHERE pk_memberpayment_id = @pk AND fk_eventpayment_id = @link AND paid_flag = 0;
SELECT pk_memberpayment_id AS p_pk_memberpayment_out_id FROM tbl_eventpayment_memberpayment
 WHERE pk_memberpayment_id = @pk AND fk_eventpayment_id = @link AND paid_flag = 0 AND order_id = @order;", ps());
                // No row means the id was unknown, belongs to another link, or is already paid,
                // and the code then falls through to insert a new registration. Example: passing
                // pk 42 for a paid row returns a fresh id such as 43, not 42.
                if (upd.Tables[0].Rows.Count > 0) return upd;
            }
            // LAST_INSERT_ID() is per connection and the whole batch runs on one connection, so it
            // is this insert's key. The cast gives a signed integer, and the column name matches
            // the update path, so callers read one name either way.
            return GlobalVars.ExecuteDataSet(@"
INSERT INTO tbl_eventpayment_memberpayment (fk_eventpayment_id, Fk_member_master_profile_id, member_name, fk_country_id, member_mobile, member_emailid,
       fk_tshirtsize_id, Fk_foodTypeId, partnername, Partnercountryid, partnermobilenumber, partneremailid, partnergender, remark,
       district_numberstr, clubnamestr, amount, remark1, remark2, fk_designation_id, order_id, fk_registration_type_id)
VALUES (@link, @member, @name, @country, @mobile, @email, @tshirt, @food, @pname, @pcountry, @pmobile, @pemail, @pgender, @remark,
       @dist, @club, @amount, @remark1, @remark2, @designation, @order, @regtype);
SELECT CAST(LAST_INSERT_ID() AS SIGNED) AS p_pk_memberpayment_out_id;", ps());
        }

        // Stores the Cashfree order against the registration that carries its order_id; returns
        // pk_memberpayment_id and o_payment_session_id (no row when the order isn't this registration's).
        public static DataSet Update_EventPaymentlink_PaymentDetails(Order order, int pk_memberpayment_id)
        {
            // Null order fields are stored as ''. The row changes only when it carries the same
            // order_id and is unpaid, so a reply for another order, or for a paid row, leaves it
            // untouched and the SELECT returns no row.
            return GlobalVars.ExecuteDataSet(@"
UPDATE tbl_eventpayment_memberpayment SET cf_order_id = @cf, payment_session_id = @session, order_status = @status
 WHERE pk_memberpayment_id = @pk AND order_id = @order AND paid_flag = 0;
SELECT pk_memberpayment_id, payment_session_id AS o_payment_session_id FROM tbl_eventpayment_memberpayment
 WHERE pk_memberpayment_id = @pk AND order_id = @order AND paid_flag = 0;",
                P("@cf", order.cf_order_id ?? ""), P("@session", order.payment_session_id ?? ""), P("@status", order.order_status ?? ""),
                P("@pk", pk_memberpayment_id), P("@order", order.order_id ?? ""));
        }

        // Marks the registration paid when Cashfree says its order is PAID; p_Out_id is the
        // registration's id, or 0 when no registration of that id carries that order.
        public static DataSet UpdateMembershipduespaidflag(int fk_memberpayment_id, string cf_order_id, string order_status, string order_id)
        {
            // The @status = 'PAID' test sits in the WHERE, so any other status changes nothing.
            // The SELECT checks paid_flag = 1 rather than the update's row count, so a repeated
            // PAID call still returns the id while paid_on keeps its first time. Example: the
            // first PAID call for 42 sets the flag and returns 42, a second call returns 42 again,
            // and a FAILED call on an unpaid row returns 0.
            return GlobalVars.ExecuteDataSet(@"
UPDATE tbl_eventpayment_memberpayment SET paid_flag = 1, order_status = @status, cf_order_id = @cf, paid_on = NOW()
 WHERE pk_memberpayment_id = @pk AND order_id = @order AND @status = 'PAID' AND paid_flag = 0;
SELECT IFNULL((SELECT pk_memberpayment_id FROM tbl_eventpayment_memberpayment
 WHERE pk_memberpayment_id = @pk AND order_id = @order AND paid_flag = 1), 0) AS p_Out_id;",
                P("@pk", fk_memberpayment_id), P("@cf", cf_order_id ?? ""), P("@status", order_status ?? ""), P("@order", order_id ?? ""));
        }

        // POSTs a new order to the Cashfree orders API at baseUrl + "pg/" + endpoint (synchronously: the
        // page's click handler is not async), with the cashfree_x_* appSettings as credentials.
        public static Root Create_order(string baseUrl, string endpoint, string customer_id, string customer_phone, string customer_email,
            string customer_name, decimal order_amount, string order_id, DataTable extras, string return_url, string notify_url)
        {
            // customer_id is always sent. Phone, email and name are added only when not blank, so
            // empty values are left out of the JSON instead of sent as empty strings.
            JObject customer = new JObject { ["customer_id"] = customer_id };
            if (!string.IsNullOrWhiteSpace(customer_phone)) customer["customer_phone"] = customer_phone;
            if (!string.IsNullOrWhiteSpace(customer_email)) customer["customer_email"] = customer_email;
            if (!string.IsNullOrWhiteSpace(customer_name)) customer["customer_name"] = customer_name;
            // order_currency is fixed to INR, and order_amount goes out as a JSON number taken
            // from the decimal. return_url and notify_url are sent as given.
            JObject body = new JObject
            {
                ["order_id"] = order_id,
                ["order_amount"] = order_amount,
                ["order_currency"] = "INR",
                ["customer_details"] = customer,
                ["order_meta"] = new JObject { ["return_url"] = return_url, ["notify_url"] = notify_url }
            };
            // order_tags is added only when extras has rows and both tag columns, and each row
            // becomes one key. A repeated tag_name overwrites the earlier value, and a DBNull cell
            // becomes ''.
            if (extras != null && extras.Rows.Count > 0 && extras.Columns.Contains("tag_name") && extras.Columns.Contains("tag_value"))
            {
                JObject tags = new JObject();
                foreach (DataRow r in extras.Rows) tags[r["tag_name"].ToString()] = r["tag_value"].ToString();
                body["order_tags"] = tags;
            }

            Root root = new Root();
            // Only WebException is caught. Any other exception, for instance one raised while
            // deserializing a success reply, goes to the caller.
            try
            {
                // Trimming both sides leaves exactly one slash on each side of pg. Example: a
                // baseUrl ending in '/' with endpoint '/orders' gives the base, then '/pg/orders'.
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(baseUrl.TrimEnd('/') + "/pg/" + endpoint.TrimStart('/'));
                req.Method = "POST";
                req.ContentType = "application/json";
                req.Accept = "application/json";
                // Client id, secret and API version are read from appSettings on every call, so
                // changing the config changes the account and API version used.
                req.Headers["x-client-id"] = ConfigurationManager.AppSettings["cashfree_x_client_id"];
                req.Headers["x-client-secret"] = ConfigurationManager.AppSettings["cashfree_x_client_secret"];
                req.Headers["x-api-version"] = ConfigurationManager.AppSettings["cashfree_x_api_version"];
                // The body is serialized compactly and sent as UTF-8 bytes. The request stream is
                // written and closed before GetResponse sends the request.
                byte[] data = Encoding.UTF8.GetBytes(body.ToString(Formatting.None));
                using (Stream s = req.GetRequestStream()) s.Write(data, 0, data.Length);
                // HttpWebRequest raises WebException for a non-success HTTP status, so only a
                // success reply reaches the deserializer.
                using (HttpWebResponse resp = (HttpWebResponse)req.GetResponse())
                using (StreamReader sr = new StreamReader(resp.GetResponseStream()))
                {
                    // ApplicationError stays null on this path.
                    root.Order = JsonConvert.DeserializeObject<Order>(sr.ReadToEnd());
                }
            }
            catch (WebException ex)
            {
                // This message is kept when there is no HTTP reply at all, such as after a failed
                // connection or a timeout.
                string message = ex.Message;
                if (ex.Response != null)
                {
                    using (StreamReader sr = new StreamReader(ex.Response.GetResponseStream()))
                    {
                        string text = sr.ReadToEnd();
                        // Prefers the JSON message field, and falls back to the whole body when
                        // that field is absent or the body is not JSON.
                        try { message = (string)JObject.Parse(text)["message"] ?? text; } catch (JsonException) { message = text; }
                    }
                }
                // Order is null whenever ApplicationError is set, so callers can test either one.
                root.Order = null;
                root.ApplicationError = message;
            }
            return root;
        }
    }
}
