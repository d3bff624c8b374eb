// Stand-in for the outside XMLParser script: Parse turns a document into nested tables. A node
// maps each child tag to the list of the child elements with that tag, and "_text" to its text,
// so node["config"][0]["ui"][0]["ok"][0]["_text"] reads <config><ui><ok>. System.Xml parses.
using System.Collections;
using System.Xml;

public class XMLNode : Hashtable { }

public class XMLParser
{
	public XMLNode Parse(string content)
	{
		XmlDocument document = new XmlDocument();
		document.LoadXml(content);
		return Convert(document);
	}

	static XMLNode Convert(XmlNode element)
	{
		XMLNode node = new XMLNode();
		node["_text"] = element.InnerText;
		foreach (XmlNode child in element.ChildNodes)
		{
			if (!(child is XmlElement)) continue;
			if (!node.ContainsKey(child.Name)) node[child.Name] = new ArrayList();
			((ArrayList)node[child.Name]).Add(Convert(child));
		}
		return node;
	}
}
