/*
 * Shows a club's header and its list of links for the group id in the ID query value, loaded once
 * on the first, non-postback request through cls_marketplace.getalllink.
 */
using System;
using System.Data;
using System.Net.Http;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using TouchBase.Library.ValvaVio_BO;
using Newtonsoft.Json;

namespace TouchBaseWebSite
{
    public partial class Marketplace : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // A missing ID converts to 0; non-numeric text throws FormatException.
                Bindlink(Convert.ToInt32(Request.QueryString["ID"]));
            }
        }

        private void Bindlink(int Fk_group_id)
        {
            DataSet ds_getalllink = TouchBase.Library.ValvaVio_BO.cls_marketplace.getalllink(Fk_group_id);
            if (ds_getalllink.Tables[0].Rows.Count > 0)
            {
                // Club name, district and logo come from the first row only, while the repeater
                // below lists every row.
                if (!string.IsNullOrWhiteSpace(ds_getalllink.Tables[0].Rows[0]["club_image"].ToString()))
                {
                    img_logo.ImageUrl = ds_getalllink.Tables[0].Rows[0]["club_image"].ToString();
                }
                else
                {
                    img_logo.Visible = false;
                }
                lbl_clubname.Text = ds_getalllink.Tables[0].Rows[0]["ClubName"].ToString();
                lbl_districtnumber.Text = ds_getalllink.Tables[0].Rows[0]["DistrictNumber"].ToString();
                rpter_purpose.DataSource = ds_getalllink.Tables[0];
                rpter_purpose.DataBind();
            }
            else
            {
                // Binding a null source renders the repeater with no items.
                rpter_purpose.DataSource = null;
                rpter_purpose.DataBind();
            }
        }
    }
}
