/*
 * Builds the XML text of a browse request. ToString creates a document with a UTF-8 declaration
 * and a BrowseRequest root. serialize then fills that root with the base run-request attributes,
 * followed by direction, parameter identifier, file and log level.
 */
using System;
using System.Xml;

namespace ModelBridgeDriver
{
	internal class BrowseRequest : BridgeRunRequest
	{
		public DirectionType Direction { get; set; }
		public String BrowseParameterIdentifier { get; set; }
		public String BrowseFile { get; set; }
		public LogLevelType LogLevel { get; set; }
		public ValidationLevelType ValidationLevel { get; set; }

		public override void serialize(XmlDocument doc, XmlElement element)
		{
			base.serialize(doc, element);

			element.SetAttribute("direction", Direction == DirectionType.EXPORT ? "EXPORT" : "IMPORT");
			element.SetAttribute("browseParameterIdentifier", BrowseParameterIdentifier);
			element.SetAttribute("file", BrowseFile);
			// The log level is written as the enum's underlying integer, not its name.
			element.SetAttribute("logLevel", ((int)LogLevel).ToString());
		}

		public override string ToString()
		{
			XmlDocument doc = new XmlDocument();

			XmlDeclaration xmldecl = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
			XmlElement root = doc.DocumentElement;
			doc.InsertBefore(xmldecl, root);

			XmlElement E = doc.CreateElement(string.Empty, "BrowseRequest", string.Empty);
			doc.AppendChild(E);

			serialize(doc, E);

			return doc.OuterXml;
		}

	}
}
