/*
 * Collects every log message in memory, in arrival order, instead of printing it, until Clear
 * empties the list.
 */
using System.Collections.Generic;

namespace ModelBridgeDriver
{
	public class BufferedLogHandler : LogHandler
	{
		public List<LogMessageType> Messages { get; set; }

		public BufferedLogHandler()
		{
			Messages = new List<LogMessageType>();
		}

		public override void PrintLogMessage(LogMessageType obj)
		{
			Messages.Add(obj);
		}

		public void Clear()
		{
			Messages.Clear();
		}
	}
}
