using System.Collections.Generic;
using System.Xml;

namespace ModelBridgeDriver
{
	public class LogType
	{
		public List<LogMessageType> Messages { get; set; }

		/// <summary>
		/// Reads every common:Message element, in document order.
		/// </summary>
		public void parse(XmlElement e)
		{
			Messages = new List<LogMessageType>();

			XmlNodeList elements = e.GetElementsByTagName("Message", "http://draranix.com/integration/common/5");
			for (int i = 0; i < elements.Count; i++)
			{
				LogMessageType m = new LogMessageType();
				m.parse((XmlElement)elements[i]);
				Messages.Add(m);
			}
		}
	}
}
