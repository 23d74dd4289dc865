namespace TouchBaseWebSite
{
    public partial class Pay
    {
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl body_imagebackground;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.Panel pnl_event;

        protected global::System.Web.UI.WebControls.Button btn_back;

        protected global::System.Web.UI.WebControls.Image img_photo;

        protected global::System.Web.UI.WebControls.Label lbl_title;

        protected global::System.Web.UI.WebControls.Label lbl_description;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div_AllDistrict;

        protected global::System.Web.UI.WebControls.DropDownList ddl_district_list;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator11;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div_club;

        protected global::System.Web.UI.WebControls.DropDownList ddl_clublist;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator9;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div_member;

        protected global::System.Web.UI.WebControls.DropDownList ddl_memberlist;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator8;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div_personalDetails;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div_distnumber;

        protected global::System.Web.UI.WebControls.TextBox txt_DistrictNumber;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator15;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div_clubname;

        protected global::System.Web.UI.WebControls.TextBox txt_ClubName;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator14;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div_membername;

        protected global::System.Web.UI.WebControls.TextBox txt_name;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator12;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div_countrycode;

        protected global::System.Web.UI.WebControls.DropDownList ddl_personalcountrycode;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator13;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div_mobile;

        protected global::System.Web.UI.WebControls.TextBox txt_Mobilenumber;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator16;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div_Emailid;

        protected global::System.Web.UI.WebControls.TextBox txt_EmailID;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator17;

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

        protected global::System.Web.UI.WebControls.Label lbl_cost;

        protected global::System.Web.UI.WebControls.Button btn_pay;

        protected global::System.Web.UI.WebControls.Panel pnl_nodata;
    }
}
