/*
 * Reads and writes the dues side of payments: the member list and details used to pick a fee, the
 * storing of an Instamojo payment request against that fee, and the recording of a district dues
 * payment. Every call is one SQL batch through GlobalVars.ExecuteDataSet. The writes check inside
 * the WHERE that fee, member, dues and fee type belong together, then report the outcome in a
 * following SELECT, so a mismatch yields an empty table or 0 rather than an error.
 */
using System;
using System.Data;
using MySql.Data.MySqlClient;
using TouchBase.Library.Utilities;

namespace TouchBase.Library.ValvaVio_BO
{
    // Membership dues (MembershipDuesPay.aspx) and district dues (DistrictDuesThankyou.aspx). Tables: db/schema.sql.
    public partial class cls_marketplace
    {
        // Tables: [0] members of the dues (pk_member_master_profile_id, member_name), [1] the dues (Title, description,
        // purposeeventimage, Background_image; one row), [2] countries (country_master_id, country_master_name).
        public static DataSet GetMembershipDuesMemberlistAndDetails(int pk_Membershipdues_id)
        {
            // The join to tbl_membershipdues lists members only while the dues row exists. The
            // profile id is exposed as pk_member_master_profile_id, which is the value
            // getMembershipduesMemberDetails takes as its first argument. Country names read as
            // 'country_name (country_code)'.
            return GlobalVars.ExecuteDataSet(
                "SELECT m.fk_member_master_profile_id AS pk_member_master_profile_id, m.member_name FROM tbl_membershipdues_member m " +
                "JOIN tbl_membershipdues d ON d.pk_membershipdues_id = m.fk_membershipdues_id " +
                "WHERE m.fk_membershipdues_id = @dues_id ORDER BY m.member_name;" +
                "SELECT pk_membershipdues_id, Title, description, purposeeventimage, Background_image FROM tbl_membershipdues WHERE pk_membershipdues_id = @dues_id;" +
                "SELECT pk_country_id AS country_master_id, CONCAT(country_name, ' (', country_code, ')') AS country_master_name FROM tbl_country ORDER BY pk_country_id;",
                new MySqlParameter("@dues_id", pk_Membershipdues_id));
        }

        // Tables: [0] the member (member_name, country_master_id, member_mobile, member_emailid, MobileNumberwithCountryCode),
        // [1] the member's unpaid fees (Pk_membership_member_fees_id, fk_membership_member_id, Feestypeflag, feestype, feesamount, Purpose).
        public static DataSet getMembershipduesMemberDetails(int Fk_member_master_profile_id, int fk_membershipdues_id)
        {
            // The LEFT JOIN keeps a member whose country has no row, and null mobile or email
            // values become ''. The code prefix is added only when there is a mobile; with a
            // mobile but no matching country, CONCAT meets a NULL code and gives NULL. Table 1 is
            // empty once all the member's fees are paid.
            return GlobalVars.ExecuteDataSet(
                "SELECT m.pk_membership_member_id, m.member_name, m.fk_country_id AS country_master_id, IFNULL(m.member_mobile, '') AS member_mobile, " +
                "IFNULL(m.member_emailid, '') AS member_emailid, IF(IFNULL(m.member_mobile, '') = '', '', CONCAT(c.country_code, m.member_mobile)) AS MobileNumberwithCountryCode " +
                "FROM tbl_membershipdues_member m LEFT JOIN tbl_country c ON c.pk_country_id = m.fk_country_id " +
                "WHERE m.fk_member_master_profile_id = @profile_id AND m.fk_membershipdues_id = @dues_id;" +
                "SELECT f.Pk_membership_member_fees_id, f.fk_membership_member_id, f.Feestypeflag, f.feestype, f.feesamount, f.Purpose " +
                "FROM tbl_membership_member_fees f JOIN tbl_membershipdues_member m ON m.pk_membership_member_id = f.fk_membership_member_id " +
                "WHERE m.fk_member_master_profile_id = @profile_id AND m.fk_membershipdues_id = @dues_id AND f.Is_paid = 0 ORDER BY f.Pk_membership_member_fees_id;",
                new MySqlParameter("@profile_id", Fk_member_master_profile_id),
                new MySqlParameter("@dues_id", fk_membershipdues_id));
        }

