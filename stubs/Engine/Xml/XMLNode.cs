// Stands in for the XMLParser script's XMLNode: an element as a Hashtable, child elements listed under their name, "@name" for attributes, "_text" for the text.
using System.Collections;

public class XMLNode : Hashtable
{
	// A path such as "table>0>row": a name picks the list of those children, a number picks one node of the list.
	public XMLNodeList GetNodeList(string path)
	{
		return GetObject(path) as XMLNodeList;
	}

	// A path ending in "_text" or "@name" gives that string; a missing name on the way gives null.
	public string GetValue(string path)
	{
		return GetObject(path) as string;
	}

	object GetObject(string path)
	{
		string[] bits = path.Split('>');
		XMLNode currentNode = this;
		XMLNodeList currentNodeList = null;
		bool listMode = false;

		for (int i = 0; i < bits.Length; i++)
		{
			if (listMode)
			{
				currentNode = (XMLNode)currentNodeList[int.Parse(bits[i])];
				listMode = false;
			}
			else
			{
				object ob = currentNode[bits[i]];
				if (ob is XMLNodeList)
				{
					currentNodeList = (XMLNodeList)ob;
					listMode = true;
				}
				else
				{
					// a leaf (text or attribute) or nothing: the path ends here
					return i == bits.Length - 1 ? ob : null;
				}
			}
		}

		if (listMode)
			return currentNodeList;
		return currentNode;
	}
}
