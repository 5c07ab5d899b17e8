using System;
using System.Xml;

namespace ModelBridgeDriver
{
	public class LogMessageType
	{
		public LogLevelType Type { get; set; }
		public String Code { get; set; }
		public String Message { get; set; }
		public String StackTrace { get; set; }

		/// <summary>
		/// Reads a Message element as ModelBridgeImpl writes it: type and code attributes, the
		/// message as text, the stack trace as an attribute.
		/// </summary>
		public void parse(XmlElement e)
		{
			Type = (LogLevelType)Enum.Parse(typeof(LogLevelType), e.GetAttribute("type"));
			Code = e.GetAttribute("code");
			Message = e.InnerText;
			StackTrace = e.GetAttribute("stackTrace");
		}
	}
}
