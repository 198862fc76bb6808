using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;

/// <summary>
/// A user's browser on the site that ./run.sh test serves at 127.0.0.1:8081: it keeps the cookies
/// and posts a page's form back with its fields, as the page's own script does.
/// </summary>
public class Browser
{
    private readonly HttpClient client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() }) { BaseAddress = new Uri("http://127.0.0.1:8081/") };
    private Uri url;
    public string Html;
    public HttpResponseMessage Response;

    public static Browser LogIn(string usercode, string password)
    {
        Browser b = new Browser();
        b.Get("PSCV_Login.aspx");
        b.Submit(new Dictionary<string, string> { { "t_usercode", usercode }, { "t_pwd", password }, { "ImageButton1.x", "1" }, { "ImageButton1.y", "1" } });
        return b;
    }

    public string Path
    {
        get { return url.PathAndQuery; }
    }

    public Browser Get(string path)
    {
        return Read(client.GetAsync(path).Result);
    }

    /// <summary>Posts the form with its current fields, changed by those given.</summary>
    public Browser Submit(Dictionary<string, string> changes, string target = "", string argument = "")
    {
        Dictionary<string, string> fields = new Dictionary<string, string>();
        foreach (Match m in Regex.Matches(Html, "<input([^>]*)>"))
        {
            string name = Attribute(m.Value, "name"), type = Attribute(m.Value, "type") ?? "text";
            bool check = type == "radio" || type == "checkbox";
            if (name != null && type != "submit" && type != "image" && (!check || m.Value.Contains("checked")))
                fields[name] = Attribute(m.Value, "value") ?? (check ? "on" : "");
        }
        fields["__EVENTTARGET"] = target;
        fields["__EVENTARGUMENT"] = argument;
        foreach (KeyValuePair<string, string> c in changes)
            fields[Name(c.Key)] = c.Value;
        return Read(client.PostAsync(url, new FormUrlEncodedContent(fields)).Result);
    }

    /// <summary>Clicks the postback link with this text, in the first table row with a cell rowText, after filling in changes.</summary>
    public Browser Click(string text, string rowText = "", Dictionary<string, string> changes = null)
    {
        foreach (string row in Html.Split(new[] { "<tr" }, StringSplitOptions.None))
        {
            Match m = Regex.Match(row, @"__doPostBack\(&#39;([^&]*)&#39;,&#39;([^&]*)&#39;\)"">" + text + "<");
            if (m.Success && row.Contains(">" + rowText + "<"))
                return Submit(changes ?? new Dictionary<string, string>(), m.Groups[1].Value, m.Groups[2].Value);
        }
        throw new InvalidOperationException("no link " + text + " by " + rowText);
    }

    /// <summary>Chooses a radio button whose AutoPostBack posts the page back.</summary>
    public Browser Choose(string radioId)
    {
        string group = Attribute(Regex.Match(Html, "<input[^>]*value=\"" + radioId + "\"[^>]*>").Value, "name");
        return Submit(new Dictionary<string, string> { { group, radioId } }, group.Substring(0, group.LastIndexOf('$') + 1) + radioId);
    }

    /// <summary>Posts fields to a NewsService method as the pages' script does; the answer's text.</summary>
    public string Service(string method, Dictionary<string, string> fields)
    {
        HttpResponseMessage r = client.PostAsync("NewsService.asmx/" + method, new FormUrlEncodedContent(fields)).Result;
        return Regex.Match(r.Content.ReadAsStringAsync().Result, ">([^<]*)</").Groups[1].Value;
    }

    /// <summary>The alert that the page's startup script shows, or null.</summary>
    public string Alert
    {
        get
        {
            Match m = Regex.Match(Html, @"alert\('([^']*)'\)");
            return m.Success ? m.Groups[1].Value : null;
        }
    }

    /// <summary>The page's text around the control whose id ends so, tags and extra spaces dropped.</summary>
    public string Text(string idEnd)
    {
        Match m = Regex.Match(Html, "<(\\w+)[^>]* id=\"[^\"]*" + idEnd + "\"[^>]*>(.*?)</\\1>", RegexOptions.Singleline);
        return Regex.Replace(Regex.Replace(WebUtility.HtmlDecode(m.Groups[2].Value), "<[^>]*>", " "), @"\s+", " ").Trim();
    }

    /// <summary>The full name of the form field whose name ends so.</summary>
    public string Name(string end)
    {
        Match m = Regex.Match(Html, "name=\"([^\"]*\\$" + Regex.Escape(end) + ")\"");
        return m.Success ? m.Groups[1].Value : end;
    }

    private Browser Read(HttpResponseMessage response)
    {
        Response = response;
        url = response.RequestMessage.RequestUri;
        Html = Encoding.UTF8.GetString(response.Content.ReadAsByteArrayAsync().Result);
        return this;
    }

    private static string Attribute(string tag, string name)
    {
        Match m = Regex.Match(tag, " " + name + "=\"([^\"]*)\"");
        return m.Success ? WebUtility.HtmlDecode(m.Groups[1].Value) : null;
    }
}
