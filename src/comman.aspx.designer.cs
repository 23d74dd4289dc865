namespace TouchBaseWebSite
{
    public partial class comman
    {
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl body_imagebackground;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.UpdateProgress updProgress;
        protected global::System.Web.UI.UpdatePanel UpdatePanel1;
        protected global::System.Web.UI.WebControls.Image img_clublogo;
        protected global::System.Web.UI.WebControls.Label lbl_clubname;
        protected global::System.Web.UI.WebControls.Label lbl_districtnumber;
        protected global::System.Web.UI.WebControls.Button btn_back;
        protected global::System.Web.UI.WebControls.Image img_photo;
        protected global::System.Web.UI.WebControls.Label lbl_title;
        protected global::System.Web.UI.WebControls.Label lbl_description;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div_clublist;
        protected global::System.Web.UI.WebControls.DropDownList ddl_clublist;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator9;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div_memberlist;
        protected global::System.Web.UI.WebControls.DropDownList ddl_memberlist;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator8;
        protected global::System.Web.UI.WebControls.Label lbl_cost;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div_memberdet;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div_name;
        protected global::System.Web.UI.WebControls.TextBox txt_name;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div_mobilenumber;
        protected global::System.Web.UI.WebControls.TextBox txt_Mobilenumber;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div_Emailid;
        protected global::System.Web.UI.WebControls.TextBox txt_EmailID;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div_form;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div_tshirt;
        protected global::System.Web.UI.WebControls.DropDownList ddl_tshirtsize;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div_food;
        protected global::System.Web.UI.WebControls.DropDownList ddl_foodpreference;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div_partnerdet;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div_partnername;
        protected global::System.Web.UI.WebControls.TextBox txt_PartnerName;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator3;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div_partnercontrycode;
        protected global::System.Web.UI.WebControls.DropDownList ddl_countrycode;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator7;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div_partnermobile;
        protected global::System.Web.UI.WebControls.TextBox txt_partnermobilenumber;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator4;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div_partneremail;
        protected global::System.Web.UI.WebControls.TextBox txt_partneremailid;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator5;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator3;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div_partnergender;
        protected global::System.Web.UI.WebControls.DropDownList ddl_partnergender;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator6;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div_remark;
        protected global::System.Web.UI.WebControls.Label lbl_remartitle;
        protected global::System.Web.UI.WebControls.TextBox txt_remark;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator10;
        protected global::System.Web.UI.WebControls.Button btn_pay;
    }
}
