/*
 * Drives a sign-up page for a paid link, with the link's payment id and group id read from the PID
 * and ID query values. On first load the club rows are read: several clubs show a club picker, and
 * one club loads its members at once. Choosing a member fills the form from GetlinkDetails. The
 * pay button saves the form and redirects to that member's link. Formflag and linkurl live in
 * ViewState, so a member can be chosen only after Bindmemberlistagainstlink has set Formflag, and
 * paying needs GetlinkDetails to have stored linkurl on an earlier postback.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace TouchBaseWebSite
{
    public partial class comman : System.Web.UI.Page
    {
        /// <summary>
        /// Holds the member's link across postbacks, because it is found when a member is chosen
        /// but used on the later pay click. It is empty until GetlinkDetails sets it.
        /// </summary>
        public string linkurl
        {
            get { if (this.ViewState["linkurl"] != null) { return ((string)this.ViewState["linkurl"]); } else { return (string.Empty); } }
            set { this.ViewState["linkurl"] = value; }
        }

        /// <summary>
        /// Comes from the "isform" column of the member rows and defaults to 0 when unset. A value
        /// of 1 makes a member selection reveal div_form.
        /// </summary>
        public int Formflag
        {
            // The int cast holds because the setter is the only writer and always stores an int.
            get { if (this.ViewState["Formflag"] != null) { return ((int)this.ViewState["Formflag"]); } else { return 0; } }
            set { this.ViewState["Formflag"] = value; }
        }

        /// <summary>
        /// Binding only on the first request leaves later postbacks with their ViewState-restored
        /// lists and selections, which a rebind would reset.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {

            if (!IsPostBack)
            {
                // btn_back_Click builds its redirect from WID, so the button is hidden when that
                // key is absent.
                if(!Request.QueryString.AllKeys.Contains("WID"))
                {
                    btn_back.Visible = false;
                }
                // Convert.ToInt32 turns a missing key (null) into 0, but non-numeric text throws a
                // FormatException.
                BindClublist(Convert.ToInt32(Request.QueryString["PID"]), Convert.ToInt32(Request.QueryString["ID"]));
            }
        }

        /// <summary>
        /// Reads three tables: table 0 holds member rows, with the link's header fields repeated
        /// and read from the first row; table 1 holds country codes; table 2 holds t-shirt sizes. A
        /// filter of 0 comes from the single-club path, and otherwise it is the chosen club id.
        /// </summary>
        private void Bindmemberlistagainstlink(int pk_payment_id, int fk_group_id, int Filter_Fk_club_id)
        {
            DataSet ds = TouchBase.Library.ValvaVio_BO.cls_marketplace.getallmembersagainstlink(pk_payment_id, fk_group_id, Filter_Fk_club_id);

            if (ds.Tables[0].Rows.Count > 0)
            {
                // A blank image path hides the control instead of rendering an empty image.
                if (!string.IsNullOrWhiteSpace(ds.Tables[0].Rows[0]["club_image"].ToString()))
                {
                    img_clublogo.ImageUrl = ds.Tables[0].Rows[0]["club_image"].ToString();
                }
                else
                {
                    img_clublogo.Visible = false;
                }

                if (!string.IsNullOrWhiteSpace(ds.Tables[0].Rows[0]["Background_image"].ToString()))
                {
                    // The column text goes unchanged into the CSS background-image property, so it
                    // only takes effect if it is a complete CSS value such as url(...).
                    body_imagebackground.Style["background-image"] = ds.Tables[0].Rows[0]["Background_image"].ToString();
                }

                lbl_districtnumber.Text = ds.Tables[0].Rows[0]["DistrictNumber"].ToString();
                lbl_clubname.Text = ds.Tables[0].Rows[0]["ClubName"].ToString();
                lbl_title.Text = ds.Tables[0].Rows[0]["Title"].ToString();
                lbl_description.Text = ds.Tables[0].Rows[0]["description"].ToString();
                lbl_cost.Text = ds.Tables[0].Rows[0]["pamount"].ToString();

                if (!string.IsNullOrWhiteSpace(ds.Tables[0].Rows[0]["purposeeventimage"].ToString()))
                {
                    img_photo.ImageUrl = ds.Tables[0].Rows[0]["purposeeventimage"].ToString();
                }
                else
                {
                    img_photo.Visible = false;
                }
                ddl_memberlist.DataSource = ds.Tables[0];
                ddl_memberlist.DataTextField = "member_name";
                ddl_memberlist.DataValueField = "pk_memberpayment_id";
                ddl_memberlist.DataBind();
                // The placeholder is inserted after DataBind so it sits first, and its value "0"
                // is what both selection handlers read as "nothing chosen".
                ddl_memberlist.Items.Insert(0, new ListItem("-Select-", "0"));

                // Empty or non-numeric text in "isform" makes Convert.ToInt32 throw.
                Formflag = Convert.ToInt32(ds.Tables[0].Rows[0]["isform"].ToString());
                // Each section flag counts only when its text equals exactly "1". A validator is
                // switched on only together with the section it checks, so Page.IsValid never
                // tests a field the user cannot see.
                if (ds.Tables[0].Rows[0]["istshirtsize"].ToString() == "1")
                {
                    div_tshirt.Visible = true;
                    RequiredFieldValidator1.Enabled = true;
                }
                if (ds.Tables[0].Rows[0]["isfood"].ToString() == "1")
                {
                    div_food.Visible = true;
                    RequiredFieldValidator2.Enabled = true;

                }

                if (ds.Tables[0].Rows[0]["ispartner"].ToString() == "1")
                {
                    div_partnerdet.Visible = true;
                }
                if (ds.Tables[0].Rows[0]["ispartnername"].ToString() == "1")
                {
                    div_partnername.Visible = true;
                    RequiredFieldValidator3.Enabled = true;
                }
                if (ds.Tables[0].Rows[0]["ispartnermobile"].ToString() == "1")
                {
                    // The partner mobile flag shows both the country code and the number, with a
                    // validator for each.
                    div_partnercontrycode.Visible = true;
                    div_partnermobile.Visible = true;
                    RequiredFieldValidator7.Enabled = true;
                    RequiredFieldValidator4.Enabled = true;
                }
                if (ds.Tables[0].Rows[0]["ispartneremailid"].ToString() == "1")
                {
                    div_partneremail.Visible = true;
                    RequiredFieldValidator5.Enabled = true;
                    RegularExpressionValidator3.Enabled = true;
                }
                if (ds.Tables[0].Rows[0]["ispartnergender"].ToString() == "1")
                {
                    div_partnergender.Visible = true;
                    RequiredFieldValidator6.Enabled = true;
                }
                if (ds.Tables[0].Rows[0]["isremartTitle"].ToString() == "1")
                {
                    div_remark.Visible = true;
                    RequiredFieldValidator10.Enabled = true;
                    // The remark caption comes from the link data and is set only when the remark
                    // section is shown.
                    lbl_remartitle.Text = ds.Tables[0].Rows[0]["remartTitle"].ToString();
                }

            }
            else
            {
                // With no members for this filter, the list is left with only the placeholder, so
                // no member can be chosen.
                ddl_memberlist.Items.Clear();
                ddl_memberlist.Items.Insert(0, new ListItem("-Select-", "0"));
            }

            // The country and t-shirt lists are bound whether or not any members were found.
            if (ds.Tables[1].Rows.Count > 0)
            {
                ddl_countrycode.DataSource = ds.Tables[1];
                ddl_countrycode.DataTextField = "country_code";
                ddl_countrycode.DataValueField = "country_master_id";
                ddl_countrycode.DataBind();
                ddl_countrycode.Items.Insert(0, new ListItem("-Select-", "0"));

                // Country "1" is the default, and the same default is reused on every reset and
                // when a member has countryid 0.
                ddl_countrycode.SelectedValue = "1";
            }


            if (ds.Tables[2].Rows.Count > 0)
            {
                ddl_tshirtsize.DataSource = ds.Tables[2];
                ddl_tshirtsize.DataTextField = "tshirtsize";
                ddl_tshirtsize.DataValueField = "Pk_tshirtsize_id";
                ddl_tshirtsize.DataBind();
                ddl_tshirtsize.Items.Insert(0, new ListItem("-Select-", "0"));

            }

        }

        /// <summary>
        /// Table 0 lists clubs and table 1 gives one row of link header details.
        /// </summary>
        private void BindClublist(int pk_payment_id, int fk_group_id)
        {
            DataSet ds = TouchBase.Library.ValvaVio_BO.cls_marketplace.BindClublist(pk_payment_id, fk_group_id);
            if (ds.Tables[0].Rows.Count > 0)
            {
                // With several clubs the page waits for a club choice. With exactly one, members
                // load at once with filter 0. With zero rows neither happens, and the member list
                // stays unbound.
                if (ds.Tables[0].Rows.Count > 1)
                {
                    ddl_clublist.DataSource = ds.Tables[0];
                    ddl_clublist.DataTextField = "ClubName";
                    ddl_clublist.DataValueField = "pk_group_master_id";
                    ddl_clublist.DataBind();
                    ddl_clublist.Items.Insert(0, new ListItem("-Select-", "0"));
                    div_clublist.Visible = true;
                    div_memberlist.Visible = true;
                    // The member list is not bound yet, so only the placeholder is added, giving
                    // it a selected value of "0".
                    ddl_memberlist.Items.Insert(0, new ListItem("-Select-", "0"));
                }
                else
                {
                    div_clublist.Visible = false;
                    div_memberlist.Visible = true;
                    // Reads PID and ID again from the query string, which gives the same values
                    // Page_Load passed in.
                    Bindmemberlistagainstlink(Convert.ToInt32(Request.QueryString["PID"]), Convert.ToInt32(Request.QueryString["ID"]), 0);
                }
            }

            // Without a header row the method stops here, keeping whatever club and member binding
            // was done above.
            if (ds.Tables[1].Rows.Count == 0)
            {
                return;
            }

            // For a single club these fields were already set by Bindmemberlistagainstlink, and
            // table 1's values now overwrite them.
            if (!string.IsNullOrWhiteSpace(ds.Tables[1].Rows[0]["club_image"].ToString()))
            {
                img_clublogo.ImageUrl = ds.Tables[1].Rows[0]["club_image"].ToString();
            }
            else
            {
                img_clublogo.Visible = false;
            }

            if (!string.IsNullOrWhiteSpace(ds.Tables[1].Rows[0]["Background_image"].ToString()))
            {
                body_imagebackground.Style["background-image"] = ds.Tables[1].Rows[0]["Background_image"].ToString();
            }

            lbl_districtnumber.Text = ds.Tables[1].Rows[0]["DistrictNumber"].ToString();
            lbl_clubname.Text = ds.Tables[1].Rows[0]["ClubName"].ToString();
            lbl_title.Text = ds.Tables[1].Rows[0]["Title"].ToString();
            lbl_description.Text = ds.Tables[1].Rows[0]["description"].ToString();
            lbl_cost.Text = ds.Tables[1].Rows[0]["pamount"].ToString();

            if (!string.IsNullOrWhiteSpace(ds.Tables[1].Rows[0]["purposeeventimage"].ToString()))
            {
                img_photo.ImageUrl = ds.Tables[1].Rows[0]["purposeeventimage"].ToString();
            }
            else
            {
                img_photo.Visible = false;
            }
        }

        /// <summary>
        /// Every field is cleared first, so a member with no link row never shows the previous
        /// member's values.
        /// </summary>
        protected void ddl_memberlist_SelectedIndexChanged(object sender, EventArgs e)
        {
            txt_name.Text = "";
            txt_Mobilenumber.Text = "";
            txt_EmailID.Text = "";
            // Resetting to "0" relies on each list having a "0" item. The t-shirt list gets its
            // placeholder when bound, and the food and gender items come from the page markup.
            ddl_tshirtsize.SelectedValue = "0";
            ddl_foodpreference.SelectedValue = "0";
            txt_PartnerName.Text = "";
            txt_partnermobilenumber.Text = "";
            txt_partneremailid.Text = "";
            ddl_partnergender.SelectedValue = "0";
            ddl_countrycode.SelectedValue = "1";
            // Choosing the placeholder hides paying and both detail areas, then stops.
            if (ddl_memberlist.SelectedValue == "0")
            {
                btn_pay.Visible = false;
                div_form.Visible = false;
                div_memberdet.Visible = false;
                return;
            }
            div_memberdet.Visible = true;
            // Uses the Formflag stored by the last member-list binding.
            if (Formflag == 1)
            {
                div_form.Visible = true;
            }
            else
            {
                div_form.Visible = false;
            }
            GetlinkDetails(Convert.ToInt32(ddl_memberlist.SelectedValue));
        }

        /// <summary>
        /// Rebinds the members for the chosen club, or empties the list for the placeholder, then
        /// clears every field and hides the member details. The pay button and form are hidden only
        /// when the member list ends up on "0".
        /// </summary>
        protected void ddl_clublist_SelectedIndexChanged(object sender, EventArgs e)
        {

            if (ddl_clublist.SelectedValue == "0")
            {
                ddl_memberlist.Items.Clear();
                ddl_memberlist.Items.Insert(0, new ListItem("-Select-", "0"));
            }
            else
            {
                Bindmemberlistagainstlink(Convert.ToInt32(Request.QueryString["PID"]), Convert.ToInt32(Request.QueryString["ID"]), Convert.ToInt32(ddl_clublist.SelectedValue));
            }

            txt_name.Text = "";
            txt_Mobilenumber.Text = "";
            txt_EmailID.Text = "";
            ddl_tshirtsize.SelectedValue = "0";
            ddl_foodpreference.SelectedValue = "0";
            txt_PartnerName.Text = "";
            txt_partnermobilenumber.Text = "";
            txt_partneremailid.Text = "";
            ddl_partnergender.SelectedValue = "0";
            ddl_countrycode.SelectedValue = "1";
            div_memberdet.Visible = false;
            if (ddl_memberlist.SelectedValue == "0")
            {
                btn_pay.Visible = false;
                div_form.Visible = false;
            }
        }

        /// <summary>
        /// Loads one member's saved link details. The pay button appears only when a row comes
        /// back.
        /// </summary>
        private void GetlinkDetails(int pk_memberpayment_id)
        {
            DataSet ds = TouchBase.Library.ValvaVio_BO.cls_marketplace.getlinkDetails(pk_memberpayment_id);
            if (ds.Tables[0].Rows.Count > 0)
            {
                btn_pay.Visible = true;
                // Saved to ViewState because btn_pay_Click runs on a later request.
                linkurl = ds.Tables[0].Rows[0]["plongurl"].ToString();

                txt_name.Text = ds.Tables[0].Rows[0]["member_name"].ToString();
                txt_Mobilenumber.Text = ds.Tables[0].Rows[0]["member_mobile"].ToString();
                txt_EmailID.Text = ds.Tables[0].Rows[0]["member_emailid"].ToString();
                ddl_tshirtsize.SelectedValue = ds.Tables[0].Rows[0]["fk_tshirtsize_id"].ToString();
                ddl_foodpreference.SelectedValue = ds.Tables[0].Rows[0]["foodtype"].ToString();
                txt_PartnerName.Text = ds.Tables[0].Rows[0]["partnername"].ToString();
                // A countryid of "0" means nothing was saved, so the list falls back to the
                // default country "1".
                if (ds.Tables[0].Rows[0]["countryid"].ToString() == "0")
                {
                    ddl_countrycode.SelectedValue = "1";
                }
                else
                {
                    ddl_countrycode.SelectedValue = ds.Tables[0].Rows[0]["countryid"].ToString();
                }
                txt_partnermobilenumber.Text = ds.Tables[0].Rows[0]["partnermobilenumber"].ToString();
                txt_partneremailid.Text = ds.Tables[0].Rows[0]["partneremailid"].ToString();
                ddl_partnergender.SelectedValue = ds.Tables[0].Rows[0]["partnergender"].ToString();

            }
            else
            {
                btn_pay.Visible = false;
            }
        }

        protected void btn_back_Click(object sender, EventArgs e)
        {
            // Passing false as endResponse lets the request finish normally instead of aborting
            // the thread.
            Response.Redirect("weblink.aspx?WID=" + Request.QueryString["WID"], false);
        }

        protected void btn_pay_Click(object sender, EventArgs e)
        {
            // Only the validators switched on while binding take part in this check.
            if (Page.IsValid)
            {
                // Any result above 0 counts as success. Fields in hidden sections are still sent,
                // as their placeholder "0" or as empty text.
                if (TouchBase.Library.ValvaVio_BO.cls_marketplace.UpdatememberDetails(Convert.ToInt32(ddl_memberlist.SelectedValue), Convert.ToInt32(ddl_tshirtsize.SelectedValue),
                                                                                         ddl_foodpreference.SelectedValue, txt_PartnerName.Text, Convert.ToInt32(ddl_countrycode.SelectedValue), txt_partnermobilenumber.Text,
                                                                                         txt_partneremailid.Text, ddl_partnergender.SelectedValue, txt_remark.Text) > 0)
                {
                    // Sends the user to the link stored when the member was chosen.
                    Response.Redirect(linkurl, false);
                }
                else
                {
                    // The alert is registered through ScriptManager because the page uses an
                    // UpdatePanel, and this registration also runs on partial postbacks.
                    ScriptManager.RegisterStartupScript(this.Page, GetType(), "alert", "alert('Failed.');", true);
                }
            }
        }
    }
}
