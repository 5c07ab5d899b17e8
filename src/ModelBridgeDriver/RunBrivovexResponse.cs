/*
 * Reads the Log element of a response's XML into a LogType.
 */
using System.Xml;

namespace ModelBridgeDriver
{
    class RunBrivovexResponse : Response
    {
        public LogType Log { get; set; }

        protected override void parse(XmlElement e)
        {
            // GetElementsByTagName searches all descendants in document order, and each match
            // replaces Log, so the last one is kept.
            XmlNodeList logNodes = e.GetElementsByTagName("Log");
            if (logNodes != null)
            {
                for (int i = 0; i < logNodes.Count; i++)
                {
                    XmlElement logElement = (XmlElement)logNodes[i];
                    Log = new LogType();
                    Log.parse(logElement);
                }
            }
        }
    }
}
