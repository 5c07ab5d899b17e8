/*
 * Produces the XML text that requests the list of bridges for one direction. ToString builds a
 * GetBridgeListRequest root, and serialize adds the base attributes, the direction and the
 * specification flag.
 */
using System.Xml;
using ModelBridgeInterfaceDotNet;

namespace ModelBridgeDriver
{
	public class GetBridgeListRequest : Request
	{
		public DirectionType Direction { get; set; }
		public bool WithSpecification { get; set; }

		public override void serialize(XmlDocument doc, XmlElement element)
		{
			base.serialize(doc, element);

			element.SetAttribute("direction", Direction == DirectionType.EXPORT ? "EXPORT" : "IMPORT");
			// The flag goes out as lowercase true or false, which is the same form the parsers
			// here read booleans from.
			element.SetAttribute("specification", WithSpecification ? "true" : "false");

		}

		public override string ToString()
		{
			XmlDocument doc = new XmlDocument();

			XmlDeclaration xmldecl = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
			XmlElement root = doc.DocumentElement;
			doc.InsertBefore(xmldecl, root);

			XmlElement E = doc.CreateElement(string.Empty, "GetBridgeListRequest", string.Empty);
			doc.AppendChild(E);

			serialize(doc, E);

			return doc.OuterXml;
		}

	}
}
