/*
 * Builds a weblink detail page on first load from a two-table data set looked up by the CID
 * query-string value. The first row of the first table fills the heading, description, optional
 * HTML block and optional embedded PDF, and the second table feeds the child-link repeater. PDF
 * and logo URLs are built from the BaseUrl setting plus a per-group documents folder.
 */
using System;
using System.Configuration;

namespace TouchBaseWebSite
{
    
    public partial class weblinkchild : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs only on first load, so postbacks reuse the state the controls already hold.
            if (!IsPostBack)
            {

                // Loading Child Weblinks
                var ch1 = TouchBase.Library.RotaryIndia_BO.cls_Master.getweblinkchild2(Convert.ToInt32(Request.QueryString["CID"].ToString()));
                // With no row in the first table nothing is set, and the child table is skipped as
                // well.
                if (ch1.Tables[0].Rows.Count > 0)
                {
                    lbl_mainheading.Text = Server.HtmlEncode(ch1.Tables[0].Rows[0]["Title"].ToString());
                    ltrl_categorydescrition.Text = ch1.Tables[0].Rows[0]["aboutchildweblink"].ToString();
                    lbl_aboutheading.Text = "About " + Server.HtmlEncode(ch1.Tables[0].Rows[0]["Title"].ToString()) + "";
                    if (!string.IsNullOrWhiteSpace(ch1.Tables[0].Rows[0]["htmlcode"].ToString()))
                    {
                        ltrl_htmlcode.Text = ch1.Tables[0].Rows[0]["htmlcode"].ToString();
                        pnl_htmlcode.Visible = true;
                    }
                    if (!string.IsNullOrWhiteSpace(ch1.Tables[0].Rows[0]["pdffile"].ToString()))
                    {
                        // Both {0} placeholders take the same encoded URL, and the text inside the
                        // object tag shows only when the browser cannot render the PDF inline.
                        string divContainerObject =
                            "<object data=\"{0}\" type=\"application/pdf\" width=\"100%\" height=\"1000px\">";
                        divContainerObject += "If you are unable to view file, you can download from <a href = \"{0}\">here</a>";
                        divContainerObject +=
                            " or download <a target = \"_blank\" href = \"http://get.adobe.com/reader/\">Adobe PDF Reader</a> to view the file.";
                        divContainerObject += "</object>";
                        // BaseUrl needs a trailing slash because paths are appended directly; for
                        // example, group 7 and a.pdf give BaseUrl +
                        // Documents/Weblink/Group7/a.pdf.
                        ltEmbed.Text = string.Format(divContainerObject,
                            Server.HtmlEncode(ResolveUrl(ConfigurationManager.AppSettings["BaseUrl"].ToString()
                            + "Documents/Weblink/Group" + ch1.Tables[0].Rows[0]["fk_group_master_id"].ToString() + "/" + ch1.Tables[0].Rows[0]["pdffile"].ToString())));
                        pnl_pdf.Visible = true;
                    }

                    // For Child Title Link
                    if (ch1.Tables[1].Rows.Count > 0)
                    {
                        foreach (System.Data.DataRow childitem in ch1.Tables[1].Rows)

                        {
                            if (!string.IsNullOrWhiteSpace(childitem["logo_image"].ToString()))
                            {
                                // Logo cells are overwritten in place with a full URL before the
                                // repeater binds them.
                                childitem["logo_image"] = ConfigurationManager.AppSettings["BaseUrl"].ToString()
                                    + "Documents/Weblink/Group" + childitem["fk_group_master_id"].ToString()+ "/" + childitem["logo_image"].ToString();
                            }
                            else {
                                // Rows without a logo get the shared placeholder image.
                                childitem["logo_image"] = ConfigurationManager.AppSettings["BaseUrl"].ToString()
                                 + "Images/noimg.png";
                            }
                        }
                        rptr_child1.DataSource = ch1.Tables[1];
                        rptr_child1.DataBind();
                    }
                }
            }
        }
    }
}
