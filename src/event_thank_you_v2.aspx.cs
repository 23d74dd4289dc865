/*
 * Confirms a membership dues payment when the visitor comes back from the payment gateway. It
 * fetches the order named by the order_id query value through the Cashfree SDK and, when the order
 * is PAID, records the payment against fk_memberpayment_id. It shows div_Done only when that
 * update returns a positive id and shows div_Not_Done in every other handled case. Only a first,
 * non-postback request that carries query values does any of this.
 */
using System;
using System.Configuration;
using System.Data;
using System.Text.Json;
using cashfree_pg.Apis;
using cashfree_pg.Client;
using cashfree_pg.Model;
using Newtonsoft.Json;
using TouchBase.Library.Cashfree_BO;

namespace TouchBaseWebSite
{
    public partial class event_thank_you_v2 : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // With no query values neither div's visibility changes, so the markup defaults
                // apply.
                if (Request.QueryString.HasKeys())
                {
                    //API Credential
                    Cashfree.XClientId = ConfigurationManager.AppSettings["cashfree_x_client_id"].ToString();
                    // The credentials and environment are static settings on the Cashfree class,
                    // so they take effect for the instance created below.
                    Cashfree.XClientSecret = ConfigurationManager.AppSettings["cashfree_x_client_secret"].ToString();
                    // Any value other than exactly "SANDBOX" selects production, including
                    // "sandbox" in lower case.
                    if (ConfigurationManager.AppSettings["cashfree_XEnvironment"].ToString() == "SANDBOX")
                    {
                        Cashfree.XEnvironment = Cashfree.SANDBOX;
                    }
                    else
                    {
                        Cashfree.XEnvironment = Cashfree.PRODUCTION;
                    }
                    var cashfree = new Cashfree();
                    string xApiVersion = ConfigurationManager.AppSettings["cashfree_x_api_version"].ToString();
                    try
                    {
                        // A missing order_id passes null to the fetch; API failures surface as
                        // ApiException and are caught below.
                        var result = cashfree.PGFetchOrder(
                            xApiVersion,
                            Request.QueryString["order_id"]
                        );
                        // Compares the status name as text, so only an HTTP 200 (OK) reply counts
                        // as success.
                        if (result.StatusCode.ToString() == "OK")
                        {
                            // Round-trips the SDK's order object through JSON (System.Text.Json
                            // out, Newtonsoft in) to map it onto cls_payment.Root by property
                            // name.
                            string order_json = System.Text.Json.JsonSerializer.Serialize(result.Content);
                            TouchBase.Library.Cashfree_BO.cls_payment.Root Main_obj = JsonConvert.DeserializeObject<TouchBase.Library.Cashfree_BO.cls_payment.Root>(order_json);
                            if (Main_obj != null)
                            {
                                // Only the exact status "PAID" records the payment; any other
                                // status shows the not-done panel.
                                if (Main_obj.order_status == "PAID")
                                {
                                    // Convert.ToInt32 turns a missing fk_memberpayment_id into 0
                                    // and throws FormatException on non-numeric text, which the
                                    // ApiException handler does not catch.
                                    DataSet ds_update_membership_member_fees_payment = TouchBase.Library.Cashfree_BO.cls_event_v2.UpdateMembershipduespaidflag(Convert.ToInt32(Request.QueryString["fk_memberpayment_id"]), Main_obj.cf_order_id, Main_obj.order_status, Main_obj.order_id);
                                    if (ds_update_membership_member_fees_payment.Tables[0].Rows.Count > 0)
                                    {
                                        // A positive p_Out_id from the update is the success
                                        // signal.
                                        if (Convert.ToInt32(ds_update_membership_member_fees_payment.Tables[0].Rows[0]["p_Out_id"]) > 0)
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
                                    //Found Payment
                                }
                                else
                                {
                                    div_Done.Visible = false;
                                    div_Not_Done.Visible = true;
                                    //No Payment found.
                                }
                            }
                            else
                            {
                                div_Done.Visible = false;
                                div_Not_Done.Visible = true;
                                //No Payment found.
                            }
                        }
                        else
                        {
                            div_Done.Visible = false;
                            div_Not_Done.Visible = true;
                            //Error
                        }
                    }
                    catch (ApiException)
                    {
                        // Only ApiException is handled here; other exceptions propagate out of
                        // Page_Load.
                        div_Done.Visible = false;
                        div_Not_Done.Visible = true;
                    }
                }
            }
        }
    }
}
