namespace TouchBaseWebSite.ErrorPages
{
    public partial class Oops
    {
        protected global::System.Web.UI.WebControls.LinkButton lnkHome;
    }
}
