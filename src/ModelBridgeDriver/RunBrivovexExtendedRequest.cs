/*
 * Builds the XML for an extended run request: the base fields plus validation and log level
 * attributes, with optional nested Import and Export elements, each holding a BridgeRunRequest's
 * own serialization. ToString wraps this in a new document rooted at RunBrivovexExtendedRequest
 * and returns the text.
 */
using System;
using System.Xml;

namespace ModelBridgeDriver
{
    class RunBrivovexExtendedRequest : Request
    {
        public BridgeRunRequest ImportRequest { get; set; }
        public BridgeRunRequest ExportRequest { get; set; }
        public ValidationLevelType ValidationLevel { get; set; }
        public LogLevelType LogLevel { get; set; }

        public override void serialize(XmlDocument doc, XmlElement element)
        {
            base.serialize(doc, element);
            
            // The validation level is written as its enum name, for example BASIC, not as a
            // number.
            element.SetAttribute("validationLevel", ValidationLevel.ToString());
            // The log level is written as its ordinal, so WARNING becomes "3" and DEBUG becomes
            // "6".
            element.SetAttribute("logLevel", ((int)LogLevel).ToString());

            // A null sub-request writes no element, so either or both may be absent.
            if (ImportRequest != null)
            {
                XmlElement importElement = doc.CreateElement("Import");
                element.AppendChild(importElement);
                ImportRequest.serialize(doc, importElement);
            }

            if (ExportRequest != null)
            {
                XmlElement exportElement = doc.CreateElement("Export");
                element.AppendChild(exportElement);
                ExportRequest.serialize(doc, exportElement);
            }
        }

        public override String ToString()
        {
            /*
             * Create the document and the root XML element
             */
            XmlDocument doc = new XmlDocument();

            XmlDeclaration dec = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
            XmlElement root = doc.DocumentElement;
            // The document is still empty, so DocumentElement is null and InsertBefore appends the
            // declaration; the root added next comes after it.
            doc.InsertBefore(dec, root);
            XmlElement requestElement = doc.CreateElement(string.Empty, "RunBrivovexExtendedRequest", string.Empty);
            doc.AppendChild(requestElement);
            serialize(doc, requestElement);
            return doc.OuterXml;
        }
    }
}
