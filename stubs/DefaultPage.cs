// Stand-in for the DotNetNuke page that hosts a module: loads the module control named by the
// URL's "ctl" key (appSetting "ControlKey.<key>" gives its .ascx), hands it its module, and
// localizes the controls' resourcekey attributes from the control's resource file.
using System;
using System.Configuration;
using System.Web.UI;
using System.Web.UI.WebControls;
using DotNetNuke.Entities.Modules;
using DotNetNuke.Services.Localization;

namespace DotNetNuke.Framework
{
    public class DefaultPage : Page
    {
        protected PlaceHolder ModulePane;
        private PortalModuleBase module;

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            string key = Request.QueryString["ctl"];
            string src = string.IsNullOrEmpty(key) ? ConfigurationManager.AppSettings["DefaultControl"] : ConfigurationManager.AppSettings["ControlKey." + key.ToLowerInvariant()];
            if (string.IsNullOrEmpty(src))
            {
                ModulePane.Controls.Add(new Literal { Text = "<p class=\"Normal\">The module part '" + Server.HtmlEncode(key ?? "view") + "' is not installed on this site.</p>" });
                return;
            }
            module = (PortalModuleBase)LoadControl(src);
            module.ID = "ctr";
            int moduleId;
            // Here the module id comes from "mid", then the "ModuleId" appSetting, then 1, while
            // DotNetNuke takes the module from the tab's own modules.
            module.ModuleConfiguration = new ModuleInfo
            {
                PortalID = Entities.Portals.PortalSettings.Current.PortalId,
                TabID = Entities.Portals.PortalSettings.Current.ActiveTab.TabID,
                ModuleID = int.TryParse(Request.QueryString["mid"], out moduleId) ? moduleId : int.Parse(ConfigurationManager.AppSettings["ModuleId"] ?? "1")
            };
            ModulePane.Controls.Add(module);
            PreRenderComplete += (sender, args) => LocalizeControls(module);
        }

        private void LocalizeControls(Control parent)
        {
            foreach (Control control in parent.Controls)
            {
                var web = control as WebControl;
                string key = web != null ? web.Attributes["resourcekey"] : null;
                if (!string.IsNullOrEmpty(key))
                {
                    string text = Localization.GetString(key, module.LocalResourceFile);
                    web.Attributes.Remove("resourcekey");
                    if (text != null)
                    {
                        if (control is Button) ((Button)control).Text = text;
                        else if (control is LinkButton) ((LinkButton)control).Text = text;
                        else if (control is CheckBox) ((CheckBox)control).Text = text;
                        else if (control is Label) ((Label)control).Text = text;
                    }
                }
                var list = control as ListControl;
                if (list != null)
                    foreach (ListItem item in list.Items)
                    {
                        string itemKey = item.Attributes["resourcekey"];
                        string text = itemKey != null ? Localization.GetString(itemKey, module.LocalResourceFile) : null;
                        item.Attributes.Remove("resourcekey");
                        if (text != null) item.Text = text;
                    }
                if (control.HasControls())
                    LocalizeControls(control);
            }
        }
    }
}

namespace DotNetNuke.UI.WebControls
{
    // The site's text box (web.config maps asp:TextBox to it): Mono writes the page and each
    // UpdatePanel's partial rendering with indenting writers, whose indentation would become part of
    // the text of a multi-line box, so the box renders through a writer without indentation.
    public class UnindentedTextBox : TextBox
    {
        protected override void Render(HtmlTextWriter writer)
        {
            var html = new System.IO.StringWriter();
            base.Render(new HtmlTextWriter(html, string.Empty));
            writer.Write(html.ToString());
        }
    }
}
