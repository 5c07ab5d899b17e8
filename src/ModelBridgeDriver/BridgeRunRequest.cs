/*
 * Writes the attributes shared by bridge-running requests onto a given element; subclass serialize
 * methods call this first and then add their own attributes.
 */
using System;
using System.Xml;

namespace ModelBridgeDriver
{
	public class BridgeRunRequest : Request
	{
		public String BridgeId { get; set; }

		public String BridgeDisplayName { get; set; }

		public bool DisableLog { get; set; }

		public BrivovexOptions UserOptions { get; set; } //may be null!!!

		public override void serialize(XmlDocument doc, XmlElement element)
		{
			base.serialize(doc, element);

			element.SetAttribute("bridgeIdentifier", BridgeId);
			element.SetAttribute("bridgeDisplayName", BridgeDisplayName);
			element.SetAttribute("disableLog", DisableLog ? "true" : "false");

			// Each option becomes a BridgeParameter child, in enumeration order, with its name and
			// client text as attributes and its value as text content; no children are written
			// when options are absent.
			if (UserOptions != null)
			{
				foreach (BrivovexOption bp in UserOptions)
				{
					XmlElement E = doc.CreateElement("BridgeParameter");
					element.AppendChild(E);
					E.SetAttribute("bridgeParameterIdentifier", bp.Name);
					E.SetAttribute("clientSpecifiedText", bp.ClientSpecifiedText);
					XmlText valueText = doc.CreateTextNode(bp.Value);
					E.AppendChild(valueText);
				}
			}

		}

	}
}
