/*
 * Error page whose home link redirects to one of two dashboards, chosen by the user role held in
 * session.
 */
using System;

namespace TouchBaseWebSite.ErrorPages
{
    public partial class Oops : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }


        protected void lnkHome_Click(object sender, EventArgs e)
        {
            // A missing role becomes an empty string and goes to the group dashboard.
            if (Convert.ToString(Session["UserRole"]) == "SuperAdmin")
            {
                Response.Redirect("~/pages/DashboardSuperAdmin.aspx");
            }
            else
            {
                Response.Redirect("~/pages/GroupListDashboard.aspx");
            }
        }
    }
}
