// Stand-in for DotNetNuke's URL helper and rich-text editor control, and for the
// application class that DNN's Global.asax compiles to.
using System.Web;
using System.Web.UI.WebControls;

namespace DotNetNuke.Common
{
    public class Globals
    {
        public static string NavigateURL(int tabID, string controlKey, params string[] additionalParameters)
        {
            string url = VirtualPathUtility.ToAbsolute("~/Default.aspx") + "?tabid=" + tabID;
            if (!string.IsNullOrEmpty(controlKey))
                url += "&ctl=" + controlKey;
            foreach (string parameter in additionalParameters)
                if (!string.IsNullOrEmpty(parameter))
                    url += "&" + parameter;
            return url;
        }
    }
}

namespace DotNetNuke.UI.UserControls
{
    public class TextEditor : DotNetNuke.UI.WebControls.UnindentedTextBox
    {
        public TextEditor()
        {
            // Renders as a plain eight-row multi-line text box, whereas DotNetNuke's TextEditor
            // hosts the configured rich-text editor.
            TextMode = TextBoxMode.MultiLine;
            Rows = 8;
        }
    }
}

namespace ASP
{
    public class global_asax : HttpApplication
    {
    }
}
