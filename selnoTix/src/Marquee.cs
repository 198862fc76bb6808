/*
 * Server control that renders news links as a scrolling HTML marquee. The properties only store
 * styling and source settings; Render reads them, asks Data.GetNews for the items using
 * ConnectionString as either a database connection string or an XML location depending on IsXML,
 * and passes the list to AnchorsListHtmlGenerator. That method builds the per-item HTML, and
 * Render wraps it in the marquee tag and optional bold. Data is fetched again on every render.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace selnoTix
{
	
	[DefaultProperty("Text"), 
	ToolboxData("<{0}:Marquee runat=server></{0}:Marquee>")]
	public class Marquee : WebControl
	{
		private string text;
		private string linkFontSize="2";
		private string titleFontSize="3";
		private string connectionStr;
		private string listItemImageSrc;
		private Color urlForeColor=System.Drawing.Color.Gray;
		private Color urlTitleForeColor=System.Drawing.Color.Green;
		private int height=150;
		private int width=200;
		/// <summary>
		/// Left unset, this holds the enum's zero value, Direction.up.
		/// </summary>
		private Direction marqueeDirection;
		/// <summary>
		/// True by default, so ConnectionString is read as an XML location unless IsXML is set to
		/// false.
		/// </summary>
		private bool isXML=true;
		private bool showTitle = true;
		private bool arabicSupport=true;
		private bool fbold=true;
		private bool tfbold=false;
		private bool urlUnderLine=true;
		private bool showImage = true;
		/// <summary>
		/// Set to true only in OnInit when ConnectionString is still null at that point; nothing
		/// here sets it back to false.
		/// </summary>
		public bool reqFlag;

		[Bindable(true), Category("Appearance"), DefaultValue("")]
		public string Text
		{
			get 
			{
				return text;
			}
			
			set
			{
				text = value;
			}
		}


		public string ConnectionString
		{
			get
			{
				return connectionStr;
			}
			set
			{
				connectionStr = value;
			}
		}

		public string UrlFontSize
		{
			get
			{
				return linkFontSize;
			}
			set
			{
				linkFontSize = value;
			}
		}

		public string TitleFontSize
		{
			get
			{
				return titleFontSize;
			}
			set
			{
				titleFontSize = value;
			}
		}



		public Direction MarqueeDirection
		{
			get
			{
				return marqueeDirection;
			}
			set
			{
				marqueeDirection = value;
			}
		}


		public string ItemsListImageSource
		{
			get
			{
				return listItemImageSrc;
			}
			set
			{
				listItemImageSrc = value;
			}
		}



		public Color UrlForColor
		{
			get
			{
				return urlForeColor;
			}
			set
			{
				urlForeColor = value;
			}
		}

		public Color UrlTitleForeColor
		{
			get
			{
				return urlTitleForeColor;
			}
			set
			{
				urlTitleForeColor = value;
			}
		}

		public int MarqueeWidth
		{
			get
			{
				return width;
			}
			set
			{
				width = value;
			}
		}

		public int MarqueeHeight
		{
			get
			{
				return height;
			}
			set
			{
				height = value;
			}
		}


		public bool ShowTitle
		{
			get
			{
				return showTitle;
			}
			set
			{
				showTitle = value;
			}
		}

		public bool ArabicSupport
		{
			get
			{
				return arabicSupport;
			}
			set
			{
				arabicSupport = value;
			}
		}

		public bool FontBold
		{
			get
			{
				return fbold;				
			}
			set
			{
				fbold = value;				
			}
		}

		public bool TitleFontBold
		{
			get
			{
				return tfbold;				
			}
			set
			{
				tfbold = value;				
			}
		}

		public bool ShowUrlUnderLine
		{
			get
			{
				return urlUnderLine;				
			}
			set
			{
				urlUnderLine = value;				
			}
		}

		public bool ShowImage
		{
			get
			{
				return showImage;
			}
			set
			{
				showImage = value;				
			}
		}

		public bool IsXML
		{
			get
			{
				return isXML;
			}
			set
			{
				isXML = value;
			}
		}


		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);

			if(connectionStr==null)
				reqFlag=true;
		}


		protected override void Render(HtmlTextWriter output)
		{

			Data d=new Data();

			try
			{
                           
				// The enum names up, down, left and right are written as-is, matching the marquee
				// direction values; mouse hover stops scrolling and leaving restarts it.
				output.Write("<marquee onmouseover=this.stop() onmouseout=this.start() scrollamount=2 scrolldelay=10 direction=" + marqueeDirection.ToString() + " width=" + width + " height=" + height +">");
				
				
				if(this.FontBold)
					output.Write("<b>");
				// An empty list produces an empty string, so the marquee is still emitted with no
				// items.
				output.Write(AnchorsListHtmlGenerator(d.GetNews(connectionStr,isXML)));
				if(this.FontBold)
					output.Write("</b>");

				output.Write("</marquee>");

			}
			catch(Exception exp)
			{
				// Any load or render failure's message is written, encoded, into the page output in
				// place of the ticker. The marquee tag may then be left open.
				output.Write(HttpUtility.HtmlEncode(exp.Message));
			}

		}

		
		/// <summary>
		/// The Title and Text values are HTML-encoded and the Url value is attribute-encoded; the
		/// image source is written without quotes or encoding.
		/// </summary>
		protected string AnchorsListHtmlGenerator(ArrayList aList)
		{
			StringBuilder htmlResults = new StringBuilder();

			string pDir;

			// ArabicSupport defaults to true, so item paragraphs are right-to-left unless it is
			// turned off.
			if ( arabicSupport )
				pDir="rtl";
			else
				pDir="ltr";

			bool up_Down;

			// Vertical scrolling wraps each item in paragraphs so items stack; left and right keep
			// everything inline in one horizontal run.
			switch(marqueeDirection)
			{
				case Direction.up:
				case Direction.down:
					up_Down = true;
					break;

				default : up_Down = false;
					break;
			}


			for(int i=0 ; i < aList.Count ; i++)
			{

				if(this.ShowTitle)
				{
					if(this.TitleFontBold)
						htmlResults.Append("<b>");

					if ( up_Down )
						htmlResults.Append( "<p dir=\"" + pDir +"\">" );

					// Color.Name yields a known name such as Gray, or for a color built from ARGB
					// values its hex value without a leading #.
					htmlResults.Append("<font size=\"" + titleFontSize + "\" color=\"" + urlTitleForeColor.Name.ToString() + "\">");
					htmlResults.Append(HttpUtility.HtmlEncode(((Anchor)aList[i]).Title.ToString()));
					htmlResults.Append("</font>");

					if ( up_Down )
						htmlResults.Append( "</p>" );

					if(this.TitleFontBold)
						htmlResults.Append("</b>");
				}


				// The title and link sit in separate paragraphs in vertical mode, so the title
				// appears above its link.
				if ( up_Down )
					htmlResults.Append( "<p dir=\"" + pDir +"\">" );

				if(this.showImage)
				{
					htmlResults.Append("<img src=" + listItemImageSrc + ">");
				}
				
				htmlResults.Append("<A href=\"" + HttpUtility.HtmlAttributeEncode(((Anchor)aList[i]).Url) + "\">");
				htmlResults.Append("<font size=\"" );
				htmlResults.Append(linkFontSize + "\" color=\"" + urlForeColor.Name.ToString() + "\">");
				htmlResults.Append(HttpUtility.HtmlEncode(((Anchor)aList[i]).Text.ToString()));
				htmlResults.Append("</font></A>");

				// The extra empty paragraph adds a blank line between consecutive items.
				if ( up_Down )
					htmlResults.Append( "</p><p>&nbsp;</p>" );

			}

			return htmlResults.ToString();

		}


	}

	public enum Direction {up,down,left,right}

}
