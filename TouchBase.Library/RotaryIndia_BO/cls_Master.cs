/*
 * Reads the web link pages' content as a tree. A web link sits in tbl_weblink and its children in
 * tbl_weblink_child, where a NULL fk_parent_child_id marks a top-level child and a set one points
 * to the parent child. Each method returns the node itself plus its direct children, so a page
 * walks down one level per call.
 */
using System.Data;
using MySql.Data.MySqlClient;
using TouchBase.Library.Utilities;

namespace TouchBase.Library.RotaryIndia_BO
{
    public partial class cls_Master
    {
        // weblink.aspx: table 0 = the web link, table 1 = its sub-links (top level children).
        public static DataSet getweblinkchild1(int ID)
        {
            // An unknown ID gives two empty tables. Each child's fk_group_master_id comes from its
            // web link through the join.
            return GlobalVars.ExecuteDataSet(
                "SELECT pk_weblink_id, fk_group_master_id, link_title, aboutweblink, weblinkbanners, link_description, " +
                "isPdf, link_url, PdffileName, Mainbtntext, youtubelink FROM tbl_weblink WHERE pk_weblink_id = @ID;" +
                "SELECT c.pk_weblink_child_id, c.Title, c.logo_image, w.fk_group_master_id FROM tbl_weblink_child c " +
                "JOIN tbl_weblink w ON w.pk_weblink_id = c.fk_weblink_id " +
                "WHERE c.fk_weblink_id = @ID AND c.fk_parent_child_id IS NULL ORDER BY c.pk_weblink_child_id;",
                new MySqlParameter("@ID", ID));
        }

        // weblinkchild.aspx: table 0 = the sub-link, table 1 = its own links (its children).
        public static DataSet getweblinkchild2(int CID)
        {
            // Table 1 holds only the direct children of CID; their own children need another call
            // with their id.
            return GlobalVars.ExecuteDataSet(
                "SELECT c.pk_weblink_child_id, c.Title, c.aboutchildweblink, c.htmlcode, c.pdffile, w.fk_group_master_id " +
                "FROM tbl_weblink_child c JOIN tbl_weblink w ON w.pk_weblink_id = c.fk_weblink_id " +
                "WHERE c.pk_weblink_child_id = @CID;" +
                "SELECT c.pk_weblink_child_id, c.Title, c.logo_image, w.fk_group_master_id FROM tbl_weblink_child c " +
                "JOIN tbl_weblink w ON w.pk_weblink_id = c.fk_weblink_id " +
                "WHERE c.fk_parent_child_id = @CID ORDER BY c.pk_weblink_child_id;",
                new MySqlParameter("@CID", CID));
        }
    }
}
