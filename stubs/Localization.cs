// Stand-in for DotNetNuke's localization services: resource strings from the control's
// App_LocalResources .resx files, and the portal's enabled languages from the appSetting
// "Locales" ("code=name;code=name").
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Web;
using System.Web.Hosting;
using System.Xml.Linq;

namespace DotNetNuke.Services.Localization
{
    public class Localization
    {
        public static string GetString(string key, string resourceFile)
        {
            if (string.IsNullOrEmpty(key) || string.IsNullOrEmpty(resourceFile))
                return null;
            if (!key.Contains("."))
                key += ".Text";
            // Reads only the base .resx file, ignoring the current culture, while DotNetNuke also
            // looks up culture-specific resource files.
            string path = HostingEnvironment.MapPath(resourceFile.EndsWith(".resx") ? resourceFile : resourceFile + ".resx");
            var cacheKey = "resx:" + path;
            var strings = HttpRuntime.Cache[cacheKey] as Dictionary<string, string>;
            if (strings == null)
            {
                strings = new Dictionary<string, string>();
                if (System.IO.File.Exists(path))
                    foreach (var data in XDocument.Load(path).Root.Elements("data"))
                        strings[(string)data.Attribute("name")] = (string)data.Element("value");
                HttpRuntime.Cache.Insert(cacheKey, strings, new System.Web.Caching.CacheDependency(path));
            }
            string value;
            return strings.TryGetValue(key, out value) ? value : null;
        }
    }

    public class Locale
    {
        public string Code { get; set; }
        public string Text { get; set; }
    }

    public class LocaleController
    {
        /// <summary>
        /// portalID is ignored, so every portal gets the same locales from configuration.
        /// </summary>
        public Dictionary<string, Locale> GetLocales(int portalID)
        {
            var locales = new Dictionary<string, Locale>();
            foreach (var entry in (ConfigurationManager.AppSettings["Locales"] ?? "en-US=English").Split(';').Where(e => e.Contains("=")))
            {
                var parts = entry.Split('=');
                locales[parts[0].Trim()] = new Locale { Code = parts[0].Trim(), Text = parts[1].Trim() };
            }
            return locales;
        }
    }
}
