// Stands in for the EZ GUI kit: SpriteBase, a sprite that plays frame animations and reports their end.
using UnityEngine;

public abstract class SpriteBase : SpriteRoot
{
	public delegate void AnimCompleteDelegate(SpriteBase sprite);

	// The sprite's animations, as set up on the prefab.
	public TextureAnim[] textureAnimations = new TextureAnim[0];

	protected AnimCompleteDelegate animCompleteDelegate;
	TextureAnim m_Playing;
	float m_fAnimTime;

	public void SetAnimCompleteDelegate(AnimCompleteDelegate del)
	{
		animCompleteDelegate = del;
	}

	public void PlayAnim(int index)
	{
		if (m_bDeleted) return;
		if (index < 0 || index >= textureAnimations.Length)
		{
			Debug.LogError("Animation index " + index + " is out of bounds on " + name + " (" + textureAnimations.Length + " animations).");
			return;
		}
		m_Playing = textureAnimations[index];
		m_fAnimTime = 0f;
	}

	protected virtual void Update()
	{
		if (m_Playing == null || m_Playing.loopCycles < 0) return;
		m_fAnimTime += Time.deltaTime;
		if (m_fAnimTime < m_Playing.Length) return;
		m_Playing = null;
		if (animCompleteDelegate != null) animCompleteDelegate(this);
	}

	public override void Delete()
	{
		base.Delete();
		m_Playing = null;
	}

	internal override Component CloneFor(GameObject owner)
	{
		SpriteBase copy = (SpriteBase)base.CloneFor(owner);
		copy.animCompleteDelegate = null;
		copy.m_Playing = null;
		copy.m_fAnimTime = 0f;
		return copy;
	}
}

// One animation of a sprite: its frames, their rate, and how often it repeats (-1: for ever).
public class TextureAnim
{
	public string name = "";
	public int frameCount = 1;
	public float framerate = 15f;
	public int loopCycles;

	public TextureAnim() { }
	public TextureAnim(string n) { name = n; }

	internal float Length { get { return frameCount * (loopCycles + 1) / framerate; } }
}
