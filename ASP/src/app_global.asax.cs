using System;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;

namespace ASP
{
public class global_asax : System.Web.HttpApplication
{
    private void Application_OnStart()
    {
        SiteMap.SiteMapResolve += AppendQueryString;
        // create the roles if needed
        if (Roles.RoleExists("Administrators") == false)
        {
            Roles.CreateRole("Administrators");
        }
        if (Roles.RoleExists("Others") == false)
        {
            Roles.CreateRole("Others");
        }
    }

    private SiteMapNode AppendQueryString(Object sender, SiteMapResolveEventArgs e)
    {
        // This method passes the query string of the current page on to
        // the breadcrumb links of the current node and its parent.

        if (SiteMap.CurrentNode != null)
        {
            // Clone with true also clones the parent chain, so appending to the parent's Url
            // changes only this copy and leaves the shared site map nodes untouched.
            SiteMapNode clone = SiteMap.CurrentNode.Clone(true);
            Uri rawUri = new Uri(e.Context.Request.Url.ToString());
            // Query keeps its leading "?", or is empty when the request has none, so appending
            // never adds a stray separator.
            string querystring = rawUri.Query;
            clone.Url += querystring;
            if (clone.ParentNode != null)
            {
                clone.ParentNode.Url += querystring;
            }
            return clone;
        }
        // Returning null leaves the site map provider to resolve the node itself.
        return null;
    }
}
}
