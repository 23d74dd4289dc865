namespace TouchBaseWebSite
{
    public partial class Thankyou
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div_Done;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div_Not_Done;

        protected global::System.Web.UI.HtmlControls.HtmlAnchor a_back;
    }
}
