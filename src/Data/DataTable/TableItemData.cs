/*
 * Holds the attributes of one item behind properties, plus a few public flags and a list that
 * other code fills. The color is kept as three bytes set from a packed RGB integer and read back
 * as fractions of 255.
 */
using System.Collections;
using System;

public class ItemData
{
	private	int				m_nID;
	private UInt16			m_nGrade;
	private	EnumList.Gender m_Gender;
	private	EnumList.ItemGroup	m_Group;
	private EnumList.PayType m_PayType;
	private	uint m_nPayValue;
	private	EnumList.StyleType	m_StyleType;
	private uint m_nStyleValue;
	private	string m_strMeshID;
	private	string m_strTextureID;
	private	string m_strTextureHiddenID;
	private bool m_blnIsBodyHide;
	private bool m_blnIsBodyShoulderHide;
	private UInt16				m_nDurationDay;
	private uint				m_nExp;


	/// <summary>
	/// These public fields start as false or 0, and nothing in this class writes them.
	/// </summary>
	public bool m_bHot = false;
	public bool m_bChangeCost = false;
	public bool m_bChangeCostEnable = false;
	public uint m_nPayValueChaged = 0;
	/// <summary>
	/// Stores one byte per channel: red, green and blue, in that order.
	/// </summary>
	private	byte[] m_byColor = new byte[3];
	
	public int ID
	{
		get { return m_nID; }
		set{ m_nID = value; }
	}
	public UInt16 Grade
	{
		get { return m_nGrade; }
		set{ m_nGrade = value; }
	}
	public EnumList.Gender Gender
	{
		get { return m_Gender; }
		set{ m_Gender = value; }
	}
	public EnumList.ItemGroup Group
	{
		get { return m_Group; }
		set{ m_Group = value; }
	}
	public uint StyleValue
	{
		get { return m_nStyleValue; }
		set{ m_nStyleValue = value; }
	}
	public uint PayValue
	{
		get { return m_nPayValue; }
		set{ m_nPayValue = value; }
	}
	public EnumList.PayType PayType
	{
		get { return m_PayType; }
		set{ m_PayType = value; }
	}
	public EnumList.StyleType StyleType
	{
		get { return m_StyleType; }
		set{ m_StyleType = value; }
	}
	public string MeshID
	{
		get { return m_strMeshID; }
		set{ m_strMeshID = value; }
	}
	public string TextureID
	{
		get { return m_strTextureID; }
		set{ m_strTextureID = value; }
	}
	public string TextureHiddenID
	{
		get { return m_strTextureHiddenID; }
		set { m_strTextureHiddenID = value; }
	}
	/// <summary>
	/// Keeps only the low 24 bits. For example, 0xFF8000 gives 255, 128 and 0.
	/// </summary>
	public void SetColor(int color)
	{
		m_byColor[0] = (byte)((color>>16) & 0xff);
		m_byColor[1] = (byte)((color>>8) & 0xff);
		m_byColor[2] = (byte)(color & 0xff);
	}
	
	/// <summary>
	/// Valid indices are 0 to 2. With the bytes above, index 1 returns 128/255, about 0.502.
	/// </summary>
	public float GetColor(int index)
	{
		return (float)m_byColor[index]/255;
	}
	
	public bool IsBodyHide
	{
		get { return m_blnIsBodyHide; }
		set { m_blnIsBodyHide = value; }
	}
	public bool IsBodyShoulderHide
	{
		get { return m_blnIsBodyShoulderHide; }
		set { m_blnIsBodyShoulderHide = value; }
	}
	public UInt16 DurationDay
	{
		get { return m_nDurationDay; }
		set { m_nDurationDay = value; }
	}
	
	public uint Exp
	{
		get { return m_nExp; }
		set { m_nExp = value; }
	}

	/// <summary>
	/// Starts empty, and this class does not fix its element type.
	/// </summary>
	public ArrayList m_nWeeklyNOs = new ArrayList();
}
