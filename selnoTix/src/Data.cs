/*
 * Loads ticker items as a list of Anchor objects from one of two sources chosen by the flag: the
 * links table of a SQL Server database, with str as its connection string, or an XML document
 * loaded from str. Each row or topic element becomes one Anchor, in source order. Errors propagate
 * to the caller; Marquee.Render calls this on every render and writes the message instead.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Xsl;
using System.Collections;


namespace selnoTix
{
	public class Data
	{
		public Data()
		{}




		public ArrayList GetNews(string str,bool _isXML)
		{
			
			
			ArrayList aList=new ArrayList();
			
			if(!_isXML)
			{
				try
				{			
					// Rows come back with the highest id first.
					string sqlSelect="SELECT text,url,id,date,title FROM links order by id desc";


					SqlConnection connect=new SqlConnection(str);


					if(connect.State==ConnectionState.Closed)
						connect.Open();
                
					SqlCommand com=new SqlCommand(sqlSelect,connect);

					// Disposing the reader closes the connection too, also when a read or cast throws.
					using(SqlDataReader dread=com.ExecuteReader(CommandBehavior.CloseConnection))
					while(dread.Read())
					{

						Anchor anchor=new Anchor();
							
						anchor.Id=Convert.ToInt32(dread["id"]);
						anchor.Url=dread["url"].ToString();
						anchor.Text=dread["text"].ToString();
						// The direct cast requires a non-null datetime value; a NULL date arrives
						// as DBNull and the cast throws.
						anchor.Date=(DateTime) dread["date"];
						anchor.Title=dread["title"].ToString();
	
						aList.Add(anchor);
					}
				
					connect.Close();
				}
				catch(Exception exp)
				{
					throw exp;
				}
			}
			else
			{

				try
				{
					XmlDocument xmlDoc=new XmlDocument();
					// With no resolver, external DTDs and entities referenced by the document are
					// not fetched.
					xmlDoc.XmlResolver=null;

					xmlDoc.Load(str);
					
					XPathNavigator nav;
					XPathNodeIterator newslinks;

					nav = xmlDoc.CreateNavigator();
					newslinks = nav.Select("marquee/topic");

					XPathNodeIterator nodset;
					// i is the 1-based XPath position of the current topic, kept in step with the
					// iterator so that, for example, the third topic read re-selects
					// marquee/topic[3]/url.
					int i=1;

					while(newslinks.MoveNext())
					{

						Anchor anchor=new Anchor();
						// Missing attributes return empty strings, which these conversions reject
						// with a FormatException; the date uses the current culture.
						anchor.Id=Convert.ToInt32(newslinks.Current.GetAttribute("tpID","").ToString());
						anchor.Date=Convert.ToDateTime(newslinks.Current.GetAttribute("postDate","").ToString());
						
						nodset=nav.Select("marquee/topic[" + i +"]/url");
						nodset.MoveNext();
						anchor.Url=nodset.Current.GetAttribute("value","").ToString();
						anchor.Text=nodset.Current.Value.ToString();

						nodset = nav.Select("marquee/topic[" + i + "]/hint");
						nodset.MoveNext();
						anchor.Title=nodset.Current.Value.ToString();

						aList.Add(anchor);
						i++;
					}
				

				}
				catch(Exception exp)
				{
					throw exp;
				}

				

			}

			return aList;

		}
	}
}
