namespace TouchBaseWebSite
{
    public partial class weblinkchild
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.ScriptManager ScriptManager1;
        protected global::System.Web.UI.UpdateProgress UpdateProgress1;
        protected global::System.Web.UI.UpdatePanel upd1;
        protected global::System.Web.UI.WebControls.Label lbl_mainheading;
        protected global::System.Web.UI.WebControls.Literal ltrl_categorydescrition;
        protected global::System.Web.UI.WebControls.Repeater rptr_child1;
        protected global::System.Web.UI.WebControls.Label lbl_aboutheading;
        protected global::System.Web.UI.WebControls.Panel pnl_htmlcode;
        protected global::System.Web.UI.WebControls.Literal ltrl_htmlcode;
        protected global::System.Web.UI.WebControls.Panel pnl_pdf;
        protected global::System.Web.UI.WebControls.Literal ltEmbed;
    }
}
