using System;

namespace ModelBridgeDriver
{
	public class BrivovexOption
	{
		public String Name { get; set; }
		public String ClientSpecifiedText { get; set; }
		public String Value { get; set; }
	}
}
