namespace TouchBaseWebSite
{
    public partial class Marketplace
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.ScriptManager sc_manager1;

        protected global::System.Web.UI.UpdateProgress UpdateProgress4;

        protected global::System.Web.UI.UpdatePanel UpdateGroup;

        protected global::System.Web.UI.WebControls.Image img_logo;

        protected global::System.Web.UI.WebControls.Label lbl_clubname;

        protected global::System.Web.UI.WebControls.Label lbl_districtnumber;

        protected global::System.Web.UI.WebControls.Repeater rpter_purpose;
    }
}
