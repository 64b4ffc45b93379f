// Stand-in for DotNetNuke's module base class (DotNetNuke.Entities.Modules.PortalModuleBase):
// only the members the LanraVexNews module calls. The host page hands it its module, portal, tab and user.
using System.IO;
using System.Web.UI;
using DotNetNuke.Entities.Portals;
using DotNetNuke.Entities.Users;

namespace DotNetNuke.Entities.Modules
{
    public class ModuleInfo
    {
        public int PortalID { get; set; }
        public int TabID { get; set; }
        public int ModuleID { get; set; }
    }

    public class PortalModuleBase : UserControl
    {
        private string _localResourceFile;

        public ModuleInfo ModuleConfiguration { get; set; }
        public PortalSettings PortalSettings { get { return PortalSettings.Current; } }
        public UserInfo UserInfo { get { return UserInfo.Current; } }
        public int PortalId { get { return ModuleConfiguration.PortalID; } }
        public int TabId { get { return ModuleConfiguration.TabID; } }
        public int ModuleId { get { return ModuleConfiguration.ModuleID; } }
        public int UserId { get { return UserInfo.UserID; } }
        /// <summary>
        /// Edit rights here follow only the administrator flag, while DotNetNuke checks the user's
        /// module edit permissions.
        /// </summary>
        public bool IsEditable { get { return UserInfo.IsAdministrator; } }
        public string ControlPath { get { return TemplateSourceDirectory + "/"; } }

        public string LocalResourceFile
        {
            get { return _localResourceFile ?? ControlPath + "App_LocalResources/" + Path.GetFileName(AppRelativeVirtualPath); }
            set { _localResourceFile = value; }
        }
    }
}
