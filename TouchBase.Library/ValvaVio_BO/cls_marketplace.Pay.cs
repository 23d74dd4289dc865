using System;
using System.Data;
using MySql.Data.MySqlClient;
using TouchBase.Library.Utilities;

namespace TouchBase.Library.ValvaVio_BO
{
    // Marketplace payment through Instamojo (Pay.aspx, successfully.aspx). Tables: db/schema.sql.
    // A guest's entry (FormType other than 0) has no member profile and no club (NULL).
    public partial class cls_marketplace
    {
        // Tables: [0] the link (IsForAllDistricts), [1] districts (pk_district_master_id, district_number),
        // [2] the link's display (Title, description, pamount, purposeeventimage, Background_image),
        // [3] countries (country_master_id, country_master_name, country_code), [4] T-shirt sizes (Pk_tshirtsize_id, tshirtsize),
        // [5] the link's field flags, [6] FormType (0 = member form), [7] food types (Pk_food_id, foodtype).
        public static DataSet BindDistrictlist(int fk_payment_id)
        {
            // Pages read the tables by position, so a new SELECT goes at the end. Table 2 is an
            // inner join on the link's club, so a link whose club row is missing has no display
            // row.
            return GlobalVars.ExecuteDataSet(
                "SELECT pk_payment_id, IsForAllDistricts FROM tbl_instamojo_payment_link WHERE pk_payment_id = @pid;" +
                "SELECT pk_district_master_id, district_number FROM tbl_district_master ORDER BY district_number;" +
                "SELECT l.Title, l.description, l.pamount, l.purposeeventimage, g.Background_image FROM tbl_instamojo_payment_link l " +
                "JOIN tbl_group_master g ON g.pk_group_master_id = l.fk_group_master_id WHERE l.pk_payment_id = @pid;" +
                "SELECT pk_country_id AS country_master_id, CONCAT(country_name, ' (', country_code, ')') AS country_master_name, country_code " +
                "FROM tbl_country ORDER BY pk_country_id;" +
                "SELECT Pk_tshirtsize_id, tshirtsize FROM tbl_tshirtsize ORDER BY Pk_tshirtsize_id;" +
                "SELECT isform, istshirtsize, isfood, ispartner, ispartnername, ispartnermobile, ispartneremailid, ispartnergender, " +
                "isremartTitle, remartTitle, isPersonalname, isPersonalmobile, isPersonalemailid, isPersonaldistrictnumber, isPersonalclubname " +
                "FROM tbl_instamojo_payment_link WHERE pk_payment_id = @pid;" +
                "SELECT FormType FROM tbl_instamojo_payment_link WHERE pk_payment_id = @pid;" +
                "SELECT Pk_food_id, foodtype FROM tbl_foodtype ORDER BY Pk_food_id;",
                new MySqlParameter("@pid", fk_payment_id));
        }

        // Tables: [0] the clubs that may pay through the link (pk_group_master_id, ClubName): for a link for all districts
        // the clubs of the district, else the link's club and the clubs of its entries (of the district when one is given).
        public static DataSet BindClublist_new(int pk_payment_id, int fk_district_master_id)
        {
            // A link for all districts needs a district; 0 then matches only clubs of district 0.
            // For other links 0 means any district. An unknown link returns no clubs, and guest
            // entries add none since their fk_Club_id is NULL.
            return GlobalVars.ExecuteDataSet(
                "SELECT g.pk_group_master_id, g.ClubName FROM tbl_group_master g JOIN tbl_instamojo_payment_link l ON l.pk_payment_id = @pid " +
                "WHERE (l.IsForAllDistricts = 1 AND g.fk_district_master_id = @district) " +
                "OR (l.IsForAllDistricts <> 1 AND (@district = 0 OR g.fk_district_master_id = @district) " +
                "AND (g.pk_group_master_id = l.fk_group_master_id OR g.pk_group_master_id IN " +
                "(SELECT fk_Club_id FROM tbl_instamojo_clubuser_memberspayment_master WHERE Fk_payment_id = @pid))) ORDER BY g.ClubName;",
                new MySqlParameter("@pid", pk_payment_id), new MySqlParameter("@district", fk_district_master_id));
        }

