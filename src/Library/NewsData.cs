/*
 * Builds admin view data from database queries filtered by the portal ID: a flat author menu table
 * that mixes group header rows and author rows, and a check-box tree of news categories.
 * GetAuthorMenuScheme filters authors in memory, lists ungrouped authors first, then puts each
 * group's authors under its header. CategoryHelper starts at the root categories and recurses down
 * by parent ID.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web.UI.WebControls;
using EvriRen.Modules.LanraVexNews.CustomFields;

namespace EvriRen.Modules.LanraVexNews
{
    /// <summary>
    /// The news module's authors and author groups.
    /// </summary>
    public class NewsDataDB
    {
        /// <summary>
        /// Authors without a group, then each group (GroupID, GroupName) followed by its authors (UserID, DisplayName).
        /// </summary>
        public static DataSet GetAuthorMenuScheme(int portalId, int moduleId, bool filterFlag, bool groupFlag, int selectedId, List<int> idFilter)
        {
            DataTable authors = CustomFieldsDB.Query("SELECT UserID, DisplayName, GroupID FROM LanraVexNews_Authors WHERE PortalID = @p0 ORDER BY DisplayName", portalId).Tables[0];
            DataTable groups = CustomFieldsDB.Query("SELECT GroupID, GroupName FROM LanraVexNews_AuthorGroups WHERE PortalID = @p0 ORDER BY GroupName", portalId).Tables[0];

            var scheme = new DataTable();
            // Columns added by name alone are string columns, so every value is stored as text and
            // nulls become DBNull.
            scheme.Columns.Add("GroupID");
            scheme.Columns.Add("GroupName");
            scheme.Columns.Add("UserID");
            scheme.Columns.Add("DisplayName");

            // When filterFlag is set, idFilter must not be null, and only authors whose UserID it
            // contains are kept for both the ungrouped and grouped parts.
            var shown = authors.Rows.Cast<DataRow>().Where(a => !filterFlag || idFilter.Contains(System.Convert.ToInt32(a["UserID"]))).ToList();
            // Without grouping, every kept author is listed here. With grouping, only authors
            // whose GroupID is null are listed. Example: A in group 5 and B with no group give B,
            // then header 5, then A.
            foreach (DataRow author in shown.Where(a => !groupFlag || a["GroupID"] == System.DBNull.Value))
                scheme.Rows.Add(null, null, author["UserID"], author["DisplayName"]);
            if (groupFlag)
            {
                foreach (DataRow group in groups.Rows)
                {
                    // Header rows leave UserID and DisplayName empty and author rows leave GroupID
                    // and GroupName empty, which is how a reader tells them apart.
                    scheme.Rows.Add(group["GroupID"], group["GroupName"], null, null);
                    // IDs are compared as strings. When grouping, an author whose GroupID names no
                    // group of this portal appears nowhere.
                    foreach (DataRow author in shown.Where(a => a["GroupID"].ToString() == group["GroupID"].ToString()))
                        scheme.Rows.Add(null, null, author["UserID"], author["DisplayName"]);
                }
            }
            var data = new DataSet();
            data.Tables.Add(scheme);
            return data;
        }
    }

    namespace Categories
    {
        public class CategoryHelper
        {
            /// <summary>Fills the tree with the portal's news categories, nested as stored, each with a check box</summary>
            public static void CreateCategoryTreeView(TreeView treeView, int portalId)
            {
                treeView.Nodes.Clear();
                DataTable categories = CustomFieldsDB.Query("SELECT CategoryID, ParentCategoryID, Title FROM LanraVexNews_Categories WHERE PortalID = @p0 ORDER BY Position, Title", portalId).Tables[0];
                // Root categories are those whose ParentCategoryID is DBNull, because
                // DBNull.ToString() gives the empty string passed here.
                AddCategories(treeView.Nodes, categories, "");
            }

            private static void AddCategories(TreeNodeCollection nodes, DataTable categories, string parentId)
            {
                // Each level rescans the whole table, keeping the query's Position then Title
                // order. A category whose parent is not among the rows is never shown.
                foreach (DataRow row in categories.Rows.Cast<DataRow>().Where(r => r["ParentCategoryID"].ToString() == parentId))
                {
                    // The node value is the CategoryID text. SelectAction None makes the title
                    // inert, so only the check box reacts.
                    var node = new TreeNode(row["Title"].ToString(), row["CategoryID"].ToString()) { ShowCheckBox = true, SelectAction = TreeNodeSelectAction.None };
                    nodes.Add(node);
                    AddCategories(node.ChildNodes, categories, row["CategoryID"].ToString());
                }
            }
        }
    }
}
