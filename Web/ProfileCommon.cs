/*
 * Typed access to ASP.NET profile data: addPanelLocation maps to the profile entry of the same
 * key, and GetProfile casts the profile created for a user name.
 */
using System.Web;
using System.Web.Security;
using System.Web.Profile;

/// <summary>
/// 用户个性化属性
/// </summary>
public class ProfileCommon : ProfileBase
{

	/// <summary>
    /// 菜单位置
	/// </summary>
	public virtual string addPanelLocation
	{
		get { return ((string)(base["addPanelLocation"])); }
		set { base["addPanelLocation"] = value; }
	}

	public virtual ProfileCommon GetProfile(string username)
	{
		return ((ProfileCommon)(Create(username)));
	}
}
