/*
 * Signs a user in: the typed code is looked up, the password compared, and on a match the UserData
 * is stored in session for the master page, role membership is synced from the user's role field
 * and forms authentication issues its ticket.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using LORRINOR.DataAccess;
using LORRINOR.Common;
public partial class PSCV_Login : System.Web.UI.Page
{
    protected HtmlHead Head1;
    protected TextBox t_usercode;
    protected TextBox t_pwd;
    protected ImageButton ImageButton1;
    protected HtmlForm Form1;

    protected void Page_Load(object sender, EventArgs e)
    {
        t_usercode.Focus();
    }
    protected void ImageButton1_Click(object sender, ImageClickEventArgs e)
    {
        // Only the stored password is trimmed; the typed one must match exactly. On any mismatch
        // nothing happens and the page re-renders.
        UserData da = Users.GetUserByCode(t_usercode.Text);
        

        //判断登录
        if (da != null && da.password.Trim() == (t_pwd.Text))
        {
            Session["user"] = da;

            //把用户名加入相应的角色中
            if(da.role=="0" || da.role =="8")
            {
                // Role codes "0" and "8" are the ones that lead to Administrators.
                if (!Roles.IsUserInRole(da.usercode, "Administrators"))
                {
                    string[] users = { da.usercode };
                    Roles.AddUsersToRole(users, "Administrators");
                }
            }
            else
            {
                // Any other code is taken out of Administrators and put in Others; the admin
                // branch never removes an Others membership.
                if (Roles.IsUserInRole(da.usercode, "Administrators"))
                {
                    Roles.RemoveUserFromRole(da.usercode, "Administrators");
                }
                if (!Roles.IsUserInRole(da.usercode, "Others"))
                {
                    string[] users = { da.usercode };
                    Roles.AddUsersToRole(users, "Others");
                }
            }
            // False makes the auth cookie non-persistent; the call redirects to the return URL or
            // the default page.
            FormsAuthentication.RedirectFromLoginPage(da.usercode, false);
            
        }
    }

}
