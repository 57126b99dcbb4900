/*
 * Runs a two-slot animation state machine for the left and right characters of an audition screen.
 * InitAni stores a character and its starting rotation, then resets its slot. ChangeAniState moves
 * a slot through Entering, WaitUserInput, Winning or Losing, and WaitExiting or Exiting, and every
 * call replays the clip and face state of the resulting state. Update counts down each timed clip
 * and fires EndOfAnimation when it runs out, and it releases a side from WaitExiting only once the
 * other side is back in WaitUserInput. Start switches to the 4by3 entering and exiting clips on
 * screens with a width-to-height ratio of 1.4 or less.
 */
using UnityEngine;

public class AuditionCharacterAnimater : MonoBehaviour
{
	public enum CharAniState
	{
		NULL,
		Entering,
		WaitUserInput,
		Winning,
		Losing,
		WaitExiting,
		Exiting,
		Max,
	}

	public enum StateChangeEvent
	{
		Reset,
		UserSelect,
		UserUnSelect,
		ReqCharData,
		UpdateCharData,
		EndOfAnimation,
		Max,
	}


	/// <summary> static  </summary>
	public static AuditionCharacterAnimater s_Script = null;


	/// <summary> Character Entering Left Animation Name </summary>
	public string g_strCharacterAnimationEnteringL;
	/// <summary> Character Entering Right Animation Name </summary>
	public string g_strCharacterAnimationEnteringR;
	/// <summary> Character Entering Left Animation Name </summary>
	public string g_strCharacterAnimationEnteringL_4by3;
	/// <summary> Character Entering Right Animation Name </summary>
	public string g_strCharacterAnimationEnteringR_4by3;
	public string[] g_strCharacterAnimationsWaitUserInput;
	/// <summary> Character Winning Animation Name </summary>
	public string g_strCharacterAnimationWinning;
	/// <summary> Character Losing Animation Name </summary>
	public string g_strCharacterAnimationLosing;
	/// <summary> Character WaitExiting Animation Name </summary>
	public string g_strCharacterAnimationWaitExiting;
	/// <summary> Character Exiting Left Animation Name </summary>
	public string g_strCharacterAnimationExitingL;
	/// <summary> Character Exiting Right Animation Name </summary>
	public string g_strCharacterAnimationExitingR;
	/// <summary> Character Exiting Left Animation Name </summary>
	public string g_strCharacterAnimationExitingL_4by3;
	/// <summary> Character Exiting Right Animation Name </summary>
	public string g_strCharacterAnimationExitingR_4by3;

	/// <summary>
	/// These per-side arrays are indexed by (int)CharSide and have two slots, so side values must
	/// be 0 or 1.
	/// </summary>
	private CharAniState[] m_nCharState = new CharAniState[2];
	private Character[] g_Chars = new Character[2];

	private Quaternion[] g_CharRotateOrigins = new Quaternion[2];
	/// <summary>
	/// Seconds left on each side's timed clip. A value of -1 means no timer, so Update sends no
	/// EndOfAnimation for states such as WaitUserInput and WaitExiting.
	/// </summary>
	private float[] m_fAniEndTime = new float[2];


	public void InitAni(Character charData, AuditionSub.CharSide nSide)
	{
		int nIndex = (int)nSide;
		g_Chars[nIndex] = charData;
		// The starting rotation is saved so ChangeAnimation can restore it before each state,
		// since the entering and exiting states switch to identity rotation.
		g_CharRotateOrigins[nIndex] = charData.m_ObjCharacter.transform.rotation;
		// Reset forces NULL, and ChangeAnimation handles NULL like Entering, so the entering clip
		// and its timer start at once.
		ChangeAniState(StateChangeEvent.Reset, nSide);
	}

	public CharAniState GetAniState(AuditionSub.CharSide nSide)
	{
		int nIndex = (int)nSide;
		return m_nCharState[nIndex];
	}