        // Tables: [0] the members of the club (pk_member_master_profile_id, member_name), when the link exists.
        public static DataSet getallmembersagainstlink_new(int pk_payment_id, int Filter_Fk_club_id)
        {
            // The link id only gates the list: an unknown link gives no members, and any existing
            // link gives the whole club.
            return GlobalVars.ExecuteDataSet(
                "SELECT m.pk_member_master_profile_id, m.member_name FROM tbl_member_master_profile m " +
                "JOIN tbl_instamojo_payment_link l ON l.pk_payment_id = @pid WHERE m.fk_group_master_id = @club ORDER BY m.member_name;",
                new MySqlParameter("@pid", pk_payment_id), new MySqlParameter("@club", Filter_Fk_club_id));
        }

        // Tables: [0] the member (member_name, country_master_id = 1, India: profiles hold no country, member_mobile, member_emailid),
        // [1] the member's entry for the link, if any (pk_memberpayment_id and the form's fields).
        public static DataSet getlinkDetails_new(int Fk_member_master_profile_id, int pk_payment_id)
        {
            // Table 1 has no LIMIT or ORDER BY, so every entry of the member on the link comes
            // back, in no set order.
            return GlobalVars.ExecuteDataSet(
                "SELECT member_name, 1 AS country_master_id, member_mobile, member_emailid FROM tbl_member_master_profile " +
                "WHERE pk_member_master_profile_id = @member;" +
                "SELECT pk_memberpayment_id, fk_tshirtsize_id, Fk_foodTypeId, partnername, countryid AS Partnercountryid, partnermobilenumber, " +
                "partneremailid, partnergender, remark, district_numberstr, clubnamestr FROM tbl_instamojo_clubuser_memberspayment_master " +
                "WHERE Fk_payment_id = @pid AND Fk_member_master_profile_id = @member;",
                new MySqlParameter("@member", Fk_member_master_profile_id), new MySqlParameter("@pid", pk_payment_id));
        }

