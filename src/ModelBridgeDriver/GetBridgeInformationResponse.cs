/*
 * Parses the reply that describes one bridge. The response reads the identifier, name, direction
 * and description, keeps the last Specification, and builds one parameter object per
 * BridgeParameter element. Each parameter in turn reads its attributes, file extensions, default
 * value and possible values. Enum attributes go through Enum.Parse, so a missing or unknown name
 * throws instead of falling back to a default.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace ModelBridgeDriver
{
	public class GetBridgeInformationResponse : Response
	{

		public String BridgeIdentifier { get; set; }
		public String BridgeDisplayName { get; set; }
		public DirectionType Direction { get; set; }
		public String Description { get; set; }
		public List<GetBridgeInformationResponseBridgeParameter> Parameters { get; set; }
		public BridgeSpecificationType Specification { get; set; }

		protected override void parse(XmlElement e)
		{
			BridgeIdentifier = e.GetAttribute("bridgeIdentifier");
			BridgeDisplayName = e.GetAttribute("bridgeDisplayName");
			String dir = e.GetAttribute("direction");
			// Enum.Parse is case-sensitive here and needs a member name such as IMPORT; an empty
			// attribute throws ArgumentException.
			Direction = (DirectionType)Enum.Parse(typeof(DirectionType), dir);
			Description = e.GetAttribute("description");

			XmlNodeList specifications = e.GetElementsByTagName("Specification");
			for (int i = 0; i < specifications.Count; i++)
			{
				XmlElement E = (XmlElement)specifications[i];
				Specification = new BridgeSpecificationType();
				Specification.parse(E);
			}

			Parameters = new List<GetBridgeInformationResponseBridgeParameter>();

			// The descendant search collects BridgeParameter elements at any depth below the
			// response, in document order.
			XmlNodeList bridgeParameters = e.GetElementsByTagName("BridgeParameter");
			for (int i = 0; i < bridgeParameters.Count; i++)
			{
				XmlElement E = (XmlElement)bridgeParameters[i];
				GetBridgeInformationResponseBridgeParameter p = new GetBridgeInformationResponseBridgeParameter();
				p.parse(E);
				Parameters.Add(p);
			}
		}
	}

	public class GetBridgeInformationResponseBridgeParameter {
		public List<GetBridgeInformationResponseBridgeParameterPossibleValue> PossibleValues { get; set; }
		public List<String> FileExtensions { get; set; }
		public BridgeParameterValue DefaultValue { get; set; }
		public String Identifier { get; set; }
		public String DisplayName { get; set; }
		public ParameterType Type { get; set; }
		public bool Mandatory { get; set; }
		public String Description { get; set; }
		public bool Transferable { get; set; }
		public OpenModeType OpenMode { get; set; }

		public void parse(XmlElement e)
		{
			Identifier = e.GetAttribute("bridgeParameterIdentifier");
			DisplayName = e.GetAttribute("displayName");
			Description = e.GetAttribute("description");
			Mandatory = e.GetAttribute("mandatory").Equals("true");
			Transferable = e.GetAttribute("transferable").Equals("true");
			Type = ParameterType.STRING;
			String type = e.GetAttribute("type");
			Type = (ParameterType)Enum.Parse(typeof(ParameterType), type);
			OpenMode = OpenModeType.DEFAULT;

			// Only FILE and DIRECTORY parameters read openMode, and for these two a missing
			// openMode throws; every other type keeps DEFAULT.
			if (Type == ParameterType.FILE || Type == ParameterType.DIRECTORY)
			{
				String s = e.GetAttribute("openMode");
				OpenMode = (OpenModeType)Enum.Parse(typeof(OpenModeType), s);
			}

			FileExtensions = new List<String>();
			// Each FileExtension element's text is added as it is, duplicates included.
			XmlNodeList fileExtensions = e.GetElementsByTagName("FileExtension");
			for (int i = 0; i < fileExtensions.Count; i++)
			{
				XmlElement E = (XmlElement)fileExtensions[i];
				FileExtensions.Add(E.InnerText);
			}

			// Starts as an empty value so callers always get a non-null DefaultValue; if several
			// DefaultValue elements occur, the last one's text wins.
			DefaultValue = new BridgeParameterValue();
			DefaultValue.value = "";
			XmlNodeList defaultValue = e.GetElementsByTagName("DefaultValue");
			for (int i = 0; i < defaultValue.Count; i++)
			{
				XmlElement E = (XmlElement)defaultValue[i];
				DefaultValue.value = E.InnerText;
			}


			PossibleValues = new List<GetBridgeInformationResponseBridgeParameterPossibleValue>();
			// The search runs only under this parameter's element, so possible values that belong
			// to other parameters are not picked up.
			XmlNodeList possibleValues = e.GetElementsByTagName("PossibleValue");
			for (int i = 0; i < possibleValues.Count; i++)
			{
				XmlElement E = (XmlElement)possibleValues[i];
				GetBridgeInformationResponseBridgeParameterPossibleValue possibleValue = new GetBridgeInformationResponseBridgeParameterPossibleValue();
				possibleValue.parse(E);
				PossibleValues.Add(possibleValue);
			}
		}
	}

	public class GetBridgeInformationResponseBridgeParameterPossibleValue
	{
		public String Identifier { get; set; }
		public String Value { get; set; }

		/// <summary>
		/// Identifier comes from the attribute, and Value is the element's whole text content, with
		/// any nested text concatenated.
		/// </summary>
		public void parse(XmlElement e)
		{
			Identifier = e.GetAttribute("identifier");
			Value = e.InnerText;
		}
	}
}
