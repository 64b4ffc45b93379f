using System.Collections.Generic;
using System.Web;
using DotNetNuke.Entities.Modules;
using DotNetNuke.Services.Localization;
using EvriRen.Modules.LanraVexNews.LinkManager;

namespace EvriRen.Modules.LanraVexnews.Library
{
    /// <summary>
    /// Base of the LanraVexNews administration controls.
    /// </summary>
    public class AdminModuleBase : PortalModuleBase
    {
        /// <summary>value of "nothing chosen" in the selection lists</summary>
        public const string ZERO = "0";

        /// <summary>value of each CFFieldType in the field type list</summary>
        public static readonly int[] FIELD_TYPES = { 0, 1, 2, 3, 4, 5, 6 };

        public const string CUSTOM_FIELDS_CONTROL_KEY = "customfields";

        /// <summary>the module's folder below DesktopModules</summary>
        public string _RootPath { get { return "LanraVexNews"; } }

        public string _ControlPath { get { return "~/DesktopModules/" + _RootPath + "/"; } }

        protected void Redirect(string url)
        {
            Response.Redirect(url, true);
        }

        protected string LocalizedMessage(string key)
        {
            return Localization.GetString(key, LocalResourceFile);
        }

        /// <summary>Links to the parts of the custom fields administration: new field and list of fields</summary>
        protected string GetCustomFieldMainNavigation(HttpRequest request, bool adminNoSkinUrl)
        {
            string current = request.QueryString["mmid"] ?? "2";
            var links = new List<string>();
            foreach (string mmid in new[] { "1", "2" })
            {
                string url = UrlResolve.GetUrl(TabId, ModuleId, CUSTOM_FIELDS_CONTROL_KEY, adminNoSkinUrl, new List<string> { "mmid=" + mmid });
                links.Add(string.Format("<a href=\"{0}\" class=\"{1}\">{2}</a>", HttpUtility.HtmlAttributeEncode(url),
                    mmid == current ? "CommandButton Selected" : "CommandButton", HttpUtility.HtmlEncode(LocalizedMessage("navigation_mmid" + mmid))));
            }
            return "<div class=\"LanraVexNewsAdminNavigation\">" + string.Join(" | ", links) + "</div>";
        }
    }
}
