using System.Xml;

namespace ModelBridgeDriver
{
	/// <summary>
	/// Base of every request sent to the tool; each subclass writes its own attributes.
	/// </summary>
	public abstract class Request
	{
		public virtual void serialize(XmlDocument doc, XmlElement element)
		{
		}
	}
}
