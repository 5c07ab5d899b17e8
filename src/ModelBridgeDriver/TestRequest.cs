/*
 * Serializes a bridge run request for a test run, adding log level and direction attributes to the
 * base fields. ToString renders it as a standalone document with root TestBrivovexRequest.
 */
using System;
using System.Xml;

namespace ModelBridgeDriver
{
    public enum DirectionType { IMPORT, EXPORT };

    public class TestRequest : BridgeRunRequest
    {
        public LogLevelType LogLevel { get; set; }
        public DirectionType Direction { get; set; }

        public override void serialize(XmlDocument doc, XmlElement element)
        {
            base.serialize(doc, element);
            
            // Written as a number, like the extended request: INFO becomes "5".
            element.SetAttribute("logLevel", ((int)LogLevel).ToString());
            // Only EXPORT yields "EXPORT"; any other value yields "IMPORT".
            element.SetAttribute("direction", (Direction == DirectionType.EXPORT) ? "EXPORT" : "IMPORT");
        }

        public override String ToString()
        {
            /*
             * Create the document and the root XML element
             */
            XmlDocument doc = new XmlDocument();

            XmlDeclaration dec = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
            XmlElement root = doc.DocumentElement;
            // With no root yet, the declaration is appended first and so ends up before the root.
            doc.InsertBefore(dec, root);
            XmlElement requestElement = doc.CreateElement(string.Empty, "TestBrivovexRequest", string.Empty);
            doc.AppendChild(requestElement);
            serialize(doc, requestElement);
            return doc.OuterXml;
        }
    }
}
