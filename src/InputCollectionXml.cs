using System.Xml;
using System.Xml.Serialization;

/// <summary>
/// Base of XML-read classes that also keep their other elements and attributes as plain text:
/// this["img_sprite"] gives the text of an &lt;img_sprite&gt; element (or attribute) that the
/// subclass does not map itself.
/// </summary>
public class InputCollectionXml {
	[XmlAnyElement]
	public XmlElement[] elements;

	[XmlAnyAttribute]
	public XmlAttribute[] attributes;

	/// <summary>
	/// Null when no such element or attribute was read.
	/// </summary>
	public string this[string key] {
		get {
			if (elements != null) {
				foreach (XmlElement element in elements) {
					if (element.Name == key)
						return element.InnerText;
				}
			}
			if (attributes != null) {
				foreach (XmlAttribute attribute in attributes) {
					if (attribute.Name == key)
						return attribute.Value;
				}
			}
			return null;
		}
	}
}
