// Stand-in for Microsoft.Web.UI.ScriptManager of the Atlas library, which no registry serves:
// a plain control, as the pages here use no Atlas script of their own.
using System.Web.UI;

namespace Microsoft.Web.UI
{
    public class ScriptManager : Control
    {
    }
}
