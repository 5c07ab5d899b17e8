using System;

namespace ModelBridgeDriver
{
	/// <summary>
	/// The driver's own error messages, each turned into an ERROR log message by Generate.
	/// </summary>
	public class BrivovexDriverLiterals
	{
		public static readonly BrivovexDriverLiterals CREATE_PROCESS_FAILED = new BrivovexDriverLiterals("CREATE_PROCESS_FAILED", "The process of the tool could not be created: {0}");
		public static readonly BrivovexDriverLiterals UNABLE_TO_START_JVM = new BrivovexDriverLiterals("UNABLE_TO_START_JVM", "Unable to start the Java virtual machine of the tool.");
		public static readonly BrivovexDriverLiterals BRIVOVEX_FAILED = new BrivovexDriverLiterals("BRIVOVEX_FAILED", "The tool failed with exit code {0}.");
		public static readonly BrivovexDriverLiterals EMPTY_RESPONSE = new BrivovexDriverLiterals("EMPTY_RESPONSE", "The tool gave an empty response.");

		private String code;
		private String text;

		private BrivovexDriverLiterals(String code, String text)
		{
			this.code = code;
			this.text = text;
		}

		public LogMessageType Generate()
		{
			return Generate(null, new object[0]);
		}

		public LogMessageType Generate(object[] args)
		{
			return Generate(null, args);
		}

		public LogMessageType Generate(Exception e, object[] args)
		{
			LogMessageType m = new LogMessageType();
			m.Type = LogLevelType.ERROR;
			m.Code = code;
			m.Message = String.Format(text, args);
			if (e != null)
			{
				m.StackTrace = e.StackTrace;
			}
			return m;
		}
	}
}
