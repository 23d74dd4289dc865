using System;
using System.Data;
using MySql.Data.MySqlClient;
using TouchBase.Library.Utilities;

namespace TouchBase.Library.Cashfree_BO
{
    public class cls_payment
    {
        public class Root
        {
            public string order_status { get; set; }
            public string cf_order_id { get; set; }
            public string order_id { get; set; }
        }

        // Payment.aspx master data, four tables in this order: payment options, UPI apps, UPI tags, banks.
        // Type and SessionID are what the page passes; the code shows nothing that they select, so they are only carried.
        public static DataSet GetMaster_Data(int Type, string SessionID)
        {
            return GlobalVars.ExecuteDataSet(
                "SELECT pk_payment_option_id, payment_option_name FROM tbl_payment_option ORDER BY pk_payment_option_id;" +
                "SELECT pk_upi_id, upi_name, upi_image FROM tbl_upi ORDER BY pk_upi_id;" +
                "SELECT pk_tag_id, fk_upi_id, upi_tag_name FROM tbl_upi_tag ORDER BY pk_tag_id;" +
                "SELECT pk_bank_id, Bank_Name FROM tbl_bank ORDER BY Bank_Name;");
        }
    }
}
