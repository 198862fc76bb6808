/*
 * ASMX web methods that pass their arguments straight to static Users and Measures calls; both
 * insert methods turn the returned value into a string by appending "".
 */
using System.Web.Services;
using LORRINOR.DataAccess;
using System.Xml.Serialization;

/// <summary>
/// 主界面服务
/// </summary>
[WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
[WebService(Namespace = "http://tempuri.org/")]
public class NewsService : System.Web.Services.WebService
{
   
    /// <summary>
    /// 修改密码
    /// </summary>
    /// <param name="usercode">用户编号</param>
    /// <param name="oldpwd">旧密码</param>
    /// <param name="newold">新密码</param>
    [WebMethod]
    public int ChangePWD(string usercode, string oldpwd, string newold)
    {
        return Users.ChangePWD(usercode, oldpwd, newold);
    }

    [WebMethod]
    public string Insert(string bt, string nr)
    {
        return Measures.Insert(bt, nr) + "";
    }

    [WebMethod]
    public string InsertMenu(string cm, string jg, string yxsj, bool xc)
    {
        // decimal.Parse reads jg with the server's current culture and throws on non-numeric text,
        // so a bad price fails the whole call.
        return Measures.InsertMenu(cm, decimal.Parse(jg), yxsj, xc) + "";
    }
}
