/*
 * Master page for the site's content pages: on each load it shows the signed-in user's name, code
 * and company from the UserData kept in Session["user"], and on logout it empties the session.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using LORRINOR.Common;
using LORRINOR.DataAccess;
using AtlasControlToolkit;

public partial class Default_master : System.Web.UI.MasterPage
{
    protected Microsoft.Web.UI.ScriptManager ScriptManager1;
    protected LinkButton Label1;
    protected Menu menua;
    protected SiteMapPath SiteMapPath1;
    protected LoginStatus LoginStatus1;
    protected Label Label2;
    protected ContentPlaceHolder Main;
    protected Menu menub;
    protected SiteMapDataSource SiteMapDataSource1;
    protected Button Button2;
    protected Button Button3;
    protected Panel Panel1;
    protected ModalPopupExtender ModalPopupExtender1;
    protected HtmlForm form1;

    protected void Page_Load(object sender, EventArgs e)
    {
        // With no user in session the labels keep their markup text; the cast assumes the value
        // under "user" is a UserData.
        if (null != Session["user"])
        {
            UserData data = (UserData)Session["user"];
            // Shows the name with the code in brackets, e.g. username "Li" and usercode "007" give
            // "Li(007)".
            Label1.Text = HttpUtility.HtmlEncode(data.username+"("+data.usercode+")");
            Label2.Text = HttpUtility.HtmlEncode(data.comname);

        }

    }

    protected void LoginStatus1_LoggingOut(object sender, LoginCancelEventArgs e)
    {
        // Clears the session before LoginStatus signs out, so the next load no longer fills the
        // labels.
        Session.Clear();
    }
}
