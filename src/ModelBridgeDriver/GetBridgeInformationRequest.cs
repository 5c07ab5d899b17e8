/*
 * Produces the XML text that asks for one bridge's details. ToString makes a
 * GetBridgeInformationRequest root, and serialize adds the base attributes plus the identifier and
 * direction.
 */
using System;
using System.Xml;
using ModelBridgeInterfaceDotNet;

namespace ModelBridgeDriver
{
	internal class GetBridgeInformationRequest : Request
	{
		public String BridgeIdentifier { get; set; }
		public DirectionType Direction { get; set; }
		public String BridgeDisplayName { get; set; }

		public override void serialize(XmlDocument doc, XmlElement element)
		{
			base.serialize(doc, element);

			element.SetAttribute("bridgeIdentifier", BridgeIdentifier);
			element.SetAttribute("direction", Direction == DirectionType.EXPORT ? "EXPORT" : "IMPORT");
		}

		public override string ToString()
		{
			XmlDocument doc = new XmlDocument();

			XmlDeclaration xmldecl = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
			// A fresh document has no root, so root is null and InsertBefore places the
			// declaration as the first node, ahead of the root appended next.
			XmlElement root = doc.DocumentElement;
			doc.InsertBefore(xmldecl, root);

			XmlElement E = doc.CreateElement(string.Empty, "GetBridgeInformationRequest", string.Empty);
			doc.AppendChild(E);

			serialize(doc, E);

			return doc.OuterXml;
		}

	}
}
