/*
 * Holds one ticker item: numeric id, link address, link text, a title shown above the link, and a
 * date, filled by Data.GetNews and read when rendering.
 */
using System;

namespace selnoTix
{
	public class Anchor
	{
		private int id;
		private string url;
		private string text;
		private string title;
		private DateTime date;

		public Anchor()
		{
			
		}

		public int Id
		{
			get { return id;}
			set { id = value;}
		}

		public string Url
		{
			get { return url;}
			set { url = value;}
		}

		public string Text
		{
			get { return text;}
			set { text = value;}
		}


		public DateTime Date
		{
			get { return date;}
			set { date = value;}
		}

		public string Title
		{
			get { return title;}
			set { title = value;}
		}

	}
	
}
