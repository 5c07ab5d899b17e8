/*
 * Parses the bridge list reply. The direction goes through Enum.Parse, which throws on an unknown
 * or missing value. One BridgeType is then built per Bridge element found anywhere below the root,
 * in document order.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace ModelBridgeDriver
{
	public class GetBridgeListResponse : Response
	{
		public DirectionType Direction { get; set; }
		public List<BridgeType> Bridges { get; set; }

		protected override void parse(XmlElement e)
		{
			String dir = e.GetAttribute("direction");
			Direction = (DirectionType)Enum.Parse(typeof(DirectionType), dir);

			Bridges = new List<BridgeType>();

			XmlNodeList elements = e.GetElementsByTagName("Bridge");
			for (int i = 0; i < elements.Count; i++)
			{
				XmlElement E = (XmlElement)elements.Item(i);

				BridgeType b = new BridgeType();

				b.parse(E);

				Bridges.Add(b);
			}
		}
	}
}