	/// <summary>
	/// Change Animation State
	/// </summary>
	/// <param name="nEvent"></param>
	/// <param name="nSide"></param>
	public void ChangeAniState(StateChangeEvent nEvent, AuditionSub.CharSide nSide)
	{
		AuditionCharacterAnimater.CharAniState After = AuditionCharacterAnimater.CharAniState.NULL;
		int nIndex = (int)nSide;

		// Reset applies from any state, with no check of the current one.
		if (nEvent == StateChangeEvent.Reset)
		{
			m_nCharState[nIndex] = CharAniState.NULL;
		}
		else
		{
			// An event not listed for the current state leaves the state unchanged, but the
			// animation below still restarts. For example, UserSelect while Winning keeps Winning
			// and cross-fades the winning clip again, which resets its timer.
			switch (m_nCharState[nIndex])
			{

			case CharAniState.NULL:

				switch (nEvent)
				{

				case StateChangeEvent.UpdateCharData:
					m_nCharState[nIndex] = CharAniState.Entering;
					break;
				}
				break;

			case CharAniState.Entering:

				switch (nEvent)
				{

				case StateChangeEvent.EndOfAnimation:
					m_nCharState[nIndex] = CharAniState.WaitUserInput;
					break;
				}
				break;

			case CharAniState.Exiting:

				switch (nEvent)
				{

				case StateChangeEvent.EndOfAnimation:
					m_nCharState[nIndex] = CharAniState.NULL;
					break;
				}
				break;

			// WaitUserInput is the only state that reacts to selection: the selected side goes to
			// Winning and the unselected side goes to Losing.
			case CharAniState.WaitUserInput:

				switch (nEvent)
				{

				case StateChangeEvent.UserUnSelect:
					m_nCharState[nIndex] = CharAniState.Losing;
					break;

				case StateChangeEvent.UserSelect:
					m_nCharState[nIndex] = CharAniState.Winning;
					break;
				}
				break;

			case CharAniState.Winning:

				switch (nEvent)
				{

				case StateChangeEvent.EndOfAnimation:
					m_nCharState[nIndex] = CharAniState.WaitExiting;
					break;
				}
				break;

			case CharAniState.Losing:

				switch (nEvent)
				{

				case StateChangeEvent.EndOfAnimation:
					m_nCharState[nIndex] = CharAniState.Exiting;
					break;
				}
				break;

			// WaitExiting has no clip timer, so this EndOfAnimation comes only from Update's check
			// of the other side.
			case CharAniState.WaitExiting:

				switch (nEvent)
				{

				case StateChangeEvent.EndOfAnimation:
					m_nCharState[nIndex] = CharAniState.WaitUserInput;
					break;
				}
				break;

			default:break;

			}
		}

		// change animation

		After = m_nCharState[nIndex];
		// This runs for every event, including a Reset or an event that changed nothing.
		ChangeAnimation(g_Chars[nIndex], After, nSide);

	}

	/// <summary>
	/// The end time and rotation are reset first, so any state that does not set them gets an
	/// untimed clip and the saved rotation.
	/// </summary>
	private void ChangeAnimation(Character charData, CharAniState nState, AuditionSub.CharSide nSide)
	{
		Animation CharAni = charData.m_ObjCharacter.animation;
		string strAniName = string.Empty;

		int nIndex = (int)nSide;

		m_fAniEndTime[nIndex] = -1f;
		charData.m_ObjCharacter.transform.rotation = g_CharRotateOrigins[nIndex];

		switch (nState)
		{

		case CharAniState.NULL:
		case CharAniState.Entering:
			// Entering and exiting clips play from identity rotation instead of the saved one.
			charData.m_ObjCharacter.transform.rotation = Quaternion.identity;
			if (nSide == AuditionSub.CharSide.Left)
			{
				strAniName = g_strCharacterAnimationEnteringL;
			}
			else
			{
				strAniName = g_strCharacterAnimationEnteringR;
			}
			// The timer is set to the clip length. For example, a 2.5 s clip makes Update send
			// EndOfAnimation after about 2.5 s of frames.
			m_fAniEndTime[nIndex] = CharAni.GetClip(strAniName).length;
			CharAni.Play(strAniName);
			// Rewinding after Play restarts the clip from its first frame even if it was already
			// playing.
			CharAni.Rewind();
			Main.g_CharacterAnimator.SetAniState(charData, CharacterFaceAnimator.AniState.Normal);
			break;

		case CharAniState.WaitUserInput:
			// No end time is set here, so the side stays in WaitUserInput until a select or
			// unselect event arrives.
			CharAni.CrossFade(EnumList.strCharacterDefaultAnimationName);
			Main.g_CharacterAnimator.SetAniState(charData, CharacterFaceAnimator.AniState.Normal);
			break;

		case CharAniState.Winning:
			CharAni.CrossFade(g_strCharacterAnimationWinning);
			m_fAniEndTime[nIndex] = CharAni.GetClip(g_strCharacterAnimationWinning).length;
			Main.g_CharacterAnimator.SetAniState(charData, CharacterFaceAnimator.AniState.Win);
			break;

		case CharAniState.Losing:
			CharAni.CrossFade(g_strCharacterAnimationLosing);
			m_fAniEndTime[nIndex] = CharAni.GetClip(g_strCharacterAnimationLosing).length;
			Main.g_CharacterAnimator.SetAniState(charData, CharacterFaceAnimator.AniState.Lose);
			break;

		case CharAniState.Exiting:
			charData.m_ObjCharacter.transform.rotation = Quaternion.identity;
			if (nSide == AuditionSub.CharSide.Left)
			{
				strAniName = g_strCharacterAnimationExitingL;
			}
			else
			{
				strAniName = g_strCharacterAnimationExitingR;
			}
			m_fAniEndTime[nIndex] = CharAni.GetClip(strAniName).length;
			CharAni.CrossFade(strAniName);
			Main.g_CharacterAnimator.SetAniState(charData, CharacterFaceAnimator.AniState.Lose);
			break;

		case CharAniState.WaitExiting:
			CharAni.CrossFade(g_strCharacterAnimationWaitExiting);
			Main.g_CharacterAnimator.SetAniState(charData, CharacterFaceAnimator.AniState.Win);
			break;

		default:break;

		}

		// The bag item is hidden only during Winning and Losing and shown in every other state.
		if (nState == CharAniState.Winning || nState == CharAniState.Losing)
		{
			charData.SetVisibleWearItem(EnumList.ItemGroup.Bag, false);
		}
		else
		{
			charData.SetVisibleWearItem(EnumList.ItemGroup.Bag,true);
		}
	}

