/*
 * Test harness for the module. Site is an xUnit collection fixture: it deletes the SQLite
 * database, starts the program through the start script before the first test of the "site"
 * collection and stops it after the last. It also runs single SQL statements against that
 * database. Browser acts as one administrator's browser. It loads a page and rebuilds the form
 * values a browser would send from its inputs, selects and text areas. Set and Check change those
 * values, and Post, Click, Command and Link send them back as ASP.NET postbacks, each response
 * replacing the stored page and form.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;
using Xunit;

namespace LanraVexNews.CustomFields.Tests
{
    /// <summary>
    /// The program started the way the README starts it, on a fresh database, and the page driven
    /// as a browser does: GET, then postbacks with the page's own hidden fields.
    /// </summary>
    public class Site : IDisposable
    {
        /// <summary>
        /// The port the start script serves on, and the one Browser requests go to.
        /// </summary>
        public const string Port = "18080";
        /// <summary>
        /// Language code and name pairs separated by semicolons, passed to the start script in
        /// LOCALES.
        /// </summary>
        public const string Locales = "en-US=English;de-DE=Deutsch;fr-FR=Français";
        public static readonly string Root = FindRoot();
        /// <summary>
        /// The file is deleted when the fixture is built, so the script starts on an empty
        /// database.
        /// </summary>
        public static readonly string Database = Path.Combine(Root, "run", "www", "App_Data", "lanravexnews.db");

        public Site()
        {
            if (File.Exists(Database))
                File.Delete(Database);
            Start(Locales);
        }

        /// <summary>Starts the program as the README does, with these languages enabled for the portal</summary>
        public static void Start(string locales)
        {
            Run("./start", locales);
        }

        public void Dispose()
        {
            Run("./start stop", Locales);
        }

        private static string FindRoot()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up from the test binaries' folder until a folder holds the start script.
            while (!File.Exists(Path.Combine(dir, "start")))
                dir = Path.GetDirectoryName(dir);
            return dir;
        }

        private static void Run(string command, string locales)
        {
            // The command runs inside bash -c in double quotes, from the root folder, with both
            // output streams captured.
            var info = new ProcessStartInfo("bash", "-c \"" + command + "\"") { WorkingDirectory = Root, UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            info.EnvironmentVariables["PORT"] = Port;
            info.EnvironmentVariables["FASTCGI_PORT"] = "19000";
            info.EnvironmentVariables["LOCALES"] = locales;
            using (var process = Process.Start(info))
            {
                // Standard output is read to its end before standard error, and both are kept so a
                // failing exit code shows the script's messages.
                string output = process.StandardOutput.ReadToEnd() + process.StandardError.ReadToEnd();
                process.WaitForExit();
                Assert.True(process.ExitCode == 0, output);
            }
        }

        /// <summary>
        /// Returns the first column of the first row as an int, or 0 when there is no row or it is
        /// NULL. It serves both for counts and for looking up an ID.
        /// </summary>
        public static int Execute(string sql, params object[] args)
        {
            string result = Scalar(sql, args);
            return result == null ? 0 : Convert.ToInt32(result);
        }

        public static string Scalar(string sql, params object[] args)
        {
            // Each call opens its own connection, so a statement sees what the site has written so
            // far.
            using (var connection = new SqliteConnection("Data Source=" + Database + ";Version=3;"))
            {
                connection.Open();
                var command = new SqliteCommand(sql, connection);
                for (int i = 0; i < args.Length; i++)
                    command.Parameters.AddWithValue("@p" + i, args[i]);
                object result = command.ExecuteScalar();
                // No row and a NULL value both come back as null; anything else is turned into a
                // string.
                return result == null || result == DBNull.Value ? null : result.ToString();
            }
        }
    }

    /// <summary>
    /// Every test class tagged "site" shares one Site, so the database is created once and rows
    /// persist from test to test; xUnit runs the tests of one collection one after another.
    /// </summary>
    [CollectionDefinition("site")]
    public class SiteCollection : ICollectionFixture<Site> { }

    /// <summary>
    /// One administrator's browser on the page: keeps the cookies and the form of the last response.
    /// </summary>
    public class Browser
    {
        /// <summary>
        /// The cookie container keeps the session across requests, and redirects are followed, so
        /// the response is the page reached at the end.
        /// </summary>
        private readonly HttpClient client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer(), AllowAutoRedirect = true });
        /// <summary>
        /// The HTML of the last response.
        /// </summary>
        public string Html { get; private set; }
        public Uri Url { get; private set; }
        /// <summary>
        /// Form values to post back, rebuilt from each response and then changed by Set and Check.
        /// </summary>
        private Dictionary<string, string> form = new Dictionary<string, string>();
        private Encoding encoding;

        public Browser Open(string query)
        {
            return Load(client.GetAsync("http://127.0.0.1:" + Site.Port + "/Default.aspx?tabid=1&mid=1&ctl=customfields&" + query).Result);
        }

        private Browser Load(HttpResponseMessage response)
        {
            Html = response.Content.ReadAsStringAsync().Result;
            // After redirects this is the final address, which later posts go to.
            Url = response.RequestMessage.RequestUri;
            // A failed status or an error page fails the test, with the HTML as the message.
            Assert.True(response.IsSuccessStatusCode && !Html.Contains("Error 500"), Html);
            form = ReadForm(Html);
            Match charset = Regex.Match(Html, "<meta [^>]*charset=([\\w-]+)");
            // Pages that declare no charset are read as ISO-8859-1 when posting back.
            encoding = charset.Success ? Encoding.GetEncoding(charset.Groups[1].Value) : Encoding.GetEncoding("iso-8859-1");
            return this;
        }

        /// <summary>The form as a browser sends it: in the character set that the page declares</summary>
        private HttpContent Form(Dictionary<string, string> values)
        {
            // Keys and values are percent-encoded in the page's encoding, for example ö becomes
            // %c3%b6 in UTF-8 but %f6 in ISO-8859-1; the result is pure ASCII, hence the ASCII
            // bytes.
            string body = string.Join("&", values.Select(v => System.Web.HttpUtility.UrlEncode(v.Key, encoding) + "=" + System.Web.HttpUtility.UrlEncode(v.Value, encoding)));
            var content = new ByteArrayContent(Encoding.ASCII.GetBytes(body));
            content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/x-www-form-urlencoded");
            return content;
        }

        private static Dictionary<string, string> ReadForm(string html)
        {
            var fields = new Dictionary<string, string>();
            foreach (Match input in Regex.Matches(html, "<input [^>]*>"))
            {
                string name = Attribute(input.Value, "name"), type = Attribute(input.Value, "type") ?? "text";
                // Submit, button and image inputs are left out; only the clicked one is added
                // later by Values.
                if (name == null || type == "submit" || type == "button" || type == "image")
                    continue;
                // Unchecked boxes and radios are not sent. A tag is counted as checked if the word
                // appears anywhere in it.
                if ((type == "checkbox" || type == "radio") && !input.Value.Contains("checked"))
                    continue;
                // A checked box without a value attribute posts "on".
                fields[name] = WebUtility.HtmlDecode(Attribute(input.Value, "value") ?? (type == "checkbox" ? "on" : ""));
            }
            foreach (Match select in Regex.Matches(html, "<select [^>]*>(.*?)</select>", RegexOptions.Singleline))
            {
                string name = Attribute(select.Value, "name");
                var options = Regex.Matches(select.Groups[1].Value, "<option [^>]*>").Cast<Match>().ToList();
                // The selected option wins. With none selected, a drop-down sends its first
                // option, but a list box with a size attribute sends nothing.
                var chosen = options.FirstOrDefault(o => o.Value.Contains("selected")) ?? (select.Value.Contains(" size=") ? null : options.FirstOrDefault());
                if (name != null && chosen != null)
                    fields[name] = WebUtility.HtmlDecode(Attribute(chosen.Value, "value"));
            }
            foreach (Match area in Regex.Matches(html, "<textarea [^>]*>(.*?)</textarea>", RegexOptions.Singleline))
                fields[Attribute(area.Value, "name")] = WebUtility.HtmlDecode(area.Groups[1].Value.TrimStart('\r', '\n'));
            return fields;
        }

        private static string Attribute(string tag, string name)
        {
            // The attribute must follow whitespace, so asking for name does not match data-name.
            Match m = Regex.Match(tag, "\\s" + name + "=\"([^\"]*)\"");
            return m.Success ? m.Groups[1].Value : null;
        }

        /// <summary>The name of the form field whose id ends with the control's id</summary>
        public string Name(string id)
        {
            return Attribute(Tag(id), "name");
        }

        private string Tag(string id)
        {
            // Matches an input, select or textarea whose id ends in "_" plus the id, with an
            // optional "_N" for an item of a radio or check list, or whose name equals the id
            // exactly. The first such tag wins, and none found fails the test.
            Match tag = Regex.Match(Html, "<(input|select|textarea)[^>]* (id=\"[^\"]*_" + id + "(_\\d+)?|name=\"" + Regex.Escape(id) + ")\"[^>]*>");
            Assert.True(tag.Success, "no control " + id);
            return tag.Value;
        }

        public Browser Set(string id, string value)
        {
            form[Name(id)] = value;
            return this;
        }

        public Browser Check(string id, bool isChecked)
        {
            // Checking posts the control's own value, or "on" if it has none; unchecking removes
            // the key, as a browser leaves out unchecked boxes.
            if (isChecked) form[Name(id)] = Attribute(Tag(id), "value") ?? "on"; else form.Remove(Name(id));
            return this;
        }

        /// <summary>The form as the control with this id posts it (a button's click, or an auto-postback list's change)</summary>
        private Dictionary<string, string> Values(string id, bool isButton)
        {
            // Works on a copy, so the stored form stays as the page rendered it.
            var values = new Dictionary<string, string>(form);
            string name = Name(id);
            if (isButton)
                values[name] = "x";
            else
                values["__EVENTTARGET"] = name;
            return values;
        }

        public Browser Post(string id, bool isButton = false)
        {
            return Load(client.PostAsync(Url, Form(Values(id, isButton))).Result);
        }

        public Browser Click(string id)
        {
            return Post(id, true);
        }

        /// <summary>Posts the form as Post does, as the partial postback of the control's UpdatePanel; returns the panels that the response redraws</summary>
        public string PartialPost(string panel, string id, bool isButton = false)
        {
            string name = Name(id);
            var values = Values(id, isButton);
            // The ScriptManager value names the panel, prefixed like the control's name, then a
            // bar and the control. For example, name a$b$btn and panel up give a$b$up|a$b$btn.
            values["ScriptManager"] = name.Substring(0, name.LastIndexOf('$') + 1) + panel + "|" + name;
            values["__ASYNCPOST"] = "true";
            var request = new HttpRequestMessage(HttpMethod.Post, Url) { Content = Form(values) };
            request.Headers.Add("X-MicrosoftAjax", "Delta=true");
            // The raw partial response is returned; Html and the form stay as they were.
            return client.SendAsync(request).Result.Content.ReadAsStringAsync().Result;
        }

        /// <summary>Follows a link button or a grid's command link whose text is given, in the row that holds the text</summary>
        public Browser Command(string rowText, string linkText)
        {
            // Takes the first table row that contains the text, and fails if there is none.
            string row = Regex.Matches(Html, "<tr[^>]*>(.*?)</tr>", RegexOptions.Singleline).Cast<Match>().Select(m => m.Value).First(r => r.Contains(rowText));
            // Tries the postback call with quotes encoded as &#39; first, then with plain quotes.
            Match link = Regex.Match(row, "__doPostBack\\(&#39;([^&]*)&#39;,&#39;([^&]*)&#39;\\)\"[^>]*>" + Regex.Escape(linkText) + "<");
            if (!link.Success)
                link = Regex.Match(row, "__doPostBack\\('([^']*)','([^']*)'\\)\"[^>]*>" + Regex.Escape(linkText) + "<");
            Assert.True(link.Success, "no link " + linkText + " in " + row);
            var values = new Dictionary<string, string>(form);
            values["__EVENTTARGET"] = link.Groups[1].Value;
            // The link's postback target and argument are posted, for example a grid row's
            // command.
            values["__EVENTARGUMENT"] = link.Groups[2].Value;
            return Load(client.PostAsync(Url, Form(values)).Result);
        }

        /// <summary>Clicks the link button with this id</summary>
        public Browser Link(string id)
        {
            // Finds the anchor by id suffix and takes the postback target from its href.
            Match link = Regex.Match(Html, "<a id=\"[^\"]*_" + id + "(_\\d+)?\"[^>]*href=\"javascript:__doPostBack\\(&#39;([^&]*)&#39;");
            Assert.True(link.Success, "no link " + id);
            var values = new Dictionary<string, string>(form);
            values["__EVENTTARGET"] = link.Groups[2].Value;
            return Load(client.PostAsync(Url, Form(values)).Result);
        }

        public string Text(string id)
        {
            // Matches the span whose id ends in the id, up to the first closing span, and returns
            // its decoded inner text, or null if there is no such span.
            Match m = Regex.Match(Html, "<span id=\"[^\"]*" + id + "\"[^>]*>(.*?)</span>", RegexOptions.Singleline);
            return m.Success ? WebUtility.HtmlDecode(m.Groups[1].Value) : null;
        }

        public string Value(string id)
        {
            string name = Name(id);
            // For a checkbox, null means the box was rendered unchecked.
            return form.ContainsKey(name) ? form[name] : null;
        }
    }
}
