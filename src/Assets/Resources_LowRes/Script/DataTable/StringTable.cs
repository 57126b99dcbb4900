/*
 * Pairs an integer index with a name for one string entry.
 */
using UnityEngine;

public class StringData
{
	public int m_nIndex;
	public string m_strName;
}