	private void OnEndOfAni()
	{

	}


	void Start()
	{
		s_Script = this;

		// A 4:3 screen (1.33) passes this test and a 16:9 screen (1.78) does not. The public names
		// are overwritten, so ChangeAnimation later plays the 4by3 clips.
		if (Main.g_fRatioWidthByHeight <= 1.4f)
		{
			g_strCharacterAnimationEnteringL = g_strCharacterAnimationEnteringL_4by3;
			g_strCharacterAnimationEnteringR = g_strCharacterAnimationEnteringR_4by3;
			g_strCharacterAnimationExitingL = g_strCharacterAnimationExitingL_4by3;
			g_strCharacterAnimationExitingR = g_strCharacterAnimationExitingR_4by3;
		}
	}



	/// <summary>
	/// Clearing both characters makes Update skip both sides; states and timers are left as they
	/// were.
	/// </summary>
	public void Init()
	{
		for (int i = 0; i < 2; ++i)
		{
			g_Chars[i] = null;
		}
	}

	void Update()
	{
		// While loading, nothing advances, including clip timers.
		if (LoadTransition.IsLoad)
		{
			return;
		}

		for (int i = 0; i < 2; ++i)
		{
			AuditionSub.CharSide nSide = (AuditionSub.CharSide)i;

			if (g_Chars[i] == null)
			{
				continue;
			}

			Animation Ani = g_Chars[i].m_ObjCharacter.animation;

			switch (m_nCharState[i])
			{

			case CharAniState.NULL:

				// if json character data is null, animation stop
				if (AuditionSub.m_jsonCharacterDatas[i] == null)
				{
					Ani.Stop();
				}
				break;

			case CharAniState.WaitExiting:

				// With two slots, this loop checks only the other side. For example, left waits in
				// WaitExiting while right goes Losing, Exiting, NULL, then Entering and
				// WaitUserInput after UpdateCharData; only then does left move on.
				bool bIsDone = true;
				for (int j = 0; j < 2; ++j)
				{
					if (i == j)
					{
						continue;
					}
					if (m_nCharState[j] != CharAniState.WaitUserInput)
					{
						bIsDone = false;
						break;
					}
				}

				if (bIsDone)
				{
					ChangeAniState(StateChangeEvent.EndOfAnimation, nSide);
				}
				break;

			}

			//재생을 시작하면 endanimation 콜백이 오지 않는다. 예외처리를 하자.
			if (m_fAniEndTime[i] > 0.0f)
			{
				// Time counts down per frame. Once it drops below zero, EndOfAnimation is sent,
				// and the ChangeAnimation that follows sets either -1 or the next clip's length.
				m_fAniEndTime[i] -= Time.deltaTime;
				if (m_fAniEndTime[i] < 0.0f)
				{
					ChangeAniState(StateChangeEvent.EndOfAnimation, nSide);
				}
			}
		}
	}



}
