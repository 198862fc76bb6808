/*
 * Renders selnoTix's Marquee control to a string and checks its HTML, fed from an XML file of
 * topics or from the links table of the test database. The checks cover the order of items, links
 * with their encoded URLs, one line for left and right but a paragraph per item for up and down,
 * rtl or ltr from ArabicSupport, the newest id first, a connection let go after a failed read, and
 * the file name shown when the XML file is missing. Database tests add their own rows and delete
 * them in finally. The "links" collection keeps them from running beside SiteTests.
 */
using System;
using System.Configuration;
using System.IO;
using System.Web.UI;
using MySqlConnector;
using selnoTix;
using Xunit;

[Collection("links")]
public class TickerTests
{
    // Mono: the first HtmlEncode without a set encoder loads web config and hides Tests.dll.config's connection strings.
    static TickerTests() { System.Web.Util.HttpEncoder.Current = new System.Web.Util.HttpEncoder(); }

    /// <summary>
    /// RenderControl writes the control's HTML straight into the StringWriter, so no page is
    /// needed.
    /// </summary>
    static string Render(Marquee m)
    {
        var sw = new StringWriter();
        m.RenderControl(new HtmlTextWriter(sw));
        return sw.ToString();
    }

    static Marquee FromXml(Direction dir, bool arabic)
    {
        // A GUID in the file name keeps each test's file apart from any other's.
        string path = Path.Combine(Path.GetTempPath(), "ticker_" + Guid.NewGuid().ToString("N") + ".xml");
        // &amp; in the XML attribute stands for & in the URL, and the rendered href is expected to
        // hold it encoded as &amp; again.
        File.WriteAllText(path, "<marquee>"
            + "<topic tpID='1' postDate='2024-05-01'><url value='http://a.test/?x=1&amp;y=2'>Text one</url><hint>Title one</hint></topic>"
            + "<topic tpID='2' postDate='2024-05-02'><url value='http://b.test/'>Text two</url><hint>Title two</hint></topic>"
            + "</marquee>");
        // With IsXML true, ConnectionString holds the path of the XML file.
        return new Marquee { IsXML = true, ConnectionString = path, MarqueeDirection = dir, ArabicSupport = arabic, ShowImage = false };
    }

    [Fact]
    public void XmlFileRendersTopicsInDocumentOrderEachLinkedToItsUrl()
    {
        string html = Render(FromXml(Direction.left, true));
        int t1 = html.IndexOf("Title one"), x1 = html.IndexOf("Text one"), t2 = html.IndexOf("Title two"), x2 = html.IndexOf("Text two");
        // Each topic's title comes before its text, and the topics keep their order in the file.
        Assert.True(t1 >= 0 && t1 < x1 && x1 < t2 && t2 < x2, html);
        Assert.Matches("<A href=\"http://a.test/\\?x=1&amp;y=2\"><font [^>]*>Text one</font></A>", html);
        Assert.Matches("<A href=\"http://b.test/\"><font [^>]*>Text two</font></A>", html);
        Assert.DoesNotContain("<p", html); // left/right: one line
    }

    [Fact]
    public void UpAndDownPutEachItemInItsOwnParagraph()
    {
        Marquee up = FromXml(Direction.up, true);
        up.ShowTitle = false;
        // With ShowTitle false only the links remain, each in a paragraph with dir="rtl" from
        // ArabicSupport and followed by an empty paragraph; ^ and $ make the pattern cover the
        // whole output.
        Assert.Matches("^<marquee [^>]*direction=up [^>]*><b><p dir=\"rtl\"><A href=\"http://a.test/[^\"]*\"><font [^>]*>Text one</font></A></p><p>&nbsp;</p>"
            + "<p dir=\"rtl\"><A href=\"http://b.test/\"><font [^>]*>Text two</font></A></p><p>&nbsp;</p></b></marquee>$", Render(up));

        string down = Render(FromXml(Direction.down, false));
        // Without ArabicSupport the paragraphs are ltr, and each title sits in its own green
        // paragraph before its link.
        Assert.Contains("<p dir=\"ltr\"><font size=\"3\" color=\"Green\">Title two</font></p><p dir=\"ltr\"><A href=\"http://b.test/\">", down);
        Assert.DoesNotContain("rtl", down);
    }

    [Fact]
    public void DatabaseModeListsLinksNewestIdFirst()
    {
        // The GUID title marks this test's rows, so it can find them among others and delete only
        // them.
        string cs = ConfigurationManager.ConnectionStrings["PQQS"].ConnectionString, tag = Guid.NewGuid().ToString("N");
        using (var con = new MySqlConnection(cs))
        using (var cmd = new MySqlCommand("INSERT INTO links (title, text, url, date) VALUES (@t, 'old', 'http://old.test/', NOW()), (@t, 'new', 'http://new.test/', NOW())", con))
        {
            con.Open();
            cmd.Parameters.AddWithValue("@t", tag);
            cmd.ExecuteNonQuery();
            try
            {
                string html = Render(new Marquee { IsXML = false, ConnectionString = cs, MarqueeDirection = Direction.up, ShowImage = false });
                // Each index locates the title paragraph followed by its link; 'new', inserted
                // second, must come first.
                int newer = html.IndexOf(tag + "</font></p><p dir=\"rtl\"><A href=\"http://new.test/\"><font size=\"2\" color=\"Gray\">new</font></A>");
                int older = html.IndexOf(tag + "</font></p><p dir=\"rtl\"><A href=\"http://old.test/\"><font size=\"2\" color=\"Gray\">old</font></A>");
                Assert.True(newer >= 0 && newer < older, html);
            }
            finally
            {
                cmd.CommandText = "DELETE FROM links WHERE title = @t";
                cmd.ExecuteNonQuery();
            }
        }
    }

    [Fact]
    public void FailedReadReleasesItsConnection()
    {
        string cs = ConfigurationManager.ConnectionStrings["PQQS"].ConnectionString;
        using (var con = new MySqlConnection(cs))
        using (var cmd = new MySqlCommand("INSERT INTO links (title, text, url, date) VALUES ('undated', 'undated', '', NULL)", con))
        {
            con.Open();
            cmd.ExecuteNonQuery();
            try
            {
                // With a pool of one connection and a 3-second timeout, a connection kept after
                // the first render would make the second render wait and fail to open. The undated
                // row with a NULL date is the one expected to make the read fail.
                Marquee m = new Marquee { IsXML = false, ConnectionString = cs + ";Maximum Pool Size=1;Connection Timeout=3" };
                string first = Render(m);
                Assert.DoesNotContain("<A href", first);
                // The second render must equal the first, which shows the first one let its
                // connection go.
                Assert.Equal(first, Render(m));
            }
            finally
            {
                cmd.CommandText = "DELETE FROM links WHERE title = 'undated'";
                cmd.ExecuteNonQuery();
            }
        }
    }

    [Fact]
    public void MissingXmlFileIsWrittenInPlaceOfTheList()
    {
        string path = Path.Combine(Path.GetTempPath(), "ticker_missing_" + Guid.NewGuid().ToString("N") + ".xml");
        // A missing file is expected to put its name into the output, with no links and without
        // the text selnoTix.Data.GetNews.
        string html = Render(new Marquee { IsXML = true, ConnectionString = path, MarqueeDirection = Direction.left });
        Assert.Contains(Path.GetFileName(path), html);
        Assert.DoesNotContain("selnoTix.Data.GetNews", html);
        Assert.DoesNotContain("<A href", html);
    }
}
