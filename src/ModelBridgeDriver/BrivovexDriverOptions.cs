using System;

namespace ModelBridgeDriver
{
	public class BrivovexDriverOptions
	{
		/// <summary>
		/// Passed to the tool as -ts when not empty.
		/// </summary>
		public String TroubleshootingDirectory { get; set; }
	}
}
