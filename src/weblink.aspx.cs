/*
 * Shows one web link page chosen by the ID or WID query value, using the two tables from
 * cls_Master.getweblinkchild1. The first table's first row fills the heading, description, banner,
 * optional HTML block, main button and YouTube embed. The second table lists child links, whose
 * logo values are rewritten into full URLs before being bound to the repeater. An empty first
 * table shows only the no-data panel.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using TouchBase.Library.ValvaVio_BO;
using System.Data.SqlClient;
using TouchBase.Library.Utilities;
using TouchBase.Library.RotaryIndia_BO;
using System.Configuration;



namespace TouchBaseWebSite
{
    public partial class weblink : System.Web.UI.Page
    {
        public Int32 ID
        {
            get
            {
                if (ViewState["ID"] != null)
                {
                    return (Int32)ViewState["ID"];
                }
                return 0;
            }
            set
            {
                ViewState["ID"] = value;
            }
        }

        protected void Page_Load(Object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // ID takes precedence over WID. If neither is present, calling ToString on null
                // throws NullReferenceException, and a non-numeric value makes Convert.ToInt32
                // throw FormatException.
                ID = Convert.ToInt32((Request.QueryString["ID"] ?? Request.QueryString["WID"]).ToString());
                DataSet ds = cls_Master.getweblinkchild1(ID);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    pnl_event.Visible = true;
                    pnl_nodata.Visible = false;
                    this.lbl_mainheading.Text = Convert.ToString(ds.Tables[0].Rows[0]["link_title"]);
                    // The description literal is hidden when blank rather than rendered empty.
                    if (!String.IsNullOrWhiteSpace(Convert.ToString(ds.Tables[0].Rows[0]["aboutweblink"])))
                    {
                        this.ltrl_categorydescrition.Text = Convert.ToString(ds.Tables[0].Rows[0]["aboutweblink"]);
                    }
                    else {
                        ltrl_categorydescrition.Visible = false;
                    }
                    if (!String.IsNullOrWhiteSpace(Convert.ToString(ds.Tables[0].Rows[0]["weblinkbanners"])))
                    {
                        // The banner URL is imgPath plus "Documents/Weblink/Group", then the group
                        // id, a slash and the file name; group 7 with "a.jpg" ends in
                        // "Group7/a.jpg". The PDF and logo links below use BaseUrl instead.
                        this.img_weblinkbaners.ImageUrl = ConfigurationManager.AppSettings["imgPath"].ToString() + "Documents/Weblink/Group" + ds.Tables[0].Rows[0]["fk_group_master_id"] + "/" + ds.Tables[0].Rows[0]["weblinkbanners"];
                    }
                    else
                    {
                        this.img_weblinkbaners.Visible = false;
                    }
                    lbl_aboutheading.Text = "About " + Convert.ToString(ds.Tables[0].Rows[0]["link_title"]);
                    // pnl_htmlcode is only ever switched on here; with a blank description it
                    // keeps the visibility set in the markup.
                    if (!String.IsNullOrWhiteSpace(Convert.ToString(ds.Tables[0].Rows[0]["link_description"])))
                    {
                        this.ltrl_htmlcode.Text = Convert.ToString(ds.Tables[0].Rows[0]["link_description"]);
                        pnl_htmlcode.Visible = true;
                    }

                    // isPdf is compared as text. "0" hides the button. "1" appends "&WID=" and the
                    // id to link_url, so link_url must already carry a query string:
                    // "page.aspx?x=1" becomes "page.aspx?x=1&WID=5". "2" links to PdffileName in
                    // the group folder under BaseUrl. Any other value, including empty, uses
                    // link_url unchanged.
                    if (Convert.ToString(ds.Tables[0].Rows[0]["isPdf"]) == "0")
                    {
                        href_mainbtntext.Visible = false;
                    }
                    else if (Convert.ToString(ds.Tables[0].Rows[0]["isPdf"]) == "1")
                    {
                        href_mainbtntext.Visible = true;
                        href_mainbtntext.HRef = Convert.ToString(ds.Tables[0].Rows[0]["link_url"]) + "&WID="+ ID +"";
                    }
                    else if(Convert.ToString(ds.Tables[0].Rows[0]["isPdf"]) == "2")
                    {
                        href_mainbtntext.Visible = true;
                        href_mainbtntext.HRef = ConfigurationManager.AppSettings["BaseUrl"].ToString() + @"Documents/Weblink/Group" + ds.Tables[0].Rows[0]["fk_group_master_id"] + "/" + ds.Tables[0].Rows[0]["PdffileName"];
                    }
                    else
                    {
                        href_mainbtntext.Visible = true;
                        href_mainbtntext.HRef = Convert.ToString(ds.Tables[0].Rows[0]["link_url"]);
                    }
                    // The label text is set even when the button is hidden.
                    this.lbl_mainbtntext.Text = Convert.ToString(ds.Tables[0].Rows[0]["Mainbtntext"]);
                    if (!String.IsNullOrWhiteSpace(Convert.ToString(ds.Tables[0].Rows[0]["youtubelink"])))
                    {

                        // The stored value goes straight into the embed's src, so it must be a URL
                        // the browser can load in a frame.
                        youtube_viewer.Attributes["src"] = Convert.ToString(ds.Tables[0].Rows[0]["youtubelink"]);
                        pnl_youtube.Visible = true;
                    }
                    // Requires the data set to contain a second table. Each logo_image is replaced
                    // in place before binding, so the repeater sees full URLs; a blank logo
                    // becomes the noimg.png placeholder under BaseUrl.
                    if (ds.Tables[1].Rows.Count > 0)
                    {
                        foreach (DataRow row in ds.Tables[1].Rows)
                        {
                            if (!String.IsNullOrWhiteSpace(Convert.ToString(row["logo_image"])))
                            {
                                row["logo_image"] = ConfigurationManager.AppSettings["BaseUrl"].ToString() + @"Documents/Weblink/Group" + row["fk_group_master_id"] + "/" + row["logo_image"];
                            }
                            else {
                                row["logo_image"] = ConfigurationManager.AppSettings["BaseUrl"].ToString() + "Images/noimg.png";
                            }
                        }
                        rptr_child1.DataSource = ds.Tables[1];
                        rptr_child1.DataBind();
                        div_sublinks.Visible = true;
                    }
                    else
                    {
                        div_sublinks.Visible = false;
                    }
                }
                else
                {
                    pnl_event.Visible = false;
                    pnl_nodata.Visible = true;
                }
            }
        }

    }
}
