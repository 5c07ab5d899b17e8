/*
 * Wraps a single parameter value string, filled from a DefaultValue element's text.
 */
using System;

namespace ModelBridgeDriver
{
	public class BridgeParameterValue
	{
		public String value { get; set; }
	}
}
