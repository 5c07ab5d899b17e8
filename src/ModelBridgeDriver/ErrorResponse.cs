/*
 * Parses an error response's code and log. Log elements are searched at any depth and the last one
 * parsed wins; with no Log element, Log stays null.
 */
using System;
using System.Xml;

namespace ModelBridgeDriver
{
	public class ErrorResponse : Response
	{
		public String ErrorCode { get; set; }
		public LogType Log { get; set; }

		protected override void parse(XmlElement e)
		{

			ErrorCode = e.GetAttribute("errorCode");

			XmlNodeList elements = e.GetElementsByTagName("Log");
			if (elements != null)
			{
				for (int i = 0; i < elements.Count; i++)
				{
					XmlElement E = (XmlElement)elements[i];
					Log = new LogType();
					Log.parse(E);
				}
			}
		}
	}
}
