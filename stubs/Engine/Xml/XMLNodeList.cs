// Stands in for the XMLParser script's XMLNodeList: the same-named child elements of an XMLNode, in document order.
using System.Collections;

public class XMLNodeList : ArrayList
{
}
