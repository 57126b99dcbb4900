// Stands in for the XMLParser script: reads an XML text with System.Xml into XMLNode tables ("_text", "@attr", lists of child elements).
using System.IO;
using System.Xml;

public class XMLParser
{
	const string TEXT = "_text";

	// Gives the document node: its children under the root element's name, e.g. "table>0>row".
	public XMLNode Parse(string content)
	{
		XMLNode rootNode = new XMLNode();
		rootNode[TEXT] = string.Empty;

		// no text (a missing data file) gives the bare document node, as the original parser does
		if (string.IsNullOrEmpty(content))
			return rootNode;
		if (content[0] == '\uFEFF')
			content = content.Substring(1);

		XmlReaderSettings settings = new XmlReaderSettings();
		settings.DtdProcessing = DtdProcessing.Ignore;
		settings.IgnoreComments = true;
		settings.IgnoreProcessingInstructions = true;
		settings.IgnoreWhitespace = true;

		XMLNodeList parents = new XMLNodeList();
		XMLNode currentNode = rootNode;

		using (XmlReader reader = XmlReader.Create(new StringReader(content), settings))
		{
			while (reader.Read())
			{
				switch (reader.NodeType)
				{
				case XmlNodeType.Element:
					XMLNode newNode = new XMLNode();
					newNode[TEXT] = string.Empty;
					bool empty = reader.IsEmptyElement;
					string nodeName = reader.Name;
					if (reader.MoveToFirstAttribute())
					{
						do
						{
							newNode["@" + reader.Name] = reader.Value;
						} while (reader.MoveToNextAttribute());
						reader.MoveToElement();
					}

					XMLNodeList siblings = currentNode[nodeName] as XMLNodeList;
					if (siblings == null)
					{
						siblings = new XMLNodeList();
						currentNode[nodeName] = siblings;
					}
					siblings.Add(newNode);

					if (!empty)
					{
						parents.Add(currentNode);
						currentNode = newNode;
					}
					break;
				case XmlNodeType.Text:
				case XmlNodeType.CDATA:
				case XmlNodeType.SignificantWhitespace:
					currentNode[TEXT] = (string)currentNode[TEXT] + reader.Value;
					break;
				case XmlNodeType.EndElement:
					currentNode = (XMLNode)parents[parents.Count - 1];
					parents.RemoveAt(parents.Count - 1);
					break;
				}
			}
		}
		return rootNode;
	}
}
