/*
 * Parses a bridge entry. BridgeType takes the identifier and direction from its base class, then
 * reads nested DisplayName and Specification elements into helper objects. Boolean attributes
 * count as true only when they are exactly the text true.
 */
using System;
using System.Xml;

namespace ModelBridgeDriver
{
	public class BridgeSpecificationType
	{
		public String Version { get; set; }
		public String Methodology { get; set; }
		public String ProductName { get; set; }
		public String ProductVersion { get; set; }
		public String ProductCompany { get; set; }
		public String ProductWeb { get; set; }
		public bool IsMultiModel { get; set; }
		public bool IsDriverLiveDownloadEnabled { get; set; }

		public void parse(XmlElement e)
		{
			Version = e.GetAttribute("version");
			Methodology = e.GetAttribute("methodology");
			ProductCompany = e.GetAttribute("productCompany");
			ProductName = e.GetAttribute("productName");
			ProductVersion = e.GetAttribute("productVersion");
			ProductWeb = e.GetAttribute("productWeb");
			IsDriverLiveDownloadEnabled = e.GetAttribute("isDriverLiveDownloadEnabled").Equals("true");
			IsMultiModel = e.GetAttribute("isMultiModel").Equals("true");
		}

	}

	public class BridgeType : BridgeIdentifierType
	{
		public BridgeTypeDisplayName DisplayName { get; set; }
		public BridgeSpecificationType Specification { get; set; }

		/// <summary>
		/// Hides the base parse rather than overriding it, so a call through a BridgeIdentifierType
		/// reference runs only the base version.
		/// </summary>
		public new void parse(XmlElement e)
		{
			base.parse(e);
			// GetElementsByTagName searches all descendants, not just direct children; when
			// several DisplayName elements appear, each is parsed and the last one in document
			// order is kept.
			XmlNodeList elementsByTagName = e.GetElementsByTagName("DisplayName");
			for (int i = 0; i < elementsByTagName.Count; i++)
			{
				XmlElement E = (XmlElement)elementsByTagName.Item(i);

				BridgeTypeDisplayName bridgeTypeDisplayName = new BridgeTypeDisplayName();
				bridgeTypeDisplayName.parse(E);

				DisplayName = bridgeTypeDisplayName;
			}

			XmlNodeList specifications = e.GetElementsByTagName("Specification");
			// The same last-wins rule applies here; with no Specification element the property
			// stays null.
			for (int i = 0; i < specifications.Count; i++)
			{
				Specification = new BridgeSpecificationType();
				Specification.parse((XmlElement)specifications[i]);
			}
		}
	}

	public class BridgeTypeDisplayName
	{
		public String BridgeDisplayName { get; set; }

		public void parse(XmlElement e)
		{
			BridgeDisplayName = e.GetAttribute("bridgeDisplayName");
		}

		public bool lastUsed { get; set; }
	}
}
