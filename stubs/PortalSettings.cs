// Stand-in for DotNetNuke's portal, tab and user information: the portal and the signed-in
// administrator come from the host's web.config appSettings.
using System.Configuration;
using System.Web;
using DotNetNuke.Entities.Tabs;

namespace DotNetNuke.Entities.Portals
{
    public class PortalSettings
    {
        public int PortalId { get; set; }
        public TabInfo ActiveTab { get; set; }
        public string HomeDirectory { get; set; }
        public string DefaultLanguage { get; set; }

        public static PortalSettings Current
        {
            get
            {
                // Settings are rebuilt from appSettings on every read, unlike DotNetNuke, which
                // resolves the portal from the request's alias.
                int tabId;
                int.TryParse(HttpContext.Current.Request.QueryString["tabid"], out tabId);
                return new PortalSettings
                {
                    PortalId = int.Parse(ConfigurationManager.AppSettings["PortalId"] ?? "0"),
                    ActiveTab = new TabInfo { TabID = tabId > 0 ? tabId : int.Parse(ConfigurationManager.AppSettings["TabId"] ?? "1") },
                    HomeDirectory = ConfigurationManager.AppSettings["HomeDirectory"] ?? "~/Portals/0/",
                    DefaultLanguage = ConfigurationManager.AppSettings["DefaultLanguage"] ?? "en-US"
                };
            }
        }
    }
}

namespace DotNetNuke.Entities.Tabs
{
    public class TabInfo
    {
        public int TabID { get; set; }
    }
}

namespace DotNetNuke.Entities.Users
{
    public class UserInfo
    {
        public int UserID { get; set; }
        public string DisplayName { get; set; }
        public bool IsAdministrator { get; set; }

        public static UserInfo Current
        {
            get
            {
                return new UserInfo
                {
                    UserID = int.Parse(ConfigurationManager.AppSettings["UserId"] ?? "1"),
                    DisplayName = ConfigurationManager.AppSettings["UserDisplayName"] ?? "Administrator",
                    IsAdministrator = true
                };
            }
        }
    }
}
