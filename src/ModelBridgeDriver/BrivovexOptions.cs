using System.Collections.Generic;

namespace ModelBridgeDriver
{
	/// <summary>
	/// The parameter values given to a bridge.
	/// </summary>
	public class BrivovexOptions : List<BrivovexOption>
	{
	}
}
