/*
 * Describes one popup: heading and body text, the button layout, the board style around it, and
 * the sound effect to play.
 */
using UnityEngine;

//------------------------------------------------------------------------
// PopupData.
public class PopupData {
	public enum Type
	{
		OK,
		YesNo,
		GoStay,
		Agree,		// Agreement用。ポップアップとしての分岐のみ
		Max
	}

	/// <summary>
	/// NULL is -1, so Normal starts at 0.
	/// </summary>
	public enum BoardType {
		NULL = -1,
		Normal,
		Reward,
		Inapp,
		push,
		Max,
	}


	public string m_strIndex;
	public string m_strHead; // ヘッド表記
	public string m_strContent; // コンテンツ表記
	public Type m_Type;
	public BoardType m_BoardType;
	public EffectIndex.Index m_SoundIndex;
}
