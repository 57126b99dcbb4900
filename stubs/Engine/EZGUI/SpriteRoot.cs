// Stands in for the EZ GUI kit: SpriteRoot, the base of every sprite (its size, its hidden state, its deletion).
using UnityEngine;

public abstract class SpriteRoot : MonoBehaviour
{
	public float width;
	public float height;

	protected bool m_bHidden;
	protected bool m_bDeleted;

	// A sprite draws through the renderer on its object; one is added when the object has none.
	protected virtual void Awake()
	{
		if (renderer == null) gameObject.AddComponent<Renderer>();
	}

	public virtual void SetSize(float w, float h)
	{
		width = w;
		height = h;
	}

	// Hidden sprites are not drawn and, for controls, take no input.
	public virtual void Hide(bool tf)
	{
		m_bHidden = tf;
		Renderer r = renderer;
		if (r != null) r.enabled = !tf;
	}

	// Frees the sprite before its object is destroyed: it no longer animates or takes input.
	public virtual void Delete()
	{
		m_bDeleted = true;
	}
}