        // Saves the entry (updates pk_memberpayment_id when it is > 0, else adds one; Fk_member_master_profile_id 0 = guest).
        // Tables: [0] p_pk_memberpayment_out_id (0 when nothing was saved), [1] what the payment request needs
        // (MobileNumber with the country code, Amount, Purpose).
        public static DataSet UpdatememberDetails_New(int pk_memberpayment_id, int Fk_payment_id, int Fk_member_master_profile_id,
            string member_name, int fk_country_id, string member_mobile, string member_emailid, int fk_tshirtsize_id,
            int Fk_foodTypeId, string partnername, int Partnercountryid, string partnermobilenumber, string partneremailid,
            string partnergender, string remark, string district_numberstr, string clubnamestr, string amount)
        {
            decimal value;
            // "1,250.50" reads as 1250.50. Text that doesn't parse, an empty string or null leaves
            // 0, which is then stored as entry_amount.
            decimal.TryParse(amount, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out value);
            // The update touches only a row of this link and this member, where guest 0 matches a
            // NULL profile; any other pk leaves p_pk_memberpayment_out_id at 0. Member and club
            // are never changed here. The insert takes the club from the profile, and adds nothing
            // for an unknown link or an unknown non-zero member.
            string save = pk_memberpayment_id > 0
                ? "UPDATE tbl_instamojo_clubuser_memberspayment_master SET personal_name = @name, personal_countryid = @country, " +
                  "personal_mobile = @mobile, personal_emailid = @email, fk_tshirtsize_id = @tshirt, Fk_foodTypeId = @food, " +
                  "partnername = @pname, countryid = @pcountry, partnermobilenumber = @pmobile, partneremailid = @pemail, " +
                  "partnergender = @pgender, remark = @remark, district_numberstr = @distno, clubnamestr = @clubname, entry_amount = @amount " +
                  "WHERE pk_memberpayment_id = @pk AND Fk_payment_id = @pid AND IFNULL(Fk_member_master_profile_id, 0) = @member;" +
                  "SELECT IFNULL(MAX(pk_memberpayment_id), 0) AS p_pk_memberpayment_out_id FROM tbl_instamojo_clubuser_memberspayment_master " +
                  "WHERE pk_memberpayment_id = @pk AND Fk_payment_id = @pid AND IFNULL(Fk_member_master_profile_id, 0) = @member;"
                : "INSERT INTO tbl_instamojo_clubuser_memberspayment_master (Fk_payment_id, Fk_member_master_profile_id, fk_Club_id, " +
                  "personal_name, personal_countryid, personal_mobile, personal_emailid, fk_tshirtsize_id, Fk_foodTypeId, partnername, countryid, " +
                  "partnermobilenumber, partneremailid, partnergender, remark, district_numberstr, clubnamestr, entry_amount) " +
                  "SELECT l.pk_payment_id, m.pk_member_master_profile_id, m.fk_group_master_id, @name, @country, @mobile, @email, @tshirt, " +
                  "@food, @pname, @pcountry, @pmobile, @pemail, @pgender, @remark, @distno, @clubname, @amount FROM tbl_instamojo_payment_link l " +
                  "LEFT JOIN tbl_member_master_profile m ON m.pk_member_master_profile_id = @member " +
                  "WHERE l.pk_payment_id = @pid AND (@member = 0 OR m.pk_member_master_profile_id IS NOT NULL);" +
                  "SELECT IF(ROW_COUNT() > 0, LAST_INSERT_ID(), 0) AS p_pk_memberpayment_out_id;";
            // On the insert path the row is found by LAST_INSERT_ID(), so this SELECT must stay in
            // the same batch. Amount is the link's pamount, not the amount just saved. Null
            // strings are stored as '', and a null partnergender as '0'.
            return GlobalVars.ExecuteDataSet(save +
                "SELECT IF(e.personal_mobile = '', '', CONCAT(c.country_code, e.personal_mobile)) AS MobileNumber, " +
                "l.pamount AS Amount, l.Title AS Purpose FROM tbl_instamojo_clubuser_memberspayment_master e " +
                "JOIN tbl_instamojo_payment_link l ON l.pk_payment_id = e.Fk_payment_id LEFT JOIN tbl_country c ON c.pk_country_id = e.personal_countryid " +
                "WHERE e.pk_memberpayment_id = " + (pk_memberpayment_id > 0 ? "@pk" : "LAST_INSERT_ID()") + " AND e.Fk_payment_id = @pid;",
                new MySqlParameter("@pk", pk_memberpayment_id), new MySqlParameter("@pid", Fk_payment_id),
                new MySqlParameter("@member", Fk_member_master_profile_id), new MySqlParameter("@name", member_name ?? ""),
                new MySqlParameter("@country", fk_country_id), new MySqlParameter("@mobile", member_mobile ?? ""),
                new MySqlParameter("@email", member_emailid ?? ""), new MySqlParameter("@tshirt", fk_tshirtsize_id),
                new MySqlParameter("@food", Fk_foodTypeId), new MySqlParameter("@pname", partnername ?? ""),
                new MySqlParameter("@pcountry", Partnercountryid), new MySqlParameter("@pmobile", partnermobilenumber ?? ""),
                new MySqlParameter("@pemail", partneremailid ?? ""), new MySqlParameter("@pgender", partnergender ?? "0"),
                new MySqlParameter("@remark", remark ?? ""), new MySqlParameter("@distno", district_numberstr ?? ""),
                new MySqlParameter("@clubname", clubnamestr ?? ""), new MySqlParameter("@amount", value));
        }

