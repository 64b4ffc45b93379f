/*
 * Helpers for the news module's administration pages: portal and module settings read from the
 * current portal and the application settings, error lines written to standard error, localized
 * grid headers, style sheet and script registration, the top buttons, module URLs, enum and date
 * parsing, cache clearing and the choice of a custom resource file. The classes keep no state of
 * their own; they work through the page header, the ScriptManager, HttpRuntime.Cache and
 * DotNetNuke's localization. UrlResolve.GetUrl builds the custom fields link that AdminTopButtons
 * shows, and edsJquery registers its scripts through ResourceManager.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Caching;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using DotNetNuke.Entities.Users;
using DotNetNuke.Services.Localization;

namespace EvriRen.Modules.LanraVexNews
{
    /// <summary>
    /// Settings of the news module for a portal and for a module.
    /// </summary>
    public class SettingsController
    {
        public class NewsPortalSettings
        {
            public string DefaultLanguage { get; set; }
            public DotNetNuke.Entities.Tabs.TabInfo ActiveTab { get; set; }
            public string HomeDirectory { get; set; }
            public bool UseAdminNoSkinUrl { get; set; }
        }

        public class NewsModuleSettings
        {
            public string CustomResxFolder { get; set; }
        }

        /// <summary>
        /// Every value comes from PortalSettings.Current, the portal of the request being served,
        /// and UseAdminNoSkinUrl is always false.
        /// </summary>
        public NewsPortalSettings GetPortalSettings(int portalId)
        {
            var portal = DotNetNuke.Entities.Portals.PortalSettings.Current;
            return new NewsPortalSettings
            {
                DefaultLanguage = portal.DefaultLanguage,
                ActiveTab = portal.ActiveTab,
                HomeDirectory = portal.HomeDirectory,
                UseAdminNoSkinUrl = false
            };
        }

        public NewsModuleSettings GetModuleSettings(NewsPortalSettings portalSettings, int moduleId)
        {
            // A missing app setting becomes "", and LocalizationHelper.GetResxFile returns the
            // given resource file unchanged for an empty folder.
            return new NewsModuleSettings { CustomResxFolder = System.Configuration.ConfigurationManager.AppSettings["LanraVexNews.CustomResxFolder"] ?? "" };
        }
    }

    /// <summary>
    /// Logging of the module's errors.
    /// </summary>
    public class DataAccess
    {
        public static void LogMessage(string message, string source, int userId, int moduleId, DotNetNuke.Entities.Portals.PortalSettings portalSettings)
        {
            // Writes a single line to standard error with the source, user, module and message.
            Console.Error.WriteLine("LanraVexNews [{0}] user {1}, module {2}: {3}", source, userId, moduleId, message);
        }

        public static void LogException(Exception exception, string message, int userId, DotNetNuke.Entities.Portals.PortalSettings portalSettings)
        {
            // The exception's ToString, with its type, message and stack trace, follows on the
            // next line after the "\n".
            Console.Error.WriteLine("LanraVexNews user {0}: {1}\n{2}", userId, message, exception);
        }

        /// <summary>
        /// Same output as the overload above, for callers that hold the module's own portal
        /// settings type.
        /// </summary>
        public static void LogException(Exception exception, string message, int userId, SettingsController.NewsPortalSettings portalSettings)
        {
            Console.Error.WriteLine("LanraVexNews user {0}: {1}\n{2}", userId, message, exception);
        }
    }

    public class GridViewHelper
    {
        /// <summary>Header texts of the grid's columns from the resource file ("header text" + ".Header")</summary>
        public static void LocalizeHeaderColumns(GridView grid, string resourceFile)
        {
            // The current header text is the key stem: a column headed "Name" is looked up as
            // "Name.Header", and if that finds no text the header stays "Name".
            foreach (DataControlField column in grid.Columns)
            {
                string text = Localization.GetString(column.HeaderText + ".Header", resourceFile);
                if (!string.IsNullOrEmpty(text))
                    column.HeaderText = text;
            }
        }
    }

    /// <summary>
    /// Registers the module's style sheets and scripts with the page.
    /// </summary>
    public class ResourceManager
    {
        private readonly Page page;

        public ResourceManager(Page page)
        {
            this.page = page;
        }

        public void RegisterStyleSheet(string url)
        {
            // The id comes from the URL's hash, so registering the same URL again finds the
            // existing link and adds no second one.
            string id = "css" + url.GetHashCode();
            // With no server-side head on the page, nothing is registered.
            if (page.Header != null && page.Header.FindControl(id) == null)
            {
                var link = new HtmlLink { ID = id, Href = url };
                link.Attributes["rel"] = "stylesheet";
                link.Attributes["type"] = "text/css";
                page.Header.Controls.Add(link);
            }
        }

        public void RegisterScript(string url)
        {
            // The URL is the script key, so a second registration of the same URL adds no second
            // include; ResolveUrl turns "~/" into a path under the application.
            ScriptManager.RegisterClientScriptInclude(page, typeof(ResourceManager), url, page.ResolveUrl(url));
        }

        /// <summary>The style sheet of jQuery UI's date picker (its script comes with edsJquery)</summary>
        public void LoadDatePicker(string controlPath, string cultureName)
        {
            RegisterStyleSheet("~/DesktopModules/LanraVexNews/jquery/jquery-ui.min.css");
        }
    }

    public class edsJquery
    {
        /// <summary>
        /// jQuery is registered before jQuery UI because jQuery UI needs jQuery loaded first.
        /// </summary>
        public static void loadEdsJquery(Page page, string controlPath)
        {
            var resources = new ResourceManager(page);
            resources.RegisterScript("~/DesktopModules/LanraVexNews/jquery/jquery.min.js");
            resources.RegisterScript("~/DesktopModules/LanraVexNews/jquery/jquery-ui.min.js");
        }
    }

    /// <summary>
    /// The buttons on top of every administration page of the news module.
    /// </summary>
    public class AdminTopButtons
    {
        public static string GenerateHTML(SettingsController.NewsPortalSettings portalSettings, int moduleId, int tabId, UserInfo user,
            bool showAdminButtons, bool showCustomFields, bool showSettings, string selected, string controlPath, bool adminNoSkinUrl, string customResxFolder)
        {
            string resourceFile = controlPath + "App_LocalResources/CustomFieldsManager.ascx";
            var buttons = new List<string>();
            // The news button is always there and links to the tab with no control key.
            buttons.Add(Button(DotNetNuke.Common.Globals.NavigateURL(tabId, ""), Localization.GetString("topButtonNews", resourceFile)));
            // The custom fields button needs both flags; its link carries "mid" and, when
            // adminNoSkinUrl is set, the no-skin parameter.
            if (showAdminButtons && showCustomFields)
                buttons.Add(Button(LinkManager.UrlResolve.GetUrl(tabId, moduleId, LanraVexnews.Library.AdminModuleBase.CUSTOM_FIELDS_CONTROL_KEY, adminNoSkinUrl),
                    Localization.GetString("topButtonCustomFields", resourceFile)));
            // The buttons are joined with nothing between them because each ends with a space; the
            // user's display name is HTML-encoded.
            return "<div class=\"LanraVexNewsTopButtons\">" + string.Join("", buttons) + "<span class=\"Normal\">" + HttpUtility.HtmlEncode(user.DisplayName) + "</span></div>";
        }

        private static string Button(string url, string text)
        {
            return "<a class=\"CommandButton\" href=\"" + HttpUtility.HtmlAttributeEncode(url) + "\">" + HttpUtility.HtmlEncode(text) + "</a> ";
        }
    }

    public static class StringHelpers
    {
        public static bool TryParseEnum<T>(string value, out T result) where T : struct
        {
            // Enum.TryParse also accepts numbers with no named member: "99" parses to (T)99, but
            // IsDefined rejects it and the result is false.
            return Enum.TryParse(value, out result) && Enum.IsDefined(typeof(T), result);
        }

        public static string RemoveEmptySpaceStripTabsAndNewlines(this string value)
        {
            // Removes every whitespace character, spaces included: "a b\tc\n" becomes "abc". Null
            // stays null.
            return value == null ? null : Regex.Replace(value, @"\s+", "");
        }
    }

    public class CSSClass
    {
        public const string InformationText = "NormalRed";
    }

    public class edsCacheManager
    {
        /// <summary>Removes the portal's cached news and rotator entries</summary>
        public static void ClearNewsAndRotatorCacheByPortal(int portalId)
        {
            // For portal 1 the prefix is "LanraVexNews_1_"; the trailing underscore keeps portal
            // 10's "LanraVexNews_10_" keys from matching.
            string prefix = "LanraVexNews_" + portalId + "_";
            // The keys are copied with ToList before any removal, so the cache is not changed
            // while it is being enumerated. Every key with the prefix is removed.
            foreach (var key in HttpRuntime.Cache.Cast<System.Collections.DictionaryEntry>().Select(e => (string)e.Key).Where(k => k.StartsWith(prefix)).ToList())
                HttpRuntime.Cache.Remove(key);
        }
    }

    namespace FrameworkHelpers
    {
        public class LocalizationHelper
        {
            /// <summary>The resource file of the same name in the custom folder when there is one, else the given one</summary>
            public static string GetResxFile(string resourceFile, string customResxFolder)
            {
                if (string.IsNullOrEmpty(customResxFolder))
                    return resourceFile;
                // Folder "~/Custom" and resource
                // "~/DesktopModules/LanraVexNews/App_LocalResources/Foo.ascx" give
                // "~/Custom/Foo.ascx", which is used only if that exact file exists on disk.
                string custom = VirtualPathUtility.AppendTrailingSlash(customResxFolder) + VirtualPathUtility.GetFileName(resourceFile);
                return System.IO.File.Exists(System.Web.Hosting.HostingEnvironment.MapPath(custom)) ? custom : resourceFile;
            }
        }
    }

    namespace LinkManager
    {
        public class UrlResolve
        {
            public static string GetUrl(int tabId, int moduleId, string controlKey, bool adminNoSkinUrl)
            {
                return GetUrl(tabId, moduleId, controlKey, adminNoSkinUrl, new List<string>());
            }

            public static string GetUrl(int tabId, int moduleId, string controlKey, bool adminNoSkinUrl, List<string> parameters)
            {
                // "mid" comes first, then the caller's parameters, then the no-skin parameter:
                // GetUrl(5, 12, "customfields", true, ["mmid=1"]) passes "mid=12", "mmid=1" and
                // the SkinSrc value to NavigateURL.
                var all = new List<string> { "mid=" + moduleId };
                all.AddRange(parameters);
                if (adminNoSkinUrl)
                    all.Add("SkinSrc=[G]Skins/_default/No+Skin");
                return DotNetNuke.Common.Globals.NavigateURL(tabId, controlKey, all.ToArray());
            }
        }
    }

    namespace CommonHelper
    {
        public class DateTimeHelper
        {
            /// <summary>The date of the text in the current culture, null when it is no date</summary>
            public static DateTime? GetValidatedValue(string value)
            {
                DateTime date;
                // The current culture is tried first and the invariant culture second, so text
                // that only the invariant culture can read is still accepted; null or empty text
                // fails both and gives null.
                if (DateTime.TryParse(value, CultureInfo.CurrentCulture, DateTimeStyles.None, out date)
                    || DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                    return date;
                return null;
            }
        }
    }
}
