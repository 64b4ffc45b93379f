/*
 * Removes an order-by entry from a sort list and returns its field to the available-fields
 * dropdown, which is kept sorted by text. Invalid or missing selections only set an information
 * message. While the page is not editable, each unloading update panel is registered with the
 * page's ScriptManager through a non-public interface method found by reflection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.Script.Serialization;
using System.ComponentModel;


using EvriRen.Modules.LanraVexnews.Library;

namespace EvriRen.Modules.LanraVexNews.CustomFields.Administration
{
    public partial class CustomFieldsManager : AdminModuleBase
    {
        [DefaultValue(PageType.Add)]
        private enum PageType
        {
            Add = 0,
            Edit = 1,
            Single = 2
        }

        #region Conditional Update Panel Support

        protected void btnRemoveSortFields_Click(object sender, EventArgs e)
        {

            // A SelectedIndex of -1 means nothing is selected.
            if (listSortFields.SelectedIndex == -1)
            {
                lblInfoAddOrderBy.CssClass = CSSClass.InformationText;
                lblInfoAddOrderBy.Text = "Please select order by field to remove.";
                return;
            }

            if (listSortFields.SelectedValue.Contains("|") == false)
            {
                lblInfoAddOrderBy.CssClass = CSSClass.InformationText;
                lblInfoAddOrderBy.Text = "Order by selection is invalid.";
                return;
            }

            // RemoveEmptyEntries means a value such as "A|" yields one element and is rejected,
            // while "A|B" gives ["A","B"].
            string[] arg = listSortFields.SelectedValue.Split("|".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            if (arg.Length != 2)
            {
                lblInfoAddOrderBy.CssClass = CSSClass.InformationText;
                lblInfoAddOrderBy.Text = "Order by selection is invalid.";
                return;
            }

            // The field is re-added only if the dropdown lacks it, so it is never listed twice.
            if (ddlSortFieldBy.Items.FindByValue(arg[0]) == null)
            {
                List<ListItem> lst = new List<ListItem>();
                // The bracketed second part is stripped from the text, so "Name [B]" with arg[1]
                // "B" becomes "Name " with its trailing space kept.
                lst.Add(new ListItem(listSortFields.SelectedItem.Text.Replace("[" + arg[1] + "]", ""), arg[0]));

                foreach (ListItem li in ddlSortFieldBy.Items)
                {
                    lst.Add(li);
                }

                lst.Sort(delegate(ListItem p1, ListItem p2)
                {
                    return string.Compare(p1.Text, p2.Text);
                });

                // Clearing before binding replaces the old items instead of appending to them.
                ddlSortFieldBy.Items.Clear();
                ddlSortFieldBy.DataSource = lst;
                ddlSortFieldBy.DataTextField = "Text";
                ddlSortFieldBy.DataValueField = "Value";
                ddlSortFieldBy.DataBind();
            }

            // Removal comes last because SelectedItem is read above.
            listSortFields.Items.Remove(listSortFields.SelectedItem);

        }

        protected void UpdatePanel_Unload(object sender, EventArgs e)
        {
            if (!IsEditable)
            {
                // The method is an explicit interface implementation, so it is matched by its full
                // name, and First throws if no match exists.
                System.Reflection.MethodInfo mi = typeof (ScriptManager).GetMethods(System.Reflection.BindingFlags.NonPublic
                    | System.Reflection.BindingFlags.Instance).Where(m => m.Name.Equals("System.Web.UI.IScriptManagerInternal.RegisterUpdatePanel")).First();
                mi.Invoke(ScriptManager.GetCurrent(this.Page), new object[] { sender as UpdatePanel });
            }
        }

        #endregion
    }
}
