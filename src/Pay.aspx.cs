/*
 * Runs a payment page. On first load it reads a payment id from the query string, gets an access
 * token from the payment API and binds one DataSet whose numbered tables decide which sections,
 * dropdowns and validators appear. Cascading dropdowns then narrow district to club to member, and
 * each change clears the entered details; picking a member prefills them from any saved payment
 * row. The pay button saves the details, asks the payment API for a payment request, stores the
 * response through cls_marketplace and redirects to the returned long URL. State that must survive
 * postbacks lives in ViewState, while the token and the response object last for one request only.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using TouchBase.Library.ValvaVio_BO;
using System.Data;
using System.Net.Http;
using Newtonsoft.Json;
using System.Configuration;
using System.Net;

namespace TouchBaseWebSite
{
    public partial class Pay : System.Web.UI.Page
    {
        /// <summary>
        /// Holds the payment request response for the current request only.
        /// Create_a_Payment_Request fills it, and btn_pay_Click adds the memberpayment, payment and
        /// member ids and passes it to cls_marketplace. An empty pid after the call marks failure,
        /// and Signup_Error then holds the message to show.
        /// </summary>
        TouchBase.Library.ValvaVio_BO.cls_Instamojo Main_obj = new TouchBase.Library.ValvaVio_BO.cls_Instamojo();
        #region Properties

        /// <summary>
        /// Kept in ViewState so the isform value read in BindDistrictlist on first load is still
        /// known when a member is picked on a later postback; it reads 0 when never set.
        /// </summary>
        public int Formflag
        {
            get
            {
                if (ViewState["Formflag"] != null)
                    return (int)ViewState["Formflag"];
                else
                    return 0;
            }
            set { ViewState["Formflag"] = value; }
        }

        /// <summary>
        /// Query-string value that btn_back_Click sends back in the redirect to weblink.aspx;
        /// ViewState keeps it across postbacks, and the getter yields "0" when no entry exists.
        /// </summary>
        public string WID
        {
            get
            {
                if (ViewState["WID"] != null)
                    return (string)ViewState["WID"];
                else
                    return "0";
            }
            set { ViewState["WID"] = value; }
        }
        /// <summary>
        /// Payment id from the ID query parameter. Every cls_marketplace call and the payment
        /// redirect URL use it, so it is kept in ViewState for postbacks.
        /// </summary>
        public int PID
        {
            get
            {
                if (ViewState["PID"] != null)
                    return (int)ViewState["PID"];
                else
                    return 0;
            }
            set { ViewState["PID"] = value; }
        }
        /// <summary>
        /// Id of the chosen member's existing memberpayment row, set by GetlinkDetails and passed
        /// to UpdatememberDetails_New. It is 0 when the member has no saved row or the selection
        /// was cleared.
        /// </summary>
        public int pk_memberpayment_id
        {
            get
            {
                if (ViewState["pk_memberpayment_id"] != null)
                    return (int)ViewState["pk_memberpayment_id"];
                else
                    return 0;
            }
            set { ViewState["pk_memberpayment_id"] = value; }
        }

        /// <summary>
        /// The whole first-load DataSet is kept in ViewState, so it is serialized into the page and
        /// restored on postback; btn_pay_Click relies on its Tables[3] to look up the country code.
        /// </summary>
        public DataSet ds_Districtlist
        {
            get
            {
                if (ViewState["ds_Districtlist"] != null)
                    return (DataSet)ViewState["ds_Districtlist"];
                else
                    return null;
            }
            set { ViewState["ds_Districtlist"] = value; }
        }

        /// <summary>
        /// This is a plain field rather than ViewState, so each new request starts with an empty
        /// token, and btn_pay_Click requests a new one when it is blank.
        /// </summary>
        private string _applicationBasedAuthenticationToken = "";

        /// <summary>
        /// Never returns null: a null assignment reads back as an empty string, which the
        /// IsNullOrWhiteSpace checks treat as no token.
        /// </summary>
        public string Application_Based_Authentication_Token
        {
            get
            {
                if (_applicationBasedAuthenticationToken != null)
                    return _applicationBasedAuthenticationToken;
                else
                    return "";
            }
            set { _applicationBasedAuthenticationToken = value; }
        }
        /// <summary>
        /// Defaults to 0 when absent from ViewState; only Generate_Application_Based_Authentication
        /// reads it.
        /// </summary>
        public int TransactionFlag
        {
            get
            {
                if (ViewState["TransactionFlag"] != null)
                    return (int)ViewState["TransactionFlag"];
                else
                    return 0;
            }
            set { ViewState["TransactionFlag"] = value; }
        }


        #endregion

        /// <summary>
        /// Only the first GET binds the page; postbacks keep control values from ViewState and
        /// leave all rebinding to the event handlers.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Adds TLS 1.1 and 1.2 to the process-wide enabled protocols with a bitwise OR,
            // keeping any already enabled, before the HTTPS calls below.
            System.Net.ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
            if (!IsPostBack)
            {
                // Without a WID key there is no value for btn_back_Click to send back, so the back
                // button is hidden.
                if (!Request.QueryString.AllKeys.Contains("WID"))
                {
                    btn_back.Visible = false;
                }
                WID = Request.QueryString["WID"];
                // Convert.ToInt32 returns 0 for a missing ID parameter and throws FormatException
                // for non-numeric text.
                PID = Convert.ToInt32(Request.QueryString["ID"]);
                // Blocks on the async token request so Application_Based_Authentication_Token is
                // set before the page renders; a non-success status throws out of Page_Load
                // through EnsureSuccessStatusCode.
                Generate_Application_Based_Authentication().GetAwaiter().GetResult();
                BindDistrictlist(PID);                
            }
        }

        /// <summary>
        /// Reads the payment's setup in one call and lays out the page from it. Tables[0] says
        /// whether the link exists and whether it covers all districts, Tables[1] lists districts,
        /// Tables[2] holds title, description, amount and images, Tables[3] countries, Tables[4]
        /// T-shirt sizes, Tables[5] the per-field display flags, Tables[6] the form type and
        /// Tables[7] food types. Several tables are read at Rows[0] without a count check, so each
        /// must supply a row.
        /// </summary>
        private void BindDistrictlist(int fk_payment_id)
        {
            ds_Districtlist = cls_marketplace.BindDistrictlist(fk_payment_id);
            // An empty Tables[0] shows only pnl_nodata and skips all other binding.
            if (ds_Districtlist.Tables[0].Rows.Count > 0)
            {
                // FormType "0" runs the member-picker layout, where the payer is chosen through
                // district, club and member dropdowns. Any other value hides those pickers and
                // shows personal details and the pay button straight away.
                if (ds_Districtlist.Tables[6].Rows[0]["FormType"].ToString() == "0")
                {
                    if (ds_Districtlist.Tables[0].Rows.Count > 0)
                    {
                        // When the link covers all districts, the district dropdown is shown and
                        // clubs load later from its change event. Otherwise the district level is
                        // hidden and clubs are bound at once with district id 0.
                        if (ds_Districtlist.Tables[0].Rows[0]["IsForAllDistricts"].ToString() == "1")
                        {
                            div_AllDistrict.Visible = true;
                            if (ds_Districtlist.Tables[1].Rows.Count > 0)
                            {
                                ddl_district_list.DataSource = ds_Districtlist.Tables[1];
                                ddl_district_list.DataTextField = "district_number";
                                ddl_district_list.DataValueField = "pk_district_master_id";
                                ddl_district_list.DataBind();
                                ddl_district_list.Items.Insert(0, new ListItem("-Select-", "0"));
                                // Child lists get only the placeholder here because the change
                                // handlers fill them once a parent is chosen.
                                ddl_clublist.Items.Insert(0, new ListItem("-Select-", "0"));
                                ddl_memberlist.Items.Insert(0, new ListItem("-Select-", "0"));
                            }
                            else
                            {
                                ddl_district_list.Items.Insert(0, new ListItem("-Select-", "0"));
                                ddl_clublist.Items.Insert(0, new ListItem("-Select-", "0"));
                                ddl_memberlist.Items.Insert(0, new ListItem("-Select-", "0"));
                            }
                        }
                        else
                        {
                            div_AllDistrict.Visible = false;
                            ddl_district_list.Items.Insert(0, new ListItem("-Select-", "0"));
                            BindClublist(fk_payment_id, 0);
                        }
                    }
                    // These personal fields and validators are switched on for the member-picker
                    // layout regardless of the Tables[5] flags; the flag checks further down only
                    // ever switch things on, never off.
                    RequiredFieldValidator12.Enabled = true;
                    div_membername.Visible = true;
                    div_countrycode.Visible = true;
                    RequiredFieldValidator13.Enabled = true;
                    div_mobile.Visible = true;
                    div_Emailid.Visible = true;
                }
                else
                {
                    btn_pay.Visible = true;
                    txt_name.Enabled = true; 
                    div_AllDistrict.Visible = false;
                    div_club.Visible = false;
                    div_member.Visible = false;
                    ddl_district_list.Items.Insert(0, new ListItem("-Select-", "0"));
                    ddl_clublist.Items.Insert(0, new ListItem("-Select-", "0"));
                    ddl_memberlist.Items.Insert(0, new ListItem("-Select-", "0"));
                    div_personalDetails.Visible = true;
                    // Validators 8, 9 and 11 are turned off and 12 to 15 turned on here, so the
                    // fields Page.IsValid demands differ between the two layouts.
                    RequiredFieldValidator11.Enabled = false;
                    RequiredFieldValidator9.Enabled = false;
                    RequiredFieldValidator8.Enabled = false;
                    RequiredFieldValidator15.Enabled = true;
                    RequiredFieldValidator14.Enabled = true;
                    RequiredFieldValidator12.Enabled = true;
                    RequiredFieldValidator13.Enabled = true;
                    // In this layout div_form is shown at once when isform is "1". In the
                    // member-picker layout the same choice waits for a member selection through
                    // Formflag.
                    if (ds_Districtlist.Tables[5].Rows[0]["isform"].ToString() == "1")
                    {
                        div_form.Visible = true;
                    }
                }
                //bind countrycode

                ddl_countrycode.DataSource = ds_Districtlist.Tables[3];
                // Both country dropdowns bind from Tables[3] and preselect value "1", which
                // assumes a row with country_master_id 1 exists in that table.
                ddl_countrycode.DataTextField = "country_master_name";
                ddl_countrycode.DataValueField = "country_master_id";
                ddl_countrycode.DataBind();
                ddl_countrycode.Items.Insert(0, new ListItem("-Select-", "0"));
                ddl_countrycode.SelectedValue = "1";

                ddl_personalcountrycode.DataSource = ds_Districtlist.Tables[3];
                ddl_personalcountrycode.DataTextField = "country_master_name";
                ddl_personalcountrycode.DataValueField = "country_master_id";
                ddl_personalcountrycode.DataBind();
                ddl_personalcountrycode.Items.Insert(0, new ListItem("-Select-", "0"));
                ddl_personalcountrycode.SelectedValue = "1";

                //food Type
                if (ds_Districtlist.Tables[7].Rows.Count > 0)
                {
                    // Food types bind only when Tables[7] has rows, but the "0" placeholder exists
                    // either way; HideAndClearData and GetlinkDetails rely on it when they reset
                    // the selection.
                    ddl_foodpreference.DataSource = ds_Districtlist.Tables[7];
                    ddl_foodpreference.DataTextField = "foodtype";
                    ddl_foodpreference.DataValueField = "Pk_food_id";
                    ddl_foodpreference.DataBind();
                    ddl_foodpreference.Items.Insert(0, new ListItem("-Select-", "0"));
                }
                else
                {
                    ddl_foodpreference.Items.Insert(0, new ListItem("-Select-", "0"));
                }

                //Banner Image
                if (!string.IsNullOrWhiteSpace(ds_Districtlist.Tables[2].Rows[0]["Background_image"].ToString()))//for background image body of the page
                {
                    // The stored text is assigned as the whole CSS background-image value, so it
                    // must already be in url(...) form.
                    body_imagebackground.Style["background-image"] = ds_Districtlist.Tables[2].Rows[0]["Background_image"].ToString();
                }
                lbl_title.Text = ds_Districtlist.Tables[2].Rows[0]["Title"].ToString();//set Title
                lbl_description.Text = ds_Districtlist.Tables[2].Rows[0]["description"].ToString();//set Description
                // lbl_cost keeps the displayed amount, and its text is sent to
                // UpdatememberDetails_New when paying.
                lbl_cost.Text = ds_Districtlist.Tables[2].Rows[0]["pamount"].ToString();//Display payment amount
                if (!string.IsNullOrWhiteSpace(ds_Districtlist.Tables[2].Rows[0]["purposeeventimage"].ToString()))
                {
                    // Without an event image the image control is hidden rather than rendered with
                    // an empty URL.
                    img_photo.ImageUrl = ds_Districtlist.Tables[2].Rows[0]["purposeeventimage"].ToString();
                }
                else
                {
                    img_photo.Visible = false;
                }


                //Bind T-Shirt Size
                if (ds_Districtlist.Tables[4].Rows.Count > 0)
                {
                    // Sizes bind with a "0" placeholder at the top, which is the value that
                    // clearing and prefilling use for no size.
                    ddl_tshirtsize.DataSource = ds_Districtlist.Tables[4];
                    ddl_tshirtsize.DataTextField = "tshirtsize";
                    ddl_tshirtsize.DataValueField = "Pk_tshirtsize_id";
                    ddl_tshirtsize.DataBind();
                    ddl_tshirtsize.Items.Insert(0, new ListItem("-Select-", "0"));
                }

                //Set VisiblityValue
                Formflag = Convert.ToInt32(ds_Districtlist.Tables[5].Rows[0]["isform"].ToString());
                // Formflag, set just above from isform, lets ddl_memberlist_SelectedIndexChanged
                // decide about div_form on a later postback. Each following flag shows a section
                // and enables its validators only when the column is "1".
                if (ds_Districtlist.Tables[5].Rows[0]["istshirtsize"].ToString() == "1")
                {
                    div_tshirt.Visible = true;
                    RequiredFieldValidator1.Enabled = true;
                }
                if (ds_Districtlist.Tables[5].Rows[0]["isfood"].ToString() == "1")
                {
                    div_food.Visible = true;
                    RequiredFieldValidator2.Enabled = true;
                }
                if (ds_Districtlist.Tables[5].Rows[0]["ispartner"].ToString() == "1")
                {
                    div_partnerdet.Visible = true;
                }
                if (ds_Districtlist.Tables[5].Rows[0]["ispartnername"].ToString() == "1")
                {
                    div_partnername.Visible = true;
                    RequiredFieldValidator3.Enabled = true;
                }
                if (ds_Districtlist.Tables[5].Rows[0]["ispartnermobile"].ToString() == "1")
                {
                    div_partnercontrycode.Visible = true;
                    div_partnermobile.Visible = true;
                    RequiredFieldValidator7.Enabled = true;
                    RequiredFieldValidator4.Enabled = true;
                }
                if (ds_Districtlist.Tables[5].Rows[0]["ispartneremailid"].ToString() == "1")
                {
                    div_partneremail.Visible = true;
                    RequiredFieldValidator5.Enabled = true;
                    RegularExpressionValidator3.Enabled = true;
                }
                if (ds_Districtlist.Tables[5].Rows[0]["ispartnergender"].ToString() == "1")
                {
                    div_partnergender.Visible = true;
                    RequiredFieldValidator6.Enabled = true;
                }
                // The remark label and placeholder both come from remartTitle; for example, a
                // title of Address gives the placeholder "Enter Address".
                if (ds_Districtlist.Tables[5].Rows[0]["isremartTitle"].ToString() == "1")
                {
                    lbl_remartitle.Text = ds_Districtlist.Tables[5].Rows[0]["remartTitle"].ToString();
                    txt_remark.Attributes.Add("placeholder", "Enter " + ds_Districtlist.Tables[5].Rows[0]["remartTitle"].ToString());
                    div_remark.Visible = true;
                    RequiredFieldValidator10.Enabled = true;
                }
                if (ds_Districtlist.Tables[5].Rows[0]["isPersonalname"].ToString() == "1")
                {
                    div_membername.Visible = true;
                    RequiredFieldValidator12.Enabled = true;
                }
                if (ds_Districtlist.Tables[5].Rows[0]["isPersonalmobile"].ToString() == "1")
                {
                    // The personal mobile flag turns on the country code and the number together,
                    // along with their validators.
                    div_countrycode.Visible = true;
                    RequiredFieldValidator13.Enabled = true;
                    div_mobile.Visible = true;
                    RequiredFieldValidator16.Enabled = true;
                }
                if (ds_Districtlist.Tables[5].Rows[0]["isPersonalemailid"].ToString() == "1")
                {
                    div_Emailid.Visible = true;
                    RequiredFieldValidator17.Enabled = true;
                }
                if (ds_Districtlist.Tables[5].Rows[0]["isPersonaldistrictnumber"].ToString() == "1")
                {
                    div_distnumber.Visible = true;
                    RequiredFieldValidator15.Enabled = true;
                }
                if (ds_Districtlist.Tables[5].Rows[0]["isPersonalclubname"].ToString() == "1")
                {
                    div_clubname.Visible = true;
                    RequiredFieldValidator14.Enabled = true;
                }

                // This is reached only when Tables[0] had rows, and the event panel replaces the
                // no-data panel.
                pnl_event.Visible = true;
                pnl_nodata.Visible = false;
            }
            else
            {
                pnl_event.Visible = false;
                pnl_nodata.Visible = true;
            }
        }

        /// <summary>
        /// Choosing a real district loads its clubs, and choosing the placeholder resets the club
        /// and member lists to their placeholder. Either way HideAndClearData then wipes the
        /// entered details, so values loaded for an earlier member do not survive a change higher
        /// up.
        /// </summary>
        protected void ddl_district_list_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ddl_district_list.SelectedValue != "0")
            {
                BindClublist(PID, Convert.ToInt32(ddl_district_list.SelectedValue));
            }
            else
            {
                ddl_clublist.Items.Clear();
                ddl_clublist.Items.Insert(0, new ListItem("-Select-", "0"));
                ddl_memberlist.Items.Clear();
                ddl_memberlist.Items.Insert(0, new ListItem("-Select-", "0"));
            }
            HideAndClearData();
        }

        /// <summary>
        /// Loads clubs for the payment and district; the district is 0 when the link is not for all
        /// districts. With several clubs the user must choose. With exactly one, it is selected
        /// automatically, the club row is hidden and its members are bound at once, so the payer
        /// goes straight to the member list. With no rows the club list is left as it was.
        /// </summary>
        private void BindClublist(int pk_payment_id, int fk_district_master_id)
        {
            DataSet ds_dataset = cls_marketplace.BindClublist_new(pk_payment_id, fk_district_master_id);
            if (ds_dataset.Tables[0].Rows.Count > 0)
            {
                if (ds_dataset.Tables[0].Rows.Count > 1)
                {
                    ddl_clublist.DataSource = ds_dataset.Tables[0];
                    ddl_clublist.DataTextField = "ClubName";
                    ddl_clublist.DataValueField = "pk_group_master_id";
                    ddl_clublist.DataBind();
                    ddl_clublist.Items.Insert(0, new ListItem("-Select-", "0"));
                    ddl_memberlist.Items.Clear();
                    ddl_memberlist.Items.Insert(0, new ListItem("-Select-", "0"));
                }
                else
                {
                    ddl_clublist.DataSource = ds_dataset.Tables[0];
                    ddl_clublist.DataTextField = "ClubName";
                    ddl_clublist.DataValueField = "pk_group_master_id";
                    ddl_clublist.DataBind();
                    ddl_clublist.Items.Insert(0, new ListItem("-Select-", "0"));
                    div_club.Visible = false;
                    // Index 0 is the placeholder, so this selects the single club, now at index 1,
                    // by its id.
                    ddl_clublist.SelectedValue = ds_dataset.Tables[0].Rows[0]["pk_group_master_id"].ToString();
                    Bindmemberlistagainstlink(PID, Convert.ToInt32(ddl_clublist.SelectedValue));
                }
            }
        }

        /// <summary>
        /// Same pattern one level down: the placeholder empties the member list, a real club
        /// reloads it, and the details are cleared afterwards.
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
                Bindmemberlistagainstlink(PID, Convert.ToInt32(ddl_clublist.SelectedValue));
            }
            HideAndClearData();
        }

        /// <summary>
        /// Fills the member list for the payment and club. With no members only the placeholder
        /// remains, so the selection stays "0", which keeps the pay button hidden.
        /// </summary>
        private void Bindmemberlistagainstlink(int pk_payment_id, int Filter_Fk_club_id)
        {
            DataSet ds_dataset = cls_marketplace.getallmembersagainstlink_new(pk_payment_id, Filter_Fk_club_id);
            if (ds_dataset.Tables[0].Rows.Count > 0)
            {
                ddl_memberlist.DataSource = ds_dataset.Tables[0];
                ddl_memberlist.DataTextField = "member_name";
                ddl_memberlist.DataValueField = "pk_member_master_profile_id";
                ddl_memberlist.DataBind();
                ddl_memberlist.Items.Insert(0, new ListItem("-Select-", "0"));
            }
            else
            {
                ddl_memberlist.Items.Clear();
                ddl_memberlist.Items.Insert(0, new ListItem("-Select-", "0"));
            }
        }

        /// <summary>
        /// HideAndClearData runs first so a real selection can then show the sections and prefill
        /// them; reversing the order would wipe what GetlinkDetails loads. The placeholder also
        /// resets pk_memberpayment_id so the next save is not tied to the previous member's row.
        /// </summary>
        protected void ddl_memberlist_SelectedIndexChanged(object sender, EventArgs e)
        {
            HideAndClearData();
            if (ddl_memberlist.SelectedValue == "0")
            {
                btn_pay.Visible = false;
                div_form.Visible = false;
                div_personalDetails.Visible = false;
                pk_memberpayment_id = 0;
            }
            else
            {
                div_personalDetails.Visible = true;
                // Formflag carries isform from the first load, since BindDistrictlist does not run
                // on postbacks.
                if (Formflag == 1)
                {
                    div_form.Visible = true;
                }
                else
                {
                    div_form.Visible = false;
                }
                btn_pay.Visible = true;
                GetlinkDetails(Convert.ToInt32(ddl_memberlist.SelectedValue));
            }
        }

        /// <summary>
        /// Prefills the form for one member. Tables[0] gives the name and contact details.
        /// Tables[1], when present, is that member's saved payment row, whose id and answers are
        /// restored so the save carries that id. Without a saved row every answer resets to its
        /// placeholder or empty text and the id to 0; without a member row the pay button is
        /// hidden.
        /// </summary>
        private void GetlinkDetails(int Fk_member_master_profile_id)
        {
            DataSet ds_dataset = cls_marketplace.getlinkDetails_new(Fk_member_master_profile_id, PID);
            if (ds_dataset.Tables[0].Rows.Count > 0)
            {
                txt_name.Text = ds_dataset.Tables[0].Rows[0]["member_name"].ToString();
                ddl_personalcountrycode.SelectedValue = ds_dataset.Tables[0].Rows[0]["country_master_id"].ToString();
                txt_Mobilenumber.Text = ds_dataset.Tables[0].Rows[0]["member_mobile"].ToString();
                txt_EmailID.Text = ds_dataset.Tables[0].Rows[0]["member_emailid"].ToString();

                if (ds_dataset.Tables[1].Rows.Count > 0)
                {
                    pk_memberpayment_id = Convert.ToInt32(ds_dataset.Tables[1].Rows[0]["pk_memberpayment_id"].ToString());
                    // Each stored id assigned to SelectedValue must match an item bound in
                    // BindDistrictlist; for example, a saved fk_tshirtsize_id of 3 needs a size
                    // option with value 3.
                    ddl_tshirtsize.SelectedValue = ds_dataset.Tables[1].Rows[0]["fk_tshirtsize_id"].ToString();
                    ddl_foodpreference.SelectedValue = ds_dataset.Tables[1].Rows[0]["Fk_foodTypeId"].ToString();
                    txt_PartnerName.Text = ds_dataset.Tables[1].Rows[0]["partnername"].ToString();
                    // A stored partner country of "0" is replaced by the default "1", the same
                    // default chosen when the list is bound.
                    if (ds_dataset.Tables[1].Rows[0]["Partnercountryid"].ToString() == "0")
                    {
                        ddl_countrycode.SelectedValue = "1";
                    }
                    else
                    {
                        ddl_countrycode.SelectedValue = ds_dataset.Tables[1].Rows[0]["Partnercountryid"].ToString();
                    }
                    txt_partnermobilenumber.Text = ds_dataset.Tables[1].Rows[0]["partnermobilenumber"].ToString();
                    txt_partneremailid.Text = ds_dataset.Tables[1].Rows[0]["partneremailid"].ToString();
                    ddl_partnergender.SelectedValue = ds_dataset.Tables[1].Rows[0]["partnergender"].ToString();
                    txt_remark.Text = ds_dataset.Tables[1].Rows[0]["remark"].ToString();
                    txt_DistrictNumber.Text = ds_dataset.Tables[1].Rows[0]["district_numberstr"].ToString();
                    txt_ClubName.Text = ds_dataset.Tables[1].Rows[0]["clubnamestr"].ToString();
                }
                else
                {
                    pk_memberpayment_id = 0;
                    ddl_tshirtsize.SelectedValue = "0";
                    ddl_foodpreference.SelectedValue = "0";
                    txt_PartnerName.Text = "";
                    ddl_countrycode.SelectedValue = "1";
                    txt_partnermobilenumber.Text = "";
                    txt_partneremailid.Text = "";
                    ddl_partnergender.SelectedValue = "0";
                    txt_remark.Text = "";
                    txt_DistrictNumber.Text = "";
                    txt_ClubName.Text = "";
                }
            }
            else
            {
                pk_memberpayment_id = 0;
                btn_pay.Visible = false;
            }            
        }

        /// <summary>
        /// Resets the member-specific inputs to blank text, "0" placeholder selections and partner
        /// country "1", and hides the pay button and detail sections until a member is chosen
        /// again. txt_remark, txt_DistrictNumber, txt_ClubName and ddl_personalcountrycode are not
        /// touched here.
        /// </summary>
        private void HideAndClearData()
        {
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
            btn_pay.Visible = false;
            div_form.Visible = false;
            div_personalDetails.Visible = false;
        }

        protected void btn_back_Click(object sender, EventArgs e)
        {
            // Passing false means Response.Redirect does not end the request with
            // ThreadAbortException, so the rest of the page lifecycle still runs before the
            // redirect is sent.
            Response.Redirect("weblink.aspx?WID=" + WID, false);
        }

        /// <summary>
        /// Runs the payment in a fixed order: save the details, ensure a token, create the payment
        /// request, store its response, then redirect. Each step depends on the previous step's
        /// result, and each failed check ends with a script alert instead of a redirect.
        /// Page.IsValid reflects only the validators BindDistrictlist enabled for this link.
        /// </summary>
        protected void btn_pay_Click(object sender, EventArgs e)
        {
            //update in memberpayment table 
            //get country code
            
            if(Page.IsValid)
            {
                // Filters the cached country table to the selected personal country. Rows[0] is
                // read directly, so the selected value must match a row; the phone string then
                // joins that row's country_code directly before the typed number, with no
                // separator.
                DataView dv = ds_Districtlist.Tables[3].DefaultView;
                dv.RowFilter = " country_master_id = " + ddl_personalcountrycode.SelectedValue;
                string phone = dv.ToTable().Rows[0]["country_code"].ToString() + txt_Mobilenumber.Text;

                // Saves the member's answers. It returns Tables[0] with the memberpayment id in
                // p_pk_memberpayment_out_id and Tables[1] with the amount, purpose and mobile
                // number that are read below for the payment request.
                DataSet ds_dataset = cls_marketplace.UpdatememberDetails_New(pk_memberpayment_id, PID,
                    Convert.ToInt32(ddl_memberlist.SelectedValue), txt_name.Text,
                    Convert.ToInt32(ddl_personalcountrycode.SelectedValue), txt_Mobilenumber.Text,
                    txt_EmailID.Text, Convert.ToInt32(ddl_tshirtsize.SelectedValue),
                    Convert.ToInt32(ddl_foodpreference.SelectedValue), txt_PartnerName.Text,
                    Convert.ToInt32(ddl_countrycode.SelectedValue), txt_partnermobilenumber.Text, txt_partneremailid.Text,
                    ddl_partnergender.SelectedValue, txt_remark.Text, txt_DistrictNumber.Text, txt_ClubName.Text, lbl_cost.Text);
                if (ds_dataset.Tables[0].Rows.Count > 0)
                {
                    // Only a positive saved id continues; 0 or less shows the generic failure
                    // alert.
                    if (Convert.ToInt32(ds_dataset.Tables[0].Rows[0]["p_pk_memberpayment_out_id"]) > 0)
                    {
                        // The token field starts empty on each postback, so this fetches a fresh
                        // token before the request.
                        if (string.IsNullOrWhiteSpace(Application_Based_Authentication_Token))
                        {
                            Generate_Application_Based_Authentication().GetAwaiter().GetResult();
                        }
                        if(!string.IsNullOrWhiteSpace(Application_Based_Authentication_Token))
                        {
                            string MobileNumber = "";
                            if(ds_dataset.Tables[1].Rows.Count>0)
                            {
                                if(!string.IsNullOrWhiteSpace(ds_dataset.Tables[1].Rows[0]["MobileNumber"].ToString()))
                                {
                                    // Only a 13-character number is sent to the payment API, and
                                    // any other length becomes an empty string; for example, a
                                    // 10-digit number without a prefix goes out as an empty phone.
                                    if(ds_dataset.Tables[1].Rows[0]["MobileNumber"].ToString().Length == 13)
                                    {
                                        MobileNumber=ds_dataset.Tables[1].Rows[0]["MobileNumber"].ToString();
                                    }
                                    else
                                    {
                                        MobileNumber = "";
                                    }
                                }
                            }
                            else
                            {
                                // Without a Tables[1] row there is no amount or purpose to charge,
                                // so the handler alerts and returns before calling the API.
                                MobileNumber = "";
                                ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "alert", "alert('Failed.');", true);
                                return;
                            }
                            // Blocks until the request completes; the outcome is read from
                            // Main_obj rather than from a return value.
                            Create_a_Payment_Request(ds_dataset.Tables[1].Rows[0]["Amount"].ToString(),
                                ds_dataset.Tables[1].Rows[0]["Purpose"].ToString(), PID,
                                Convert.ToInt32(ds_dataset.Tables[0].Rows[0]["p_pk_memberpayment_out_id"]),
                            Convert.ToInt32(ddl_memberlist.SelectedValue),
                            txt_name.Text,
                            txt_EmailID.Text,
                            MobileNumber).GetAwaiter().GetResult();
                            // pid is set only on a 200 or 201 response, so a blank id routes to
                            // the else branch, which shows the Signup_Error text.
                            if (!string.IsNullOrWhiteSpace(Main_obj.pid))
                            {
                                // The three ids link the stored response to the saved
                                // memberpayment row, the payment and the member before it is
                                // written.
                                Main_obj.Tpk_memberpayment_id = Convert.ToInt32(ds_dataset.Tables[0].Rows[0]["p_pk_memberpayment_out_id"]);
                                Main_obj.TFk_payment_id = PID;
                                Main_obj.TFk_member_master_profile_id = Convert.ToInt32(ddl_memberlist.SelectedValue);
                                if (Main_obj.Tpk_memberpayment_id > 0 && Main_obj.TFk_payment_id > 0)
                                {
                                    if (Main_obj.TFk_member_master_profile_id > 0 || Main_obj.TFk_member_master_profile_id == 0)
                                    {
                                        // Stores the payment request response. The returned
                                        // Tables[0] out id and Tables[2] Pk_combine_id must both
                                        // be positive, and Tables[1] supplies the long URL the
                                        // payer is sent to.
                                        DataSet SaveInInstamojoDataset = cls_marketplace.Paymentlin_addupdatepaymentlindetails(Main_obj);
                                        if (SaveInInstamojoDataset.Tables[0].Rows.Count > 0)
                                        {
                                            if (Convert.ToInt32(SaveInInstamojoDataset.Tables[0].Rows[0]["p_Tpk_memberpayment_id_Out_id"]) > 0 && Convert.ToInt32(SaveInInstamojoDataset.Tables[2].Rows[0]["Pk_combine_id"]) > 0)
                                            {
                                                if (!string.IsNullOrWhiteSpace(SaveInInstamojoDataset.Tables[1].Rows[0]["plongurl"].ToString()))
                                                {
                                                    // Redirects to the payment page URL returned by the
                                                    // save; the false argument lets the page finish its
                                                    // lifecycle instead of aborting the thread.
                                                    Response.Redirect(SaveInInstamojoDataset.Tables[1].Rows[0]["plongurl"].ToString(), false);                                                    
                                                }
                                                else
                                                {
                                                    ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "alert", "alert('Failed.');", true);
                                                }
                                            }
                                            else
                                            {
                                                ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "alert", "alert('Failed.');", true);
                                            }
                                        }
                                        else
                                        {
                                            ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "alert", "alert('Failed.');", true);
                                        }
                                    }
                                    else
                                    {
                                        ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "alert", "alert('Failed.');", true);
                                    }
                                }
                                else
                                {
                                    ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "alert", "alert('Failed.');", true);
                                }
                            }
                            else
                            {
                                // Here the script tags are written out and addScriptTags is false,
                                // unlike the startup alerts that pass true and omit the tags.
                                ScriptManager.RegisterClientScriptBlock(this.Page, this.GetType(), "alert", "<script>alert('" + Main_obj.Signup_Error + "');</script>", false);
                            }
                        }
                        else
                        {
                            ScriptManager.RegisterClientScriptBlock(this.Page, this.GetType(), "alert", "<script>alert('Authentication credentials were not provided.');</script>", false);
                        }
                    }
                    else
                    {
                        ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "alert", "alert('Failed.');", true);
                    }
                }
                else
                {
                    ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "alert", "alert('Failed.');", true);
                }
            }
        }

        /// <summary>
        /// Posts a payment request to the MarketPlace_API base plus v2/payment_requests/ with the
        /// current bearer token, and records the outcome in Main_obj rather than returning it. On
        /// success it fills the p-prefixed fields from the JSON body; on failure it clears pid and
        /// sets Signup_Error.
        /// </summary>
        private async System.Threading.Tasks.Task Create_a_Payment_Request(string amount, string purpose, int pk_payment_id, int pk_memberpayment_id, int pk_member_master_profile_id, string buyer_name,
            string email, string phone)
        {
            var httpClient = new HttpClient();
            var request = new HttpRequestMessage(HttpMethod.Post, ConfigurationManager.AppSettings["MarketPlace_API"].ToString() + "v2/payment_requests/");
            request.Headers.Add("accept", "application/json");
            request.Headers.Add("Authorization", "Bearer " + Application_Based_Authentication_Token);


            var contentList = new Dictionary<string, string>();

            contentList.Add("amount", amount);
            contentList.Add("purpose", purpose);
            contentList.Add("buyer_name", buyer_name);
            contentList.Add("email", email);
            contentList.Add("phone", phone);
            // The return address carries the payment, member and memberpayment ids; for example,
            // ids 12, 34 and 56 give
            // successfully.aspx?fk_payment_id=12&profile_id=34&pk_memberpayment_id=56 after the
            // Weblink_redirectURL base. Nothing is inserted between the base and the page name.
            contentList.Add("redirect_url",
                ConfigurationManager.AppSettings["Weblink_redirectURL"].ToString() + "successfully.aspx?fk_payment_id=" +
                pk_payment_id + "&profile_id=" + pk_member_master_profile_id + "&pk_memberpayment_id=" + pk_memberpayment_id);
            contentList.Add("webhook", "https://webhook.example/Payment_link_webhook/webhook_receiver.php");
            // Repeated payments and the API's own email and SMS notices are turned off in the
            // request.
            contentList.Add("allow_repeated_payments", "false");
            contentList.Add("send_email", "false");
            contentList.Add("send_sms", "false");

            // FormUrlEncodedContent sends the dictionary as an application/x-www-form-urlencoded
            // body.
            request.Content = new FormUrlEncodedContent(contentList);

            using (var response = await httpClient.SendAsync(request))
            {
                // The status is detected by searching the text of HttpResponseMessage.ToString(),
                // which contains a "StatusCode: 201" style part; only 200 and 201 count as
                // success.
                if (response.ToString().Contains("StatusCode: 201") || response.ToString().Contains("StatusCode: 200"))
                {
                    response.EnsureSuccessStatusCode();
                    var data = JsonConvert.DeserializeObject<TouchBase.Library.ValvaVio_BO.cls_Instamojo.Create_a_Payment_Request>(await response.Content.ReadAsStringAsync());
                    Main_obj.pid = data.id;
                    Main_obj.puser = data.user;
                    Main_obj.pphone = data.phone;
                    Main_obj.pemail = data.email;
                    Main_obj.pbuyer_name = data.buyer_name;
                    Main_obj.pamount = Convert.ToDecimal(data.amount);
                    Main_obj.ppurpose = data.purpose;
                    Main_obj.pstatus = data.status;
                    Main_obj.psend_sms = data.send_sms;
                    Main_obj.psend_email = data.send_email;
                    // Optional string fields are stored as empty text instead of null or
                    // whitespace, and pexpires_at is set to null whatever the response holds.
                    Main_obj.psms_status = !string.IsNullOrWhiteSpace(data.sms_status) ? data.sms_status : "";
                    Main_obj.pemail_status = !string.IsNullOrWhiteSpace(data.email_status) ? data.email_status : "";
                    Main_obj.pshorturl = !string.IsNullOrWhiteSpace(data.shorturl) ? data.shorturl : "";
                    Main_obj.plongurl = !string.IsNullOrWhiteSpace(data.longurl) ? data.longurl : "";
                    Main_obj.predirect_url = !string.IsNullOrWhiteSpace(data.redirect_url) ? data.redirect_url : "";
                    Main_obj.pwebhook = !string.IsNullOrWhiteSpace(data.webhook) ? data.webhook : "";
                    Main_obj.pscheduled_at = !string.IsNullOrWhiteSpace(data.scheduled_at) ? data.scheduled_at : "";
                    Main_obj.pexpires_at = null;
                    Main_obj.pallow_repeated_payments = data.allow_repeated_payments;
                    Main_obj.pmark_fulfilled = data.mark_fulfilled;
                    Main_obj.pcreated_at = data.created_at;
                    Main_obj.pmodified_at = data.modified_at;
                    Main_obj.presource_uri = data.resource_uri;
                }
                else
                {
                    // Clearing pid is what tells btn_pay_Click the request failed. Signup_Error
                    // maps 400 to a mobile-number message, 401 to a missing-credentials message
                    // and anything else to a generic one.
                    Main_obj.pid = "";
                    if (response.ToString().Contains("StatusCode: 400"))
                    {
                        Main_obj.Signup_Error = "Enter valid mobile number.";

                    }
                    else if (response.ToString().Contains("StatusCode: 401"))
                    {
                        Main_obj.Signup_Error = "Authentication credentials were not provided.";
                    }
                    else
                    {
                        Main_obj.Signup_Error = "Unknown error.";
                    }
                }
            }
        }


        /// <summary>
        /// Exchanges the configured client id and secret for an access token with the
        /// client_credentials grant at the MarketPlace_API base plus oauth2/token/. A non-success
        /// status throws HttpRequestException from EnsureSuccessStatusCode, which reaches the
        /// blocking caller. A 2xx body without access_token leaves the token unchanged and shows
        /// the body's error text in an alert.
        /// </summary>
        private async System.Threading.Tasks.Task Generate_Application_Based_Authentication()
        {
            var httpClient = new HttpClient();
            var request = new HttpRequestMessage(HttpMethod.Post, ConfigurationManager.AppSettings["MarketPlace_API"].ToString() + "oauth2/token/");
            request.Headers.Add("accept", "application/json");


            var contentList = new Dictionary<string, string>();
            contentList.Add("grant_type", "client_credentials");
            contentList.Add("client_id", ConfigurationManager.AppSettings["MarketPlace_client_id"].ToString());
            contentList.Add("client_secret", ConfigurationManager.AppSettings["MarketPlace_client_secret"].ToString());
            request.Content = new FormUrlEncodedContent(contentList);

            using (var response = await httpClient.SendAsync(request))
            {
                response.EnsureSuccessStatusCode();
                var data = JsonConvert.DeserializeObject<TouchBase.Library.ValvaVio_BO.cls_Instamojo.Root>(await response.Content.ReadAsStringAsync());
                if (!string.IsNullOrWhiteSpace(data.access_token))
                {
                    Application_Based_Authentication_Token = data.access_token;
                }
                else
                {
                    // The error text is JavaScript-encoded so quotes or line breaks in it cannot
                    // end the script string literal early.
                    if (TransactionFlag == -1)
                    {
                        ScriptManager.RegisterClientScriptBlock(this, typeof(Page), "alert",
                               "<script>alert('" + HttpUtility.JavaScriptStringEncode(data.error) + "');</script>", false);
                    }
                    else
                    {
                        ScriptManager.RegisterClientScriptBlock(this, typeof(Page), "alert",
                               "<script>alert('" + HttpUtility.JavaScriptStringEncode(data.error) + "');</script>", false);
                    }
                }
            }
        }
    }
}
