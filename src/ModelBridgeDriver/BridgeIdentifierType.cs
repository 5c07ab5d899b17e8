/*
 * Fills an identifier and direction from an element's attributes. The direction comparison is
 * exact and case-sensitive, so anything but IMPORT, including a missing attribute, yields EXPORT.
 */
using System;
using System.Xml;

namespace ModelBridgeDriver
{
	public class BridgeIdentifierType
	{
		public String BridgeIdentifier { get; set; }
		public DirectionType Direction { get; set; }

		public void parse(XmlElement e)
		{
			BridgeIdentifier = e.GetAttribute("bridgeIdentifier");

			if (e.GetAttribute("direction").Equals("IMPORT"))
			{
				Direction = DirectionType.IMPORT;
			}
			else
			{
				Direction = DirectionType.EXPORT;
			}
		}
	}
}
