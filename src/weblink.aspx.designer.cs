namespace TouchBaseWebSite
{
    public partial class weblink
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.ScriptManager ScriptManager1;

        protected global::System.Web.UI.UpdateProgress UpdateProgress1;

        protected global::System.Web.UI.UpdatePanel upd1;

        protected global::System.Web.UI.WebControls.Panel pnl_event;

        protected global::System.Web.UI.WebControls.Label lbl_mainheading;

        protected global::System.Web.UI.WebControls.Image img_weblinkbaners;

        protected global::System.Web.UI.WebControls.Literal ltrl_categorydescrition;

        protected global::System.Web.UI.HtmlControls.HtmlAnchor href_mainbtntext;

        protected global::System.Web.UI.WebControls.Label lbl_mainbtntext;

        protected global::System.Web.UI.WebControls.Label lbl_aboutheading;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div_sublinks;

        protected global::System.Web.UI.WebControls.Repeater rptr_child1;

        protected global::System.Web.UI.WebControls.Panel pnl_youtube;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl youtube_viewer;

        protected global::System.Web.UI.WebControls.Panel pnl_htmlcode;

        protected global::System.Web.UI.WebControls.Literal ltrl_htmlcode;

        protected global::System.Web.UI.WebControls.Panel pnl_nodata;
    }
}