        // Stores the Instamojo payment request made for a member's fee. Table [0]: Pk_membership_member_fees_id, plongurl
        // (no row when the fee is not this member's fee of these dues).
        public static DataSet Update_MembershipDues_PaymentDetails(cls_Instamojo obj)
        {
            // INSERT ... SELECT writes a row only when the fee belongs to this member of these
            // dues with this fee type, and it takes the stored ids from the joined rows. Each
            // matching call adds another row. ROW_COUNT() > 0 keeps the second SELECT empty when
            // the insert matched nothing, rather than returning whatever LAST_INSERT_ID() holds.
            return GlobalVars.ExecuteDataSet(
                "INSERT INTO tbl_membership_member_fees_paymentrequest (fk_membership_member_fees_id, fk_membershipdues_id, fk_member_master_profile_id, Feestypeflag, " +
                "pid, puser, pphone, pemail, pbuyer_name, pamount, ppurpose, pstatus, psend_sms, psend_email, psms_status, pemail_status, pshorturl, plongurl, " +
                "predirect_url, pwebhook, pscheduled_at, pexpires_at, pallow_repeated_payments, pmark_fulfilled, pcreated_at, pmodified_at, presource_uri) " +
                "SELECT f.Pk_membership_member_fees_id, m.fk_membershipdues_id, m.fk_member_master_profile_id, f.Feestypeflag, " +
                "@pid, @puser, @pphone, @pemail, @pbuyer_name, @pamount, @ppurpose, @pstatus, @psend_sms, @psend_email, @psms_status, @pemail_status, @pshorturl, @plongurl, " +
                "@predirect_url, @pwebhook, @pscheduled_at, @pexpires_at, @pallow_repeated_payments, @pmark_fulfilled, @pcreated_at, @pmodified_at, @presource_uri " +
                "FROM tbl_membership_member_fees f JOIN tbl_membershipdues_member m ON m.pk_membership_member_id = f.fk_membership_member_id " +
                "WHERE f.Pk_membership_member_fees_id = @fees_id AND f.Feestypeflag = @feestypeflag AND m.fk_membershipdues_id = @dues_id AND m.fk_member_master_profile_id = @profile_id;" +
                "SELECT fk_membership_member_fees_id AS Pk_membership_member_fees_id, plongurl FROM tbl_membership_member_fees_paymentrequest " +
                "WHERE pk_paymentrequest_id = LAST_INSERT_ID() AND ROW_COUNT() > 0;",
                obj.PaymentRequestParameters(new MySqlParameter("@fees_id", obj.Pk_membership_member_fees_id),
                    new MySqlParameter("@feestypeflag", obj.Feestypeflag),
                    new MySqlParameter("@dues_id", obj.Fk_membershipdues_id),
                    new MySqlParameter("@profile_id", obj.TFk_member_master_profile_id)));
        }

        // Records the gateway's answer for a club member's district dues fee. Table [0]: p_Out_id = the fee's id when
        // the fee of that member, dues and fee type is now paid by this payment, else 0.
        public static DataSet UpdateDistrictduespaidflag(int fk_District_Dues_id, int Pk_DistrictDues_club_member_fees_id, int fk_DistrictDues_Club_member_id, int Feestype, string payment_id, string payment_status, string id)
        {
            // Is_paid and paid_on follow the status: 'Credit' marks the fee paid now, and any
            // other status records the payment with Is_paid 0 and paid_on NULL. The update reaches
            // only an unpaid fee or one already paid by the same payment_id, so a fee paid by
            // another payment is left alone. Example: unpaid fee 7 with 'Credit' and payment A
            // returns 7, and the same call again returns 7; a later call for fee 7 with payment B
            // changes nothing and returns 0. The id argument is stored as payment_request_id.
            return GlobalVars.ExecuteDataSet(
                "UPDATE tbl_districtdues_club_member_fees f JOIN tbl_districtdues_club_member m ON m.pk_DistrictDues_Club_member_id = f.fk_DistrictDues_Club_member_id " +
                "SET f.payment_id = @payment_id, f.payment_status = @payment_status, f.payment_request_id = @request_id, f.Is_paid = IF(@payment_status = 'Credit', 1, 0), " +
                "f.paid_on = IF(@payment_status = 'Credit', NOW(), NULL) " +
                "WHERE f.Pk_DistrictDues_club_member_fees_id = @fees_id AND f.fk_DistrictDues_Club_member_id = @member_id AND m.fk_District_Dues_id = @dues_id " +
                "AND f.Feestypeflag = @feestype AND (f.Is_paid = 0 OR f.payment_id = @payment_id);" +
                "SELECT IFNULL((SELECT f.Pk_DistrictDues_club_member_fees_id FROM tbl_districtdues_club_member_fees f " +
                "JOIN tbl_districtdues_club_member m ON m.pk_DistrictDues_Club_member_id = f.fk_DistrictDues_Club_member_id " +
                "WHERE f.Pk_DistrictDues_club_member_fees_id = @fees_id AND f.fk_DistrictDues_Club_member_id = @member_id AND m.fk_District_Dues_id = @dues_id " +
                "AND f.Feestypeflag = @feestype AND f.Is_paid = 1 AND f.payment_id = @payment_id), 0) AS p_Out_id;",
                new MySqlParameter("@dues_id", fk_District_Dues_id),
                new MySqlParameter("@fees_id", Pk_DistrictDues_club_member_fees_id),
                new MySqlParameter("@member_id", fk_DistrictDues_Club_member_id),
                new MySqlParameter("@feestype", Feestype),
                new MySqlParameter("@payment_id", payment_id),
                new MySqlParameter("@payment_status", payment_status),
                new MySqlParameter("@request_id", id));
        }
    }
}
