// Stands in for the EZ GUI kit: UIManager, the scene's UI manager that holds the font texts use when they name none.
using UnityEngine;

public class UIManager : MonoBehaviour
{
	public TextAsset defaultFont;
	public Material defaultFontMaterial;
}
