/*
 * Runs an event registration and payment page. A link id from the query string loads the event's
 * settings, lists and look-ups in one DataSet, and its FormType decides between a member flow and
 * a guest flow. In the member flow (FormType "0") the visitor narrows district, club and member
 * through postback dropdowns, and choosing a member loads their contact data and any earlier
 * registration into the form. In the guest flow the visitor types their own details. Both DataSets
 * and the ids the flow needs are kept in ViewState, so every handler after the first load reads
 * the tables fetched then. Paying saves the entry, asks cls_event_v2 to create a gateway order,
 * stores the returned order and hands the payment session id to client script through hidden
 * fields.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Net;
using System.Security.Cryptography;
using System.Configuration;
using Newtonsoft.Json;
using System.Net.NetworkInformation;
using TouchBase.Library.ValvaVio_BO;
using TouchBase.Library.Cashfree_BO;
using TouchBase.Library.Utilities;
using System.Text.Json;

namespace TouchBaseWebSite
{
    public partial class event_pay_v2 : System.Web.UI.Page
    {
        TouchBase.Library.ValvaVio_BO.cls_Instamojo Main_obj = new TouchBase.Library.ValvaVio_BO.cls_Instamojo();

        /// <summary>
        /// Copy of the isform switch from table 5, taken at first load.
        /// ddl_memberlist_SelectedIndexChanged reads it after each member choice, and only 1 shows
        /// div_form. It is kept in ViewState so it survives postbacks, and reads as 0 when unset.
        /// </summary>
        public int Formflag
        {
            get
            {
                return ViewState["Formflag"] != null ? (int)ViewState["Formflag"] : 0;
            }
            set
            {
                ViewState["Formflag"] = value;
            }
        }
        /// <summary>
        /// Query-string WID, used only to build the back link in btn_back_Click. btn_back is hidden
        /// when the key is absent, so the link is only built from a supplied value.
        /// </summary>
        public string WID
        {
            get
            {
                return ViewState["WID"] != null ? (string)ViewState["WID"] : "0";
            }
            set
            {
                ViewState["WID"] = value;
            }
        }
        /// <summary>
        /// Payment link id from the ID query value. Every cls_event_v2 lookup on this page is keyed
        /// by it, including the club and member binds on later postbacks.
        /// </summary>
        public int PID
        {
            get
            {
                return ViewState["PID"] != null ? (int)ViewState["PID"] : 0;
            }
            set
            {
                ViewState["PID"] = value;
            }
        }
        /// <summary>
        /// Id of the member's existing registration row, loaded by GetlinkDetails, and 0 otherwise.
        /// btn_pay_Click passes it as the first argument of AddupdateEventPaymentlinkMemberdetails,
        /// so it is reset whenever the chosen member changes or has no row.
        /// </summary>
        public int pk_memberpayment_id
        {
            get
            {
                return ViewState["pk_memberpayment_id"] != null ? (int)ViewState["pk_memberpayment_id"] : 0;
            }
            set
            {
                ViewState["pk_memberpayment_id"] = value;
            }
        }
        public string Tok_id
        {
            get
            {
                return ViewState["Tok_id"] != null ? (string)ViewState["Tok_id"] : "0";
            }
            set
            {
                ViewState["Tok_id"] = value;
            }
        }
        /// <summary>
        /// Everything fetched for the link at first load, stored whole in ViewState and read by
        /// table position. Table 0 holds the link rows, 1 districts, 2 the page header, 3
        /// countries, 4 T-shirt sizes, 5 the form switches and 6 FormType. Table 7 holds food
        /// types, 8 designations, 9 guest registration types with amounts, 10 guest rows keyed by
        /// registration type and 11 the guest order-id prefix.
        /// </summary>
        public DataSet ds_Districtlist
        {
            get
            {
                return ViewState["ds_Districtlist"] != null ? (DataSet)ViewState["ds_Districtlist"] : null;
            }
            set
            {
                ViewState["ds_Districtlist"] = value;
            }
        }
        /// <summary>
        /// Data for the chosen member, replaced by GetlinkDetails on each member choice. Table 0
        /// holds the member, 1 any earlier registration, 2 registration types with amounts, 3 rows
        /// keyed by registration type and 4 the order-id prefix. Only the member flow reads it, and
        /// it is null until a member is picked.
        /// </summary>
        public DataSet ds_details
        {
            get
            {
                return ViewState["ds_details"] != null ? (DataSet)ViewState["ds_details"] : null;

            }
            set
            {
                ViewState["ds_details"] = value;
            }
        }

        public int TransactionFlag
        {
            get
            {
                return ViewState["TransactionFlag"] != null ? (int)ViewState["TransactionFlag"] : 0;
            }
            set
            {
                ViewState["TransactionFlag"] = value;
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Adds TLS 1.1 and 1.2 to the process-wide protocol set and keeps any already enabled.
            // This comes before outgoing HTTPS calls such as the order request made in
            // btn_pay_Click.
            ServicePointManager.SecurityProtocol |=
                   SecurityProtocolType.Tls11 |
                   SecurityProtocolType.Tls12;
            // Setup runs only on the first request. Postbacks rely on ViewState for the DataSets
            // and ids, and on the controls' own state for the bound lists.
            if (!IsPostBack)
            {
                if (!Request.QueryString.AllKeys.Contains("WID"))
                {
                    btn_back.Visible = false;
                }
                WID = Request.QueryString["WID"];
                // Convert.ToInt32 gives 0 for a missing ID and throws FormatException for a
                // non-numeric one.
                PID = Convert.ToInt32(Request.QueryString["ID"]);
                BindDistrictlist(PID);
            }
        }
        /// <summary>
        /// Builds the whole form from the link's settings. Nothing is shown unless table 0 has a
        /// row. FormType in table 6 then picks the member flow, driven by the district, club and
        /// member lists, or the guest flow, which shows the personal section at once. Country
        /// lists, header content and the optional sections switched by table 5 are set after either
        /// flow.
        /// </summary>
        private void BindDistrictlist(int fk_payment_id)
        {
            // The placeholder goes in first so the list is never empty. The list is cleared and
            // rebound only if the designation switch is on further down.
            ddl_designation.Items.Insert(0, new ListItem("-Select-", "0"));
            ds_Districtlist = cls_event_v2.EventpaymentlinkDistrictlist(fk_payment_id);
            if (ds_Districtlist.Tables[0].Rows.Count > 0)
            {
                if (ds_Districtlist.Tables[6].Rows[0]["FormType"].ToString() == "0")
                {
                    if (ds_Districtlist.Tables[0].Rows.Count > 0)
                    {
                        // IsForAllDistricts of 1 lets the visitor pick a district first. Any other
                        // value hides that picker and loads clubs straight away with district 0.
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
                                // Club and member lists stay at the placeholder until a district
                                // and then a club are chosen.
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
                            // BindClublist may select a lone club and fill the member list itself,
                            // without a postback.
                            BindClublist(fk_payment_id, 0);

                        }
                    }

                    // Name and email are required in the member flow. Their values come from
                    // GetlinkDetails once a member is chosen.
                    RequiredFieldValidator12.Enabled = true;
                    div_membername.Visible = true;

                    // Hidden here, but the unconditional settings after the flow branch make the
                    // country-code and mobile sections visible again in both flows.
                    div_countrycode.Visible = false;
                    RequiredFieldValidator13.Enabled = true;

                    div_mobile.Visible = false;
                    div_Emailid.Visible = true;

                }
                else
                {
                    // Guest flow: with no member chosen, registration types and their amounts come
                    // from table 9. ddl_registrationtype_SelectedIndexChanged and btn_pay_Click
                    // read the same table.
                    if (ds_Districtlist.Tables[9].Rows.Count > 0)
                    {
                        ddl_registrationtype.DataSource = ds_Districtlist.Tables[9];
                        ddl_registrationtype.DataTextField = "registration_type";
                        ddl_registrationtype.DataValueField = "pk_registration_type_id";
                        ddl_registrationtype.DataBind();
                        ddl_registrationtype.Items.Insert(0, new ListItem("-Select-", "0"));
                    }
                    else
                    {
                        ddl_registrationtype.Items.Insert(0, new ListItem("-Select-", "0"));
                    }
                    txt_Mobilenumber.Visible = true;
                    txt_EmailID.Visible = true;
                    btn_pay.Visible = true;
                    txt_name.Enabled = true;

                    div_AllDistrict.Visible = false;
                    div_club.Visible = false;
                    div_member.Visible = false;
                    // Each hidden picker still gets its "0" placeholder. btn_pay_Click converts
                    // ddl_memberlist.SelectedValue with Convert.ToInt32, which would throw on the
                    // empty string an empty list returns.
                    ddl_district_list.Items.Insert(0, new ListItem("-Select-", "0"));
                    ddl_clublist.Items.Insert(0, new ListItem("-Select-", "0"));
                    ddl_memberlist.Items.Insert(0, new ListItem("-Select-", "0"));
                    div_personalDetails.Visible = true;
                    RequiredFieldValidator11.Enabled = false;
                    RequiredFieldValidator9.Enabled = false;
                    RequiredFieldValidator8.Enabled = false;

                    RequiredFieldValidator15.Enabled = true;
                    RequiredFieldValidator14.Enabled = true;
                    RequiredFieldValidator12.Enabled = true;
                    RequiredFieldValidator13.Enabled = true;
                    // Here div_form follows isform directly. In the member flow it waits for a
                    // member choice and reads Formflag.
                    if (ds_Districtlist.Tables[5].Rows[0]["isform"].ToString() == "1")
                    {
                        div_form.Visible = true;
                    }
                }

                // Both country lists are filled from table 3 and preselect id 1. btn_pay_Click
                // later looks up the personal list's chosen id in the same table to get its
                // dialling code.
                ddl_countrycode.DataSource = ds_Districtlist.Tables[3];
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


                if (ds_Districtlist.Tables[7].Rows.Count > 0)
                {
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

                // The column text is written unchanged as the CSS background-image value, so it
                // must already be valid CSS for that property.
                if (!string.IsNullOrWhiteSpace(ds_Districtlist.Tables[2].Rows[0]["Background_image"].ToString()))
                {
                    body_imagebackground.Style["background-image"] = ds_Districtlist.Tables[2].Rows[0]["Background_image"].ToString();
                }

                lbl_title.Text = ds_Districtlist.Tables[2].Rows[0]["Title"].ToString();
                lbl_description.Text = ds_Districtlist.Tables[2].Rows[0]["description"].ToString();
                // A blank event image hides the image control rather than rendering it with no
                // source.
                if (!string.IsNullOrWhiteSpace(ds_Districtlist.Tables[2].Rows[0]["purposeeventimage"].ToString()))
                {
                    img_photo.ImageUrl = ds_Districtlist.Tables[2].Rows[0]["purposeeventimage"].ToString();
                }
                else
                {
                    img_photo.Visible = false;
                }
                if (ds_Districtlist.Tables[4].Rows.Count > 0)
                {
                    ddl_tshirtsize.DataSource = ds_Districtlist.Tables[4];
                    ddl_tshirtsize.DataTextField = "tshirtsize";
                    ddl_tshirtsize.DataValueField = "Pk_tshirtsize_id";
                    ddl_tshirtsize.DataBind();
                    ddl_tshirtsize.Items.Insert(0, new ListItem("-Select-", "0"));
                }
                // Convert.ToInt32 requires isform to be numeric. The member flow shows the form
                // section only after a member is chosen, so the value is stored for that later
                // check.
                Formflag = Convert.ToInt32(ds_Districtlist.Tables[5].Rows[0]["isform"].ToString());
                // T-shirt size
                if (ds_Districtlist.Tables[5].Rows[0]["istshirtsize"].ToString() == "1")
                {
                    // Each table-5 switch is compared with the text "1". These checks only turn
                    // sections and validators on, so any other value leaves them in whatever state
                    // they already had.
                    div_tshirt.Visible = true;
                    RequiredFieldValidator1.Enabled = true;
                }
                //Food preference
                if (ds_Districtlist.Tables[5].Rows[0]["isfood"].ToString() == "1")
                {
                    div_food.Visible = true;
                    RequiredFieldValidator2.Enabled = true;
                }
                //Partner details
                if (ds_Districtlist.Tables[5].Rows[0]["ispartner"].ToString() == "1")
                {
                    div_partnerdet.Visible = true;
                }
                //Partner name
                if (ds_Districtlist.Tables[5].Rows[0]["ispartnername"].ToString() == "1")
                {
                    div_partnername.Visible = true;
                    RequiredFieldValidator3.Enabled = true;
                }
                // Partner mobile
                if (ds_Districtlist.Tables[5].Rows[0]["ispartnermobile"].ToString() == "1")
                {
                    div_partnercontrycode.Visible = true;
                    div_partnermobile.Visible = true;
                    RequiredFieldValidator7.Enabled = true;
                    RequiredFieldValidator4.Enabled = true;
                }
                //partner email ID
                if (ds_Districtlist.Tables[5].Rows[0]["ispartneremailid"].ToString() == "1")
                {
                    div_partneremail.Visible = true;
                    RequiredFieldValidator5.Enabled = true;
                    RegularExpressionValidator3.Enabled = true;
                }
                //partner gender
                if (ds_Districtlist.Tables[5].Rows[0]["ispartnergender"].ToString() == "1")
                {
                    div_partnergender.Visible = true;
                    RequiredFieldValidator6.Enabled = true;
                }
                //Remark
                if (ds_Districtlist.Tables[5].Rows[0]["isremartTitle"].ToString() == "1")
                {
                    // The remark label comes from the link settings and also builds the box's
                    // placeholder. For example, a title of "Blood group" gives "Enter Blood
                    // group". The two further remark boxes below work the same way with their own
                    // columns.
                    lbl_remartitle.Text = ds_Districtlist.Tables[5].Rows[0]["remartTitle"].ToString();
                    txt_remark.Attributes.Add("placeholder", "Enter " + ds_Districtlist.Tables[5].Rows[0]["remartTitle"].ToString());
                    div_remark.Visible = true;
                    RequiredFieldValidator10.Enabled = true;
                }
                if (ds_Districtlist.Tables[5].Rows[0]["isremart1Title"].ToString() == "1")
                {
                    lbl_remartitle1.Text = ds_Districtlist.Tables[5].Rows[0]["remart1Title"].ToString();
                    txt_remark1.Attributes.Add("placeholder", "Enter " + ds_Districtlist.Tables[5].Rows[0]["remart1Title"].ToString());
                    div_remark1.Visible = true;
                    RequiredFieldValidator18.Enabled = true;
                }
                if (ds_Districtlist.Tables[5].Rows[0]["isremart2Title"].ToString() == "1")
                {
                    lbl_remartitle2.Text = ds_Districtlist.Tables[5].Rows[0]["remart2Title"].ToString();
                    txt_remark2.Attributes.Add("placeholder", "Enter " + ds_Districtlist.Tables[5].Rows[0]["remart2Title"].ToString());
                    div_remark2.Visible = true;
                    RequiredFieldValidator19.Enabled = true;
                }
                //DESIGNATION
                if (ds_Districtlist.Tables[5].Rows[0]["ischeckDesignation"].ToString() == "1")
                {
                    lbl_designationtextname.Text = ds_Districtlist.Tables[5].Rows[0]["Designationlablingtext"].ToString();
                    div_designation.Visible = true;
                    RequiredFieldValidator20.Enabled = true;
                    // Replaces the lone placeholder with table 8's designations. GetlinkDetails
                    // later selects the saved fk_designation_id from this list.
                    ddl_designation.Items.Clear();
                    ddl_designation.DataSource = ds_Districtlist.Tables[8];
                    ddl_designation.DataTextField = "designation_name";
                    ddl_designation.DataValueField = "pk_eventpayment_designation_id";
                    ddl_designation.DataBind();
                    ddl_designation.Items.Insert(0, new ListItem("-Select-", "0"));
                }
                //Personal name
                if (ds_Districtlist.Tables[5].Rows[0]["isPersonalname"].ToString() == "1")
                {
                    div_membername.Visible = true;
                    RequiredFieldValidator12.Enabled = true;
                }

                //personal countrycode
                div_countrycode.Visible = true;
                // Country code, mobile and email are shown and required for every link, whatever
                // table 5 says.
                RequiredFieldValidator13.Enabled = true;
                //personal mobile
                div_mobile.Visible = true;
                RequiredFieldValidator16.Enabled = true;
                //personal email ID
                div_Emailid.Visible = true;
                RequiredFieldValidator17.Enabled = true;

                //Personal district number
                if (ds_Districtlist.Tables[5].Rows[0]["isPersonaldistrictnumber"].ToString() == "1")
                {
                    div_distnumber.Visible = true;
                    RequiredFieldValidator15.Enabled = true;
                }
                //Personal club name
                if (ds_Districtlist.Tables[5].Rows[0]["isPersonalclubname"].ToString() == "1")
                {
                    div_clubname.Visible = true;
                    RequiredFieldValidator14.Enabled = true;
                }


                // pnl_event replaces the no-data panel only when the link row exists. Otherwise
                // the visitor sees only pnl_nodata.
                pnl_event.Visible = true;
                pnl_nodata.Visible = false;
            }
            else
            {
                pnl_event.Visible = false;
                pnl_nodata.Visible = true;
            }
        }

        protected void ddl_district_list_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Choosing a district reloads its clubs, and going back to the placeholder empties
            // both lower lists. Either way HideAndClearData then hides the personal section, so
            // details of a member from another district never stay on screen.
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
        private void BindClublist(int pk_payment_id, int fk_district_master_id)
        {
            DataSet ds_clublist = cls_event_v2.EventpaymentlinkBindClublist_new(pk_payment_id, fk_district_master_id);
            // Zero clubs leaves the club and member lists as they were.
            if (ds_clublist.Tables[0].Rows.Count > 0)
            {
                // With several clubs the visitor must pick one, so the member list goes back to
                // its placeholder until then.
                if (ds_clublist.Tables[0].Rows.Count > 1)
                {
                    ddl_clublist.DataSource = ds_clublist.Tables[0];
                    ddl_clublist.DataTextField = "ClubName";
                    ddl_clublist.DataValueField = "pk_group_master_id";
                    ddl_clublist.DataBind();
                    ddl_clublist.Items.Insert(0, new ListItem("-Select-", "0"));
                    ddl_memberlist.Items.Clear();
                    ddl_memberlist.Items.Insert(0, new ListItem("-Select-", "0"));
                }
                else
                {
                    ddl_clublist.DataSource = ds_clublist.Tables[0];
                    ddl_clublist.DataTextField = "ClubName";
                    ddl_clublist.DataValueField = "pk_group_master_id";
                    ddl_clublist.DataBind();
                    ddl_clublist.Items.Insert(0, new ListItem("-Select-", "0"));
                    // With one club its picker is hidden and the club is chosen below, so a
                    // district with a single club goes straight to that club's member list.
                    div_club.Visible = false;
                    // if only one club exist than by deafult select this club
                    ddl_clublist.SelectedValue = ds_clublist.Tables[0].Rows[0]["pk_group_master_id"].ToString();
                    Bindmemberlistagainstlink(PID, Convert.ToInt32(ddl_clublist.SelectedValue));
                }
            }

        }

        protected void ddl_clublist_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Going back to the placeholder empties the member list, and HideAndClearData hides
            // the personal section until a member is picked.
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

        private void Bindmemberlistagainstlink(int pk_payment_id, int Filter_Fk_club_id)
        {
            DataSet ds_member = cls_event_v2.getEventpaymentlink_memberlist(pk_payment_id, Filter_Fk_club_id);
            // DataBind replaces the member list's items, so only the empty branch needs an
            // explicit Clear before adding the placeholder.
            if (ds_member.Tables[0].Rows.Count > 0)
            {
                ddl_memberlist.DataSource = ds_member.Tables[0];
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
        protected void ddl_memberlist_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Clearing first means two members' data never mix. The placeholder choice leaves
            // everything hidden, and a real member is refilled by GetlinkDetails.
            HideAndClearData();
            if (ddl_memberlist.SelectedValue == "0")
            {
                btn_pay.Visible = false;
                div_form.Visible = false;
                div_personalDetails.Visible = false;
                // Reset so btn_pay_Click cannot reuse the registration id of the member chosen
                // before.
                pk_memberpayment_id = 0;
                return;
            }
            else
            {
                div_personalDetails.Visible = true;

                if (Formflag == 1)
                {
                    div_form.Visible = true;
                }
                else
                {
                    div_form.Visible = false;
                }

                btn_pay.Visible = true;
                // The dropdown value is the member's profile id, which is used with PID to load
                // their details.
                GetlinkDetails(Convert.ToInt32(ddl_memberlist.SelectedValue));
            }

        }
        protected void ddl_registrationtype_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Shows the fee for the chosen type. The member flow reads ds_details table 2 loaded
            // for the chosen member, and the guest flow reads table 9. Both filter on the id and
            // take the first row, so choosing id 3 shows the Amount of the row whose
            // pk_registration_type_id is 3.
            if (ddl_registrationtype.SelectedValue != "0")
            {
                if (ds_Districtlist.Tables[6].Rows[0]["FormType"].ToString() == "0")
                {
                    DataView dv_registrationtype = ds_details.Tables[2].DefaultView;
                    dv_registrationtype.RowFilter = "pk_registration_type_id = " + ddl_registrationtype.SelectedValue;
                    DataTable result = dv_registrationtype.ToTable();

                    lbl_Amount.Text = result.Rows[0]["Amount"].ToString();
                }
                else
                {
                    DataView dv_registrationtype = ds_Districtlist.Tables[9].DefaultView;
                    dv_registrationtype.RowFilter = "pk_registration_type_id = " + ddl_registrationtype.SelectedValue;
                    DataTable result = dv_registrationtype.ToTable();
                    lbl_Amount.Text = result.Rows[0]["Amount"].ToString();
                }
            }
            else
            {
                // The placeholder shows a fee of zero.
                lbl_Amount.Text = "0";
            }
        }

        private void GetlinkDetails(int Fk_member_master_profile_id)
        {
            // Replaces ds_details for this member and link. btn_pay_Click and the
            // registration-type handler read what is stored here.
            ds_details = cls_event_v2.getEventpaymentlinkDetails(Fk_member_master_profile_id, PID);
            if (ds_details.Tables[0].Rows.Count > 0)
            {
                txt_name.Text = ds_details.Tables[0].Rows[0]["member_name"].ToString();
                ddl_personalcountrycode.SelectedValue = ds_details.Tables[0].Rows[0]["country_master_id"].ToString();
                txt_Mobilenumber.Text = ds_details.Tables[0].Rows[0]["member_mobile"].ToString();


                string memberMobile = ds_details.Tables[0].Rows[0]["member_mobile"].ToString();
                // Keeps at most the last four characters. "9876543210" shows as "******3210", and
                // a number of four or fewer characters such as "123" shows whole as "******123".
                string resultString = memberMobile.Length > 4 ? memberMobile.Substring(memberMobile.Length - 4) : memberMobile;

                lbl_mobilenumber.Text = "******" + resultString;
                // A member who already has a number cannot edit it: the box is shown only to a
                // member without one, who types it.
                txt_Mobilenumber.Visible = string.IsNullOrWhiteSpace(txt_Mobilenumber.Text);
                if (!string.IsNullOrWhiteSpace(txt_Mobilenumber.Text))
                {
                    txt_Mobilenumber.Enabled = false;
                }

                
                // A stored email is locked and shown only in masked form. Without one the visitor
                // types it.
                if (!string.IsNullOrWhiteSpace(ds_details.Tables[0].Rows[0]["member_emailid"].ToString()))
                {
                    txt_EmailID.Text = ds_details.Tables[0].Rows[0]["member_emailid"].ToString();
                    txt_EmailID.Enabled = false;
                    txt_EmailID.Visible = false;
                    lbl_EmailId.Visible = true;
                    string[] str = (ds_details.Tables[0].Rows[0]["member_emailid"].ToString()).Split('@');
                    string[] str1 = str[1].Split('.');
                    string result1 = AddAsteriskAfterEachCharacter(str[0]);
                    string result2 = AddAsteriskAfterEachCharacter(str1[0]) + "." + str1[1];
                    lbl_EmailId.Text = result1 + "@" + result2;
                }
                else
                {
                    txt_EmailID.Enabled = true;
                    txt_EmailID.Visible = true;
                    lbl_EmailId.Visible = false;
                }

                //personal countrycode
                div_countrycode.Visible = true;
                RequiredFieldValidator13.Enabled = true;

                //personal mobile
                div_mobile.Visible = true;
                RequiredFieldValidator16.Enabled = true;

                // An earlier registration for this member refills every saved choice and keeps its
                // id, so paying again passes that id to the save instead of 0.
                if (ds_details.Tables[1].Rows.Count > 0)
                {
                    // The registration list is rebound from table 2 at the end of this method.
                    // DropDownList keeps the value set here and applies it when that DataBind
                    // runs.
                    ddl_registrationtype.SelectedValue = ds_details.Tables[1].Rows[0]["fk_registration_type_id"].ToString();
                    pk_memberpayment_id = Convert.ToInt32(ds_details.Tables[1].Rows[0]["pk_memberpayment_id"].ToString());
                    ddl_tshirtsize.SelectedValue = ds_details.Tables[1].Rows[0]["fk_tshirtsize_id"].ToString();
                    ddl_foodpreference.SelectedValue = ds_details.Tables[1].Rows[0]["Fk_foodTypeId"].ToString();
                    txt_PartnerName.Text = ds_details.Tables[1].Rows[0]["partnername"].ToString();
                    // A stored partner country of 0 means none was chosen, so the default country
                    // 1 is shown instead.
                    if (ds_details.Tables[1].Rows[0]["Partnercountryid"].ToString() == "0")
                    {
                        ddl_countrycode.SelectedValue = "1";
                    }
                    else
                    {
                        ddl_countrycode.SelectedValue = ds_details.Tables[1].Rows[0]["Partnercountryid"].ToString();
                    }
                    txt_partnermobilenumber.Text = ds_details.Tables[1].Rows[0]["partnermobilenumber"].ToString();
                    txt_partneremailid.Text = ds_details.Tables[1].Rows[0]["partneremailid"].ToString();
                    ddl_partnergender.SelectedValue = ds_details.Tables[1].Rows[0]["partnergender"].ToString();
                    txt_remark.Text = ds_details.Tables[1].Rows[0]["remark"].ToString();
                    txt_remark1.Text = ds_details.Tables[1].Rows[0]["remark1"].ToString();
                    txt_remark2.Text = ds_details.Tables[1].Rows[0]["remark2"].ToString();
                    ddl_designation.SelectedValue = ds_details.Tables[1].Rows[0]["fk_designation_id"].ToString();

                    txt_DistrictNumber.Text = ds_details.Tables[1].Rows[0]["district_numberstr"].ToString();
                    txt_ClubName.Text = ds_details.Tables[1].Rows[0]["clubnamestr"].ToString();
                }
                else
                {
                    // With no earlier registration, every optional field is reset so nothing
                    // remains from a previously chosen member.
                    pk_memberpayment_id = 0;
                    ddl_tshirtsize.SelectedValue = "0";
                    ddl_foodpreference.SelectedValue = "0";
                    txt_PartnerName.Text = "";
                    ddl_countrycode.SelectedValue = "1";
                    txt_partnermobilenumber.Text = "";
                    txt_partneremailid.Text = "";
                    ddl_partnergender.SelectedValue = "0";
                    txt_remark.Text = "";
                    txt_remark1.Text = "";
                    txt_remark2.Text = "";
                    ddl_designation.SelectedValue = "0";
                    txt_DistrictNumber.Text = "";
                    txt_ClubName.Text = "";
                }
            }
            else
            {
                // With no member row the id is cleared and the pay button hidden, so payment
                // cannot go ahead for this choice.
                pk_memberpayment_id = 0;
                btn_pay.Visible = false;
            }
            // Bound in every case, because in the member flow the registration types and their
            // fees come from ds_details, not from the first-load data.
            if (ds_details.Tables[2].Rows.Count > 0)
            {
                ddl_registrationtype.DataSource = ds_details.Tables[2];
                ddl_registrationtype.DataTextField = "registration_type";
                ddl_registrationtype.DataValueField = "pk_registration_type_id";
                ddl_registrationtype.DataBind();
                ddl_registrationtype.Items.Insert(0, new ListItem("-Select-", "0"));
            }
            else
            {
                ddl_registrationtype.Items.Insert(0, new ListItem("-Select-", "0"));
            }
        }

        /// <summary>
        /// Keeps the first character and turns each later one into "*", since count is 1 only on
        /// the first pass. "mail" becomes "m***", a one-letter input comes back unchanged and an
        /// empty input gives "".
        /// </summary>
        static string AddAsteriskAfterEachCharacter(string input)
        {
            string result = "";
            int count = 1;
            string[] strArray = input.Select(c => c.ToString()).ToArray();
            for (int i = 0; i < strArray.Length; i++)
            {
                if (count != 1)
                {
                    strArray[i] = "*";
                }
                result = result + strArray[i];
                count++;
            }
            return result;
        }
        static string AddAsteriskAfterEachCharacterNouse(string input)
        {
            string result = "";
            int count = 1;
            string[] strArray = input.Select(c => c.ToString()).ToArray();
            for (int i = 0; i < strArray.Length; i++)
            {
                if (count % 2 == 0)
                {
                    strArray[i] = "*";
                }
                result = result + strArray[i];
                count++;
            }
            return result;
        }
        /// <summary>
        /// Resets the contact and partner fields and hides the pay button, the form and the
        /// personal section. Remark, designation, district-number and club-name boxes are not
        /// touched here. GetlinkDetails sets each of them when a member row is found.
        /// </summary>
        private void HideAndClearData()
        {
            txt_name.Text = "";
            txt_Mobilenumber.Text = "";
            // Undoes the lock GetlinkDetails puts on a stored number, so the next member without
            // one can type it.
            txt_Mobilenumber.Enabled = true;
            txt_EmailID.Text = "";

            ddl_tshirtsize.SelectedValue = "0";
            ddl_foodpreference.SelectedValue = "0";
            txt_PartnerName.Text = "";
            txt_partnermobilenumber.Text = "";
            txt_partneremailid.Text = "";
            ddl_partnergender.SelectedValue = "0";
            // Partner country goes back to the default id 1, the same fallback GetlinkDetails
            // uses.
            ddl_countrycode.SelectedValue = "1";

            btn_pay.Visible = false;
            div_form.Visible = false;
            div_personalDetails.Visible = false;
        }

        protected void btn_back_Click(object sender, EventArgs e)
        {
            // Passing false for endResponse lets the request finish normally instead of ending it
            // with a ThreadAbortException.
            Response.Redirect("weblink.aspx?WID=" + WID, false);
        }

        protected void btn_pay_Click(object sender, EventArgs e)
        {
            // Page.IsValid reflects only the validators switched on during setup for this link's
            // sections.
            if (Page.IsValid)
            {
                // Finds the dialling code for the chosen personal country in table 3 and prefixes
                // it to the typed number. The 13-character checks below are made on this combined
                // text.
                DataView dv_personalcountry = ds_Districtlist.Tables[3].DefaultView;
                dv_personalcountry.RowFilter = " country_master_id = " + ddl_personalcountrycode.SelectedValue;
                DataTable PersonelCountryDT = dv_personalcountry.ToTable();

                string CompleteMobileNumber = PersonelCountryDT.Rows[0]["country_code"].ToString() + txt_Mobilenumber.Text;

                string Eorder_id = "";
                string CustomerName = "";
                string CustomerPhone = "";
                string CustomerEmail = "";

                string payment_form = "";
                DataTable resultamount;
                DataTable resultAddtionaldist;
                // By FormType, the prefix, fee and per-type rows come either from the member
                // flow's ds_details or from the guest flow's first-load tables.
                if (ds_Districtlist.Tables[6].Rows[0]["FormType"].ToString() == "0")
                {
                    // The order id is the prefix plus a timestamp. "ddMMyyyyhhmmssffffffftt" gives
                    // 21 digits on a 12-hour clock, seven of them fractions of a second, followed
                    // by the current culture's AM/PM designator.
                    Eorder_id = ds_details.Tables[4].Rows[0]["OrderID"].ToString() + System.DateTime.Now.ToString("ddMMyyyyhhmmssffffffftt");

                    DataView dv_registrationtype = ds_details.Tables[2].DefaultView;
                    dv_registrationtype.RowFilter = "pk_registration_type_id = " + ddl_registrationtype.SelectedValue;
                    resultamount = dv_registrationtype.ToTable();

                    // Rows of table 3 for the chosen registration type go to Create_order with the
                    // fee. If none match, an empty table is passed.
                    DataView dv_additionaldist = ds_details.Tables[3].DefaultView;
                    dv_additionaldist.RowFilter = " fk_registration_type_id = " + ddl_registrationtype.SelectedValue;
                    resultAddtionaldist = dv_additionaldist.ToTable();
                }
                else
                {
                    Eorder_id = ds_Districtlist.Tables[11].Rows[0]["OrderID"].ToString() + System.DateTime.Now.ToString("ddMMyyyyhhmmssffffffftt");
                    DataView dv_registrationtype = ds_Districtlist.Tables[9].DefaultView;
                    dv_registrationtype.RowFilter = "pk_registration_type_id = " + ddl_registrationtype.SelectedValue;
                    resultamount = dv_registrationtype.ToTable();

                    DataView dv_additionaldist = ds_Districtlist.Tables[10].DefaultView;
                    dv_additionaldist.RowFilter = " fk_registration_type_id = " + ddl_registrationtype.SelectedValue;
                    resultAddtionaldist = dv_additionaldist.ToTable();
                }

                // Saves the form before any gateway call. The fee and order id sent in the order
                // are the ones stored here, and the returned p_pk_memberpayment_out_id links the
                // later order record and the return URL to this row.
                DataSet ds_memberpayment = cls_event_v2.AddupdateEventPaymentlinkMemberdetails(pk_memberpayment_id, PID, Convert.ToInt32(ddl_memberlist.SelectedValue), txt_name.Text,
                    Convert.ToInt32(ddl_personalcountrycode.SelectedValue), txt_Mobilenumber.Text, txt_EmailID.Text, Convert.ToInt32(ddl_tshirtsize.SelectedValue), Convert.ToInt32(ddl_foodpreference.SelectedValue),
                    txt_PartnerName.Text, Convert.ToInt32(ddl_countrycode.SelectedValue), txt_partnermobilenumber.Text, txt_partneremailid.Text, ddl_partnergender.SelectedValue, txt_remark.Text,
                    txt_DistrictNumber.Text, txt_ClubName.Text, Convert.ToDecimal(resultamount.Rows[0]["Amount"].ToString()),
                    txt_remark1.Text, txt_remark2.Text, Convert.ToInt32(ddl_designation.SelectedValue), Eorder_id, Convert.ToInt32(ddl_registrationtype.SelectedValue));
                if (ds_memberpayment.Tables[0].Rows.Count > 0)
                {
                    // payment_form is 20 characters from GlobalFuns.CreateRandomCustomerID
                    // followed by the same timestamp format, and it is passed to Create_order.
                    payment_form = GlobalFuns.CreateRandomCustomerID(20) + System.DateTime.Now.ToString("ddMMyyyyhhmmssffffffftt");
                    if (ds_Districtlist.Tables[6].Rows[0]["FormType"].ToString() == "0")
                    {
                        // In the member flow a stored full number is used only when it has exactly
                        // 13 characters. A stored number of any other length leaves CustomerPhone
                        // empty and does not fall back to the typed one.
                        if (!string.IsNullOrWhiteSpace(ds_details.Tables[0].Rows[0]["MobileNumberwithCountryCode"].ToString()))
                        {
                            if (ds_details.Tables[0].Rows[0]["MobileNumberwithCountryCode"].ToString().Length == 13)
                            {
                                CustomerPhone = ds_details.Tables[0].Rows[0]["MobileNumberwithCountryCode"].ToString();
                            }
                        }
                        else if (CompleteMobileNumber.Length == 13)
                        {
                            // A member with no stored number typed one: it is sent by the same rule.
                            CustomerPhone = CompleteMobileNumber;
                        }

                        if (!string.IsNullOrWhiteSpace(ds_details.Tables[0].Rows[0]["member_emailid"].ToString()))
                        {
                            CustomerEmail = ds_details.Tables[0].Rows[0]["member_emailid"].ToString();
                        }
                        // The name sent is the chosen member's list text, not the editable name
                        // box.
                        CustomerName = ddl_memberlist.SelectedItem.Text;
                    }
                    else
                    {
                        // The guest number gets the picked country's code. Only a number that
                        // reaches 13 characters with it is sent, so "9876543210" with India
                        // gives "+919876543210". Other lengths leave CustomerPhone empty.
                        if (CompleteMobileNumber.Length == 13)
                        {
                            CustomerPhone = CompleteMobileNumber;
                        }

                        if (!string.IsNullOrWhiteSpace(txt_EmailID.Text))
                        {
                            CustomerEmail = txt_EmailID.Text;
                        }
                        // Guests are named from the name box.
                        CustomerName = txt_name.Text;
                    }

                    // Only a positive out id from the save leads to an order. Anything else ends
                    // in the generic alert.
                    if (Convert.ToInt32(ds_memberpayment.Tables[0].Rows[0]["p_pk_memberpayment_out_id"]) > 0)
                    {
                        // The return address is the configured base URL plus the thank-you page,
                        // with the order id and the saved row id in the query string.
                        string Url = ConfigurationManager.AppSettings["Weblink_redirectURL"].ToString() + "event_thank_you_v2.aspx?order_id=" + Eorder_id + "&fk_memberpayment_id=" + Convert.ToInt32(ds_memberpayment.Tables[0].Rows[0]["p_pk_memberpayment_out_id"]).ToString();
                        string webhookURL = "https://webhook.paymentsite.example/Cashfree/Event_Paymentlink_V2.php";

                        // Create_order returns either an Order or an ApplicationError text. The
                        // amount sent is the same fee saved above.
                        cls_event_v2.Root result = cls_event_v2.Create_order(ConfigurationManager.AppSettings["CashfreeURL"].ToString(), "orders", payment_form, CustomerPhone, CustomerEmail, CustomerName,
                             Convert.ToDecimal(resultamount.Rows[0]["Amount"].ToString()), Eorder_id, resultAddtionaldist, Url, webhookURL);
                        if (result.Order != null)
                        {
                            // Stores the created order against the saved row. The row returned
                            // carries the payment session id the browser needs.
                            DataSet resultPayment = cls_event_v2.Update_EventPaymentlink_PaymentDetails(result.Order, Convert.ToInt32(ds_memberpayment.Tables[0].Rows[0]["p_pk_memberpayment_out_id"]));

                            if (resultPayment.Tables[0].Rows.Count > 0)
                            {
                                if ((Convert.ToInt32(resultPayment.Tables[0].Rows[0]["pk_memberpayment_id"]) > 0) && !string.IsNullOrWhiteSpace(resultPayment.Tables[0].Rows[0]["pk_memberpayment_id"].ToString()))
                                {
                                    if (!string.IsNullOrWhiteSpace(resultPayment.Tables[0].Rows[0]["o_payment_session_id"].ToString()))
                                    {
                                        // The session id and environment go into hidden fields. A
                                        // cashfree_XEnvironment setting of exactly "SANDBOX"
                                        // selects sandbox, and any other value selects production.
                                        hdn_session_id.Value = resultPayment.Tables[0].Rows[0]["o_payment_session_id"].ToString();
                                        if (ConfigurationManager.AppSettings["cashfree_XEnvironment"].ToString() == "SANDBOX")
                                        {
                                            hdn_XEnvironment.Value = "sandbox";
                                        }
                                        else
                                        {
                                            hdn_XEnvironment.Value = "production";
                                        }
                                        // openPay() is registered under a fresh Guid key, so it is
                                        // never merged with another script and runs once the page
                                        // loads in the browser.
                                        ScriptManager.RegisterStartupScript(this, this.GetType(), Guid.NewGuid().ToString(), "openPay();", true);
                                    }
                                    else
                                    {
                                        // Each failure branch registers the same generic alert
                                        // under the key "alert", so at most one such alert script
                                        // goes out per response.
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
                            // The gateway's ApplicationError text goes into the alert, encoded for
                            // the script string.
                            ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "alert", "alert('" + HttpUtility.JavaScriptStringEncode(result.ApplicationError) + ".');", true);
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
                // Reached when any enabled validator failed. The page is posted back with the same
                // generic alert.
                ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "alert", "alert('Failed.');", true);
            }
        }
    }
}
