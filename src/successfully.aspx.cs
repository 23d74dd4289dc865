/*
 * Shows a success or failure block after a payment redirect. On first load it requires six
 * query-string keys, each with a non-blank value, plus a true IsPaymentCredited check on
 * payment_id and payment_request_id. It then records the payment through
 * cls_marketplace.AddUpdateMemberonlineonlineentry_New and reads p_Out_id from the first returned
 * row. Only a p_Out_id above 0 shows div_Done; every other path shows div_Not_Done.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using TouchBase.Library;
using TouchBase.Library.ValvaVio_BO;

namespace TouchBaseWebSite
{
    public partial class successfully : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // Checks that the keys exist before checking their values, so a missing key and a
                // blank value both fall to the failure view.
                if(Request.QueryString.AllKeys.Contains("fk_payment_id") &&
                    Request.QueryString.AllKeys.Contains("profile_id")&& 
                    Request.QueryString.AllKeys.Contains("pk_memberpayment_id") &&
                    Request.QueryString.AllKeys.Contains("payment_id")&& 
                    Request.QueryString.AllKeys.Contains("payment_status")&&
                    Request.QueryString.AllKeys.Contains("payment_request_id"))
                {
                    // && short-circuits, so IsPaymentCredited is called only when all six values
                    // are non-blank.
                    if(!string.IsNullOrWhiteSpace(Request.QueryString["fk_payment_id"])&&
                         !string.IsNullOrWhiteSpace(Request.QueryString["profile_id"])&&
                         !string.IsNullOrWhiteSpace(Request.QueryString["pk_memberpayment_id"])&&
                         !string.IsNullOrWhiteSpace(Request.QueryString["payment_id"])&&
                         !string.IsNullOrWhiteSpace(Request.QueryString["payment_status"])&& !string.IsNullOrWhiteSpace(Request.QueryString["payment_request_id"]) &&
                         cls_Instamojo.IsPaymentCredited(Request.QueryString["payment_id"], Request.QueryString["payment_request_id"])
						)
                    {
                        // Convert.ToInt32 throws on a non-numeric id such as profile_id=abc, and
                        // nothing here catches it.
                        DataSet dt = cls_marketplace.AddUpdateMemberonlineonlineentry_New(Convert.ToInt32(Request.QueryString["fk_payment_id"]),
                            Convert.ToInt32(Request.QueryString["profile_id"]),
                            Convert.ToInt32(Request.QueryString["pk_memberpayment_id"]),
                            Request.QueryString["payment_id"], Request.QueryString["payment_status"]
                            , Request.QueryString["payment_request_id"]
                            );

                        // An empty first table is treated as a failed entry.
                        if (dt.Tables[0].Rows.Count > 0)
                        {
                            if (Convert.ToInt32(dt.Tables[0].Rows[0]["p_Out_id"]) > 0)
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
    }
}
