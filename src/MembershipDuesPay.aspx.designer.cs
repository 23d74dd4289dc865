namespace TouchBaseWebSite
{
    public partial class MembershipDuesPay
    {
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl body_imagebackground;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.UpdateProgress updProgress;

        protected global::System.Web.UI.UpdatePanel UpdatePanel1;

        protected global::System.Web.UI.WebControls.Panel pnl_event;

        protected global::System.Web.UI.WebControls.Button btn_back;

        protected global::System.Web.UI.WebControls.Image img_photo;

        protected global::System.Web.UI.WebControls.Label lbl_title;

        protected global::System.Web.UI.WebControls.Label lbl_description;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div_member;

        protected global::System.Web.UI.WebControls.DropDownList ddl_memberlist;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator8;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div_personalDetails;

        protected global::System.Web.UI.WebControls.TextBox txt_name;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator12;

        protected global::System.Web.UI.WebControls.DropDownList ddl_personalcountrycode;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator13;

        protected global::System.Web.UI.WebControls.TextBox txt_Mobilenumber;

        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator2;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator16;

        protected global::System.Web.UI.WebControls.TextBox txt_EmailID;

        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator1;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator17;

        protected global::System.Web.UI.WebControls.RadioButtonList rdo_feestype;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;

        protected global::System.Web.UI.WebControls.Button btn_pay;

        protected global::System.Web.UI.WebControls.Panel pnl_nodata;
    }
}
