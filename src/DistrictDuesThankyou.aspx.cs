/*
 * Confirms a district-dues payment when the gateway redirects back with query-string values, then
 * shows a success or failure panel. On the first request, Page_Load needs seven keys present and
 * non-blank and cls_Instamojo.IsPaymentCredited to pass before it calls
 * cls_marketplace.UpdateDistrictduespaidflag. A positive p_Out_id in the first row of the first
 * table counts as success, and every other path shows div_Not_Done. The remaining methods are CBC
 * cipher helpers that derive a key with PBKDF2 and move cipher bytes to and from hex.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Security.Cryptography;
using TouchBase.Library.ValvaVio_BO;

namespace TouchBaseWebSite
{
    public partial class DistrictDuesThankyou : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Postbacks skip both the payment check and the update.
            if (!IsPostBack)
            {
                // Presence and content are checked separately: AllKeys.Contains rejects a missing
                // key, and the next check rejects a key sent with a blank value such as "id=".
                if (Request.QueryString.AllKeys.Contains("fk_District_Dues_id") && Request.QueryString.AllKeys.Contains("Pk_DistrictDues_club_member_fees_id") && Request.QueryString.AllKeys.Contains("fk_DistrictDues_Club_member_id") && Request.QueryString.AllKeys.Contains("Feestype") && Request.QueryString.AllKeys.Contains("payment_id") && Request.QueryString.AllKeys.Contains("payment_status") && Request.QueryString.AllKeys.Contains("id"))
                {
                    // The credited check comes last, so short-circuiting reaches it only after all
                    // seven values are non-blank.
                    if (!string.IsNullOrWhiteSpace(Request.QueryString["fk_District_Dues_id"]) && !string.IsNullOrWhiteSpace(Request.QueryString["Pk_DistrictDues_club_member_fees_id"]) && !string.IsNullOrWhiteSpace(Request.QueryString["fk_DistrictDues_Club_member_id"]) && !string.IsNullOrWhiteSpace(Request.QueryString["Feestype"]) && !string.IsNullOrWhiteSpace(Request.QueryString["payment_id"]) && !string.IsNullOrWhiteSpace(Request.QueryString["payment_status"]) && !string.IsNullOrWhiteSpace(Request.QueryString["id"]) && cls_Instamojo.IsPaymentCredited(Request.QueryString["payment_id"], Request.QueryString["id"])) {

                        // Convert.ToInt32 throws FormatException on a non-numeric id or fee type,
                        // and nothing here catches it, so that request ends in an error rather
                        // than div_Not_Done.
                        DataSet ds = cls_marketplace.UpdateDistrictduespaidflag(
                                    Convert.ToInt32(Request.QueryString["fk_District_Dues_id"]),
                                    Convert.ToInt32(Request.QueryString["Pk_DistrictDues_club_member_fees_id"]),
                                    Convert.ToInt32(Request.QueryString["fk_DistrictDues_Club_member_id"]),
                                    Convert.ToInt32(Request.QueryString["Feestype"]),
                                    Request.QueryString["payment_id"],
                                    Request.QueryString["payment_status"],
                                    Request.QueryString["id"]
                                );

                        if (ds.Tables[0].Rows.Count > 0)
                        {
                            // Zero or a negative p_Out_id from the update counts as failure.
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

        public string Encrypt(string plainText, string passphrase, string salt, byte[] iv, int iterations)
        {
            byte[] plainBytes = Encoding.UTF8.GetBytes(plainText);
            // ByteArrayToHexString emits lowercase, so ToUpper turns bytes 0x0A,0xFF into "0AFF".
            return ByteArrayToHexString(Encrypt(plainBytes, GetSymmetricAlgorithm(passphrase, salt, iv, iterations))).ToUpper();
        }

        public string decrypt(string plainText, string passphrase, string salt, byte[] iv, int iterations)
        {
            // HexStringToByte accepts either case, so Encrypt output round-trips when passphrase,
            // salt, iv and iterations match.
            byte[] plainBytes = HexStringToByte(plainText);
            return Encoding.UTF8.GetString(decrypt(plainBytes, GetSymmetricAlgorithm(passphrase, salt, iv, iterations)));
        }

        public byte[] Encrypt(byte[] plainBytes, SymmetricAlgorithm sa)
        {
            return sa.CreateEncryptor().TransformFinalBlock(plainBytes, 0, plainBytes.Length);
        }

        public byte[] decrypt(byte[] plainBytes, SymmetricAlgorithm sa)
        {
            return sa.CreateDecryptor().TransformFinalBlock(plainBytes, 0, plainBytes.Length);
        }

        public SymmetricAlgorithm GetSymmetricAlgorithm(String passphrase, String salt, byte[] iv, int iterations)
        {
            byte[] Ive = new byte[16];

            // PBKDF2 with SHA-512 yields 32 bytes, and assigning this key after KeySize = 128
            // makes the effective key size 256 bits.
            byte[] key = new Rfc2898DeriveBytes(passphrase, Encoding.UTF8.GetBytes(salt), iterations, HashAlgorithmName.SHA512).GetBytes(256 / 8);
            // Only the first 16 bytes of iv are used, and a shorter iv leaves the rest zero; a
            // 10-byte iv gets six zero bytes.
            Array.Copy(iv, Ive, Math.Min(Ive.Length, iv.Length));

            return new RijndaelManaged
            {
                Mode = CipherMode.CBC,
                Padding = PaddingMode.PKCS7,
                FeedbackSize = 128,
                KeySize = 128,
                BlockSize = 128,
                Key = key,
                IV = Ive
            };
        }

        protected static byte[] HexStringToByte(string hexString)
        {
            try
            {
                // An odd-length string drops its last character, so "ABC" gives the single byte
                // 0xAB.
                int NumberChars = hexString.Length / 2;
                byte[] bytes = new byte[NumberChars];
                for (int i = 0; i < NumberChars; ++i)
                {
                    // A non-hex pair makes Convert.ToByte throw FormatException, which the catch
                    // rethrows unchanged.
                    bytes[i] = Convert.ToByte(hexString.Substring(i * 2, 2), 16);
                }
                return bytes;
            }

            catch
            {
                throw;
            }
        }

        public static string ByteArrayToHexString(byte[] ba)
        {
            // Each byte becomes exactly two characters, so capacity is preset to twice the array
            // length.
            StringBuilder hex = new StringBuilder(ba.Length * 2);
            foreach (byte b in ba)
                hex.AppendFormat("{0:x2}", b);
            return hex.ToString();
        }
    }
}
