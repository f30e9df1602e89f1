// Replacement for the UnityScript XML parser that XmlRequest calls: Parse(text) gives the document as Boo Hash nodes
// (name, attributes, text, children), built on the framework's System.Xml.
using System.Collections;
using System.Xml.Linq;
using Boo.Lang;

public class XMLParser
{
	public Hash Parse(string text)
	{
		return node(XDocument.Parse(text).Root);
	}

	static Hash node(XElement element)
	{
		Hash hash = new Hash();
		Hash attributes = new Hash();
		ArrayList children = new ArrayList();
		foreach (XAttribute attribute in element.Attributes()) attributes[attribute.Name.LocalName] = attribute.Value;
		foreach (XElement child in element.Elements()) children.Add(node(child));
		hash["name"] = element.Name.LocalName;
		hash["attributes"] = attributes;
		hash["text"] = element.Value;
		hash["children"] = children;
		return hash;
	}
}