        // Stores the Instamojo payment request made for the entry and its long URL.
        // Tables: [0] p_Tpk_memberpayment_id_Out_id (0 when the entry is not the link's), [1] plongurl of the entry,
        // [2] Pk_combine_id (the stored request).
        public static DataSet Paymentlin_addupdatepaymentlindetails(cls_Instamojo obj)
        {
            // The request row is copied in, and plongurl updated, only when the entry belongs to
            // link @fk. Otherwise table 0 shows 0 and table 1 is empty. Table 2 takes the highest
            // Pk_combine_id for that pid, or 0 when there is none.
            return GlobalVars.ExecuteDataSet(
                "INSERT INTO tbl_instamojo_memberpayment_request (fk_memberpayment_id, Fk_payment_id, Fk_member_master_profile_id, pid, puser, " +
                "pphone, pemail, pbuyer_name, pamount, ppurpose, pstatus, psend_sms, psend_email, psms_status, pemail_status, pshorturl, " +
                "plongurl, predirect_url, pwebhook, pscheduled_at, pexpires_at, pallow_repeated_payments, pmark_fulfilled, pcreated_at, " +
                "pmodified_at, presource_uri) SELECT pk_memberpayment_id, Fk_payment_id, @profile, @pid, @puser, @pphone, @pemail, @pbuyer_name, " +
                "@pamount, @ppurpose, @pstatus, @psend_sms, @psend_email, @psms_status, @pemail_status, @pshorturl, @plongurl, @predirect_url, " +
                "@pwebhook, @pscheduled_at, @pexpires_at, @pallow_repeated_payments, @pmark_fulfilled, @pcreated_at, @pmodified_at, @presource_uri " +
                "FROM tbl_instamojo_clubuser_memberspayment_master WHERE pk_memberpayment_id = @pk AND Fk_payment_id = @fk;" +
                "UPDATE tbl_instamojo_clubuser_memberspayment_master SET plongurl = @plongurl WHERE pk_memberpayment_id = @pk AND Fk_payment_id = @fk;" +
                "SELECT IFNULL(MAX(pk_memberpayment_id), 0) AS p_Tpk_memberpayment_id_Out_id FROM tbl_instamojo_clubuser_memberspayment_master " +
                "WHERE pk_memberpayment_id = @pk AND Fk_payment_id = @fk;" +
                "SELECT plongurl FROM tbl_instamojo_clubuser_memberspayment_master WHERE pk_memberpayment_id = @pk AND Fk_payment_id = @fk;" +
                "SELECT IFNULL(MAX(Pk_combine_id), 0) AS Pk_combine_id FROM tbl_instamojo_memberpayment_request WHERE fk_memberpayment_id = @pk AND pid = @pid;",
                obj.PaymentRequestParameters(new MySqlParameter("@pk", obj.Tpk_memberpayment_id), new MySqlParameter("@fk", obj.TFk_payment_id),
                    new MySqlParameter("@profile", obj.TFk_member_master_profile_id)));
        }

        // Records what Instamojo returned for an entry's payment request (successfully.aspx).
        // Tables: [0] p_Out_id = the entry, 0 when no request of the entry has that payment_request_id.
        public static DataSet AddUpdateMemberonlineonlineentry_New(int fk_payment_id, int profile_id, int pk_memberpayment_id,
            string payment_id, string payment_status, string payment_request_id)
        {
            // An entry matches only with a stored request whose pid equals payment_request_id, on
            // the same link and profile (guest 0 matches NULL).
            const string match = "FROM tbl_instamojo_clubuser_memberspayment_master e JOIN tbl_instamojo_memberpayment_request r " +
                "ON r.fk_memberpayment_id = e.pk_memberpayment_id AND r.pid = @rid WHERE e.pk_memberpayment_id = @pk AND e.Fk_payment_id = @fk " +
                "AND IFNULL(e.Fk_member_master_profile_id, 0) = @profile";
            // The subquery is wrapped in a derived table because MySQL won't update a table that
            // the WHERE's own subquery reads. The status is stored as given. p_Out_id also checks
            // payment_id, so it is non-zero only once this payment is stored.
            return GlobalVars.ExecuteDataSet(
                "UPDATE tbl_instamojo_clubuser_memberspayment_master SET payment_id = @payment_id, payment_status = @status, " +
                "payment_request_id = @rid, payment_date = NOW() WHERE pk_memberpayment_id IN (SELECT * FROM (SELECT e.pk_memberpayment_id " + match + ") x);" +
                "SELECT IFNULL(MAX(e.pk_memberpayment_id), 0) AS p_Out_id " + match + " AND e.payment_id = @payment_id;",
                new MySqlParameter("@fk", fk_payment_id), new MySqlParameter("@profile", profile_id),
                new MySqlParameter("@pk", pk_memberpayment_id), new MySqlParameter("@payment_id", payment_id),
                new MySqlParameter("@status", payment_status), new MySqlParameter("@rid", payment_request_id));
        }
    }
}
