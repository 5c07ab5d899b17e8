using System;
using System.Xml;

namespace ModelBridgeDriver
{
	/// <summary>
	/// Base of every reply read from the tool.
	/// </summary>
	public abstract class Response
	{
		protected abstract void parse(XmlElement e);

		/// <summary>
		/// Reads a reply as the expected response, or as an ErrorResponse when its root is
		/// BrivovexErrorResponse.
		/// </summary>
		public static Response parse<T>(String reply) where T : Response, new()
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(reply);

			Response response;
			if (doc.DocumentElement.LocalName.Equals("BrivovexErrorResponse"))
			{
				response = new ErrorResponse();
			}
			else
			{
				response = new T();
			}
			response.parse(doc.DocumentElement);
			return response;
		}
	}
}
