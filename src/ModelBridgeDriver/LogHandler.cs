using System;
using System.Xml;
using ModelBridgeInterfaceDotNet;

namespace ModelBridgeDriver
{
	/// <summary>
	/// Receives the tool's log one message at a time, both the lines streamed from its standard
	/// error and the Log of a reply.
	/// </summary>
	public abstract class LogHandler : ILogHandler, ILogger
	{
		public abstract void PrintLogMessage(LogMessageType obj);

		/// <summary>
		/// An XML line is one Message element; plain text becomes an INFO message.
		/// </summary>
		public void PrintLogMessage(String text, Boolean isXml)
		{
			LogMessageType m = new LogMessageType();
			if (isXml)
			{
				XmlDocument doc = new XmlDocument();
				doc.LoadXml(text);
				m.parse(doc.DocumentElement);
			}
			else
			{
				m.Type = LogLevelType.INFO;
				m.Message = text;
			}
			PrintLogMessage(m);
		}

		public void printLogMessages(LogType log)
		{
			foreach (LogMessageType m in log.Messages)
			{
				PrintLogMessage(m);
			}
		}
	}
}
