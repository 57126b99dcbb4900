// Stands in for the EZ GUI kit: SpriteText, a text drawn with a bitmap font (its text, colour and laid-out width).
using System;
using System.Text.RegularExpressions;
using UnityEngine;

public class SpriteText : MonoBehaviour
{
	// Colour tags inside a text, [#RRGGBB] or [#RRGGBBAA]; they take no room.
	static readonly Regex s_ColorTag = new Regex(@"\[#[0-9A-Fa-f]{6}([0-9A-Fa-f]{2})?\]");

	// The text as set up on the object; setting this field directly does not lay the text out again.
	public string text = "";
	public Color color = Color.white;
	// Height of a line in world units; the font stands in as monospaced, each character as wide as a line is high.
	public float characterSize = 1f;
	// Advance from one character to the next, in character widths.
	public float characterSpacing = 1f;

	float m_fTotalWidth;

	public string Text
	{
		get { return text; }
		set
		{
			text = value ?? "";
			LayoutText();
		}
	}

	public Color Color
	{
		get { return color; }
	}

	// Width of the widest line, as last laid out.
	public float TotalWidth
	{
		get { return m_fTotalWidth; }
	}

	public void SetColor(Color c)
	{
		color = c;
	}

	// Lays the text out again for the camera; sizes are in world units, so only the layout is redone.
	public void SetCamera()
	{
		LayoutText();
	}

	void Start()
	{
		LayoutText();
	}

	void LayoutText()
	{
		int widest = 0;
		foreach (string line in s_ColorTag.Replace(text ?? "", "").Split('\n'))
			widest = Math.Max(widest, line.TrimEnd('\r').Length);
		m_fTotalWidth = widest * characterSize * characterSpacing;
	}
}
