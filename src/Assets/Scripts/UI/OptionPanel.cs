/*
 * Runs the options popup: sound sliders, language choice, push-notification toggle and a help
 * page. `Start` wires the UI delegates and loads saved values. Slider callbacks write volumes
 * straight into `Main.MySaveData`. A language pick is only held in `m_nLangCodeSelected` until
 * `ClosePopup`, which either saves and destroys the panel or hands off to the `ChangingLanguage`
 * coroutine. That coroutine reloads strings and then does the destroying itself.
 * `PopupTask.g_IsPopupOpened` is set in `Start` and cleared only where the panel is destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TNetSdk;

public class OptionPanel : MonoBehaviour
{
	public GameObject ObjHelpPage;
	
	public GameObject ObjDisableSaveLoad;

	public UIButton ButtonOptionLanguage;
	public UIButton ButtonOptionClose;
	
	public UIRadioBtn ButtonOptionPushNoti;
	
	public UISlider SliderOptionBGM;
	public UISlider SliderOptionEffect;
	
	public GameObject ObjOptionLangKorean;
	public GameObject ObjOptionLangEnglish;
	public GameObject ObjOptionLangJapanese;
	public GameObject ObjOptionLangChina_S;
	public GameObject ObjOptionLangChina_T;
	public GameObject ObjLangList;

	/// <summary>
	/// When set, closing calls `PressOptionClose` on this script by name through `Invoke` with zero
	/// delay.
	/// </summary>
	public static MonoBehaviour	scriptInvokeCloseButton = null;

	/// <summary>
	/// Pending language, compared with the saved one on close to decide whether to reload strings.
	/// </summary>
	private EnumList.LangCode	m_nLangCodeSelected;
	/// <summary>
	/// Slider callbacks are ignored until `Start` finishes, so setting slider defaults during setup
	/// does not write volumes back.
	/// </summary>
	private bool IsStart = false;
	
	/// <summary>
	/// Records that the language list is open, so toggling help can hide it and later restore it.
	/// </summary>
	private bool IsOpenLang = false;

	// Use this for initialization
	void Start ()
	{
		ObjHelpPage.SetActiveRecursively(false);

		ButtonOptionLanguage.SetValueChangedDelegate(PressOptionLanguageButton);
		ButtonOptionClose.SetValueChangedDelegate(PressOptionCloseButton);
		
		SliderOptionBGM.SetValueChangedDelegate(ChangeOptionSlider);
		SliderOptionEffect.SetValueChangedDelegate(ChangeOptionSlider);

		SliderOptionEffect.AddInputDelegate(ChangeEffectVolumeSlider);

		// This also records the saved language as the pending choice and hides the list.
		SetOptionLanguageButton(Main.MySaveData.m_LangCode);
		SetSoundSlider();

		PopupTask.g_IsPopupOpened = true;
		
		if(IsStart == false)
		{
			SetSoundSlider();

			ButtonOptionPushNoti.Value = Main.MySaveData.g_bPushNoti;

			m_nLangCodeSelected = Main.MySaveData.m_LangCode;
				
			// The `true` argument includes inactive children, which is needed because the help
			// page was just deactivated.
			SpriteText[] arraySpriteText = ObjHelpPage.GetComponentsInChildren<SpriteText>(true);
			foreach(SpriteText ItemSpriteText in arraySpriteText)
			{
				if(ItemSpriteText.name.IndexOf("TEXT_Terms") >= 0)
				{
					ItemSpriteText.Text = Main.g_StringDataTable.GetStringData(54);
				}
			}
			
			IsStart = true;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Runs every frame and re-reads the texts from the current string table, so the help page
		// follows whichever table is loaded.
		SpriteText[] arraySpriteText = ObjHelpPage.GetComponentsInChildren<SpriteText>(true);

		foreach(SpriteText ItemSpriteText in arraySpriteText)
		{
			if(ItemSpriteText.name.IndexOf("TEXT_Title") >= 0)
			{
				ItemSpriteText.Text = Main.g_StringDataTable.GetStringData(1022);
			}
			else if(ItemSpriteText.name.IndexOf("TEXT_Value_Email") >= 0)
			{
				ItemSpriteText.Text = Main.g_StringDataTable.GetStringData(1023);
			}
			else if(ItemSpriteText.name.IndexOf("TEXT_Value_HomePage") >= 0)
			{
				ItemSpriteText.Text = Main.g_StringDataTable.GetStringData(1024);
			}
		}

		OnPressBackKey();
	}	
	
	private void OnPressBackKey()
	{
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			PressOptionCloseButton(null);
		}
	}

	private void SetSoundSlider()
	{
		SliderOptionBGM.defaultValue = Main.MySaveData.m_fOptionSoundBGMVolume;
		SliderOptionEffect.defaultValue = Main.MySaveData.m_fOptionSoundEffectVolume;
	}
		
	public void PressOptionCloseButton(IUIObject obj)
	{
		ClosePopup();
	}
			
	public void ClosePopup()
	{
		// Low-level phones always end with both volumes at 0 and a notice popup, whatever the
		// sliders showed.
		if (Main.g_IsLowLevelPhone)
		{
			PopupTask.LoadPopup("POPUP_STR_SOUNDOFF_OK");
			Main.MySaveData.m_fOptionSoundBGMVolume = 0.0f;
			AudioManager.m_Volume =	Main.MySaveData.m_fOptionSoundEffectVolume = 0.0f;
		}
		else if (Main.MySaveData.m_fOptionSoundBGMVolume > 0.0f)
		{
			Main.PlayBGMNormal();
		}

		if(scriptInvokeCloseButton != null)
			scriptInvokeCloseButton.Invoke("PressOptionClose", 0.0f);
		
		// This differs only if a language other than the saved one was picked from the list.
		if(Main.MySaveData.m_LangCode != m_nLangCodeSelected)
		{
			Main.MySaveData.m_LangCode = m_nLangCodeSelected;
			StartCoroutine(ChangingLanguage());

			LauncherMain.SendFlurryEvent_OnLanguageChange(Main.MySaveData.m_LangCode, false);
		}
		else
		{
			PopupTask.g_IsPopupOpened = false;
			// The panel is destroyed before saving. `Destroy` takes effect at the end of the
			// frame, so the save below still runs.
			Destroy(this.gameObject);
			
			Main.MySaveData.SaveNormal();
		}
	}
	
	public void PressTermButton()
	{
		// The default address; system languages not listed in the switch keep it.
		string urlStr = "http://m.member.policy.example/mobilepolicy?lang=en";

		switch(Main.g_SystemLanguage)
		{
		case SystemLanguage.Korean:
			urlStr = "http://www.policy.example/kr/customer/agreement_mobile.asp";
			break;
		case SystemLanguage.Japanese: 
			urlStr = "http://m.member.policy.example/mobilepolicy?lang=jp";
			break;
		case SystemLanguage.Chinese:
			// Chinese picks between two pages depending on whether the market name equals
			// "ChinaMarket".
			if("ChinaMarket" == ModulePlugin.m_strMarketName)
				urlStr = "http://m.member.policy.example/mobilepolicy?lang=cn";
			else
				urlStr = "http://m.member.policy.example/mobilepolicy?lang=ch";
			break;
		case SystemLanguage.French:
			urlStr = "http://m.member.policy.example/mobilepolicy?lang=fr";
			break;
		case SystemLanguage.German:
			urlStr = "http://m.member.policy.example/mobilepolicy?lang=de";
			break;
		}
		
		ModulePlugin.g_script.OpenWebPage(urlStr);
	}
	
	public void PressOptionLanguageButton(IUIObject obj)
	{
		ObjLangList.SetActiveRecursively(true);

		IsOpenLang = true;
	}
	
	public void PressOptionLanguageButtonEng()
	{
		SetOptionLanguageButton(EnumList.LangCode.ENGLISH);
	}
	
	public void PressOptionLanguageButtonJpn()
	{
		SetOptionLanguageButton(EnumList.LangCode.JAPANESE);
	}

	public void PressOptionLanguageButtonChs()
	{
		SetOptionLanguageButton(EnumList.LangCode.CHINESE_S);
	}
	
	public void PressOptionLanguageButtonCht()
	{
		SetOptionLanguageButton(EnumList.LangCode.CHINESE_T);	
	}

	public void PressOptionLanguageButtonKor()
	{
		SetOptionLanguageButton(EnumList.LangCode.KOREAN);	
	}


	/// <summary>
	/// Disables the language button and waits a frame before loading the new string table. It waits
	/// again before saving both the general data and the language code. After the panel is
	/// destroyed, sprite texts are refreshed for the new language.
	/// </summary>
	IEnumerator ChangingLanguage()
	{
		ButtonOptionLanguage.SetState((int)UIButton.CONTROL_STATE.DISABLED);
		yield return null;
		Main.LoadStringTable(Main.MySaveData.m_LangCode);
		ButtonOptionLanguage.SetState((int)UIButton.CONTROL_STATE.NORMAL);
		yield return null;
		
		Main.MySaveData.SaveNormal();
		Main.MySaveData.SaveLangCode();
		
		PopupTask.g_IsPopupOpened = false;
		Destroy(this.gameObject);

		Main.SetSpriteTextMulLanguage(true);

		// With no menu scene active, the launch sequence is rolled back instead of resetting the
		// game.
		if(StatusBarPanel.g_CurMenuScene == EnumList.MenuDepth.Null)
		{
			ModulePlugin.ShowProgressIndicator(true);

			// Only lowers the step: 9 becomes 6, while 4 stays 4.
			if(LauncherMain.g_LaunchStep > 6)
			{
				LauncherMain.g_LaunchStep = 6;
			}
		}
		else
		{
			Main.ResetGame();
		}
	}

	/// <summary>
	/// Clears all five language markers and then shows the one for `lang`; an unlisted code leaves
	/// none visible. Matching radio buttons are only set to true here, never to false.
	/// </summary>
	private void SetOptionLanguageButton(EnumList.LangCode lang)
	{
		ObjOptionLangKorean.active = false;
		ObjOptionLangEnglish.active = false;
		ObjOptionLangJapanese.active = false;
		ObjOptionLangChina_S.active = false;
		ObjOptionLangChina_T.active = false;
		
		switch(lang)
		{
		case EnumList.LangCode.KOREAN:
			ObjOptionLangKorean.active = true;
			break;
		case EnumList.LangCode.ENGLISH:
			ObjOptionLangEnglish.active = true;
			break;
		case EnumList.LangCode.JAPANESE:
			ObjOptionLangJapanese.active = true;
			break;
		case EnumList.LangCode.CHINESE_S:
			ObjOptionLangChina_S.active = true;
			break;
		case EnumList.LangCode.CHINESE_T:
			ObjOptionLangChina_T.active = true;
			break;
		}

		UIRadioBtn[] arrayUIRadioBtn = ObjLangList.GetComponentsInChildren<UIRadioBtn>();
		
		foreach(UIRadioBtn item in arrayUIRadioBtn)
		{
			switch(lang)
			{
			case EnumList.LangCode.KOREAN:
				if(item.name == "BTN_Korea")
				{
					item.Value = true;
				}
				break;
			case EnumList.LangCode.ENGLISH:
				if(item.name == "BTN_English")
				{
					item.Value = true;
				}
				break;
			case EnumList.LangCode.JAPANESE:
				if(item.name == "BTN_Japan")
				{
					item.Value = true;
				}
				break;
			case EnumList.LangCode.CHINESE_S:
				if(item.name == "BTN_ChinaKan")
				{
					item.Value = true;
				}
				break;
			case EnumList.LangCode.CHINESE_T:
				if(item.name == "BTN_ChinaBun")
				{
					item.Value = true;
				}
				break;
			}
		}
		
		// The choice is only recorded; it is applied in `ClosePopup`.
		m_nLangCodeSelected = lang;
		
		ObjLangList.SetActiveRecursively(false);
		
		IsOpenLang = false;
	}
		
	/// <summary>
	/// Both sliders share this handler. Whichever one fired, it stores both slider values and the
	/// effect volume. Nothing is written to disk here; saving happens on close.
	/// </summary>
	public void ChangeOptionSlider(IUIObject obj)
	{
		if(Main.g_IsLowLevelPhone == true)
			return;
		
		if(IsStart == false)
			return;

		UISlider slider = (UISlider)obj;
		
		Main.MySaveData.m_fOptionSoundBGMVolume = SliderOptionBGM.Value;
		Main.MySaveData.m_fOptionSoundEffectVolume = SliderOptionEffect.Value;

		AudioManager.m_Volume =	Main.MySaveData.m_fOptionSoundEffectVolume;
		
		// Only the BGM slider changes the playing music, and only when a music source exists.
		if(slider.name.IndexOf("BGM") > -1)
		{			
			if(Main.g_AudioBGM != null)
			{
				Main.g_AudioBGM.volume = Main.MySaveData.m_fOptionSoundBGMVolume;
			}
		}
	}
	
	public void ChangeEffectVolumeSlider(ref POINTER_INFO ptr)
	{
		if(Main.g_IsLowLevelPhone == true)
			return;

		// A tap on the effect slider plays a sample effect at the new volume.
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			AudioManager.Play(EffectIndex.Index.Sound_Effect);
		}
	}
	
	private void PressButtonSave()
	{
		// Closing first clears the popup-open flag and saves, then the confirmation popup opens.
		// The panel's destruction is deferred, so the next line still runs.
		ClosePopup();
		
		PopupTask.LoadPopup("POPUP_STR_HUBSAVE_YESNO");
	}
	
	private void PressButtonLoad()
	{
		ClosePopup();
		
		PopupTask.LoadPopup("POPUP_STR_HUBLOAD_YESNO");
	}
	
	
	private void PressButtonPushNoti()
	{
		Main.MySaveData.g_bPushNoti = !Main.MySaveData.g_bPushNoti;
		// Unlike the volumes, the push setting is saved at once and sent to the plugin.
		Main.MySaveData.SaveNormal();
		
		ModulePlugin.g_script.SetPushEnable(Main.MySaveData.g_bPushNoti);
		
		ButtonOptionPushNoti.Value = Main.MySaveData.g_bPushNoti;
	}
	
	private void PressButtonHelp()
	{
		// Showing help hides an open language list, and hiding help brings it back; `IsOpenLang`
		// itself is left unchanged.
		if(ObjHelpPage.active)
		{
			ObjHelpPage.SetActiveRecursively(false);
			
			if(IsOpenLang == true)
				ObjLangList.SetActiveRecursively(true);

		}
		else
		{
			ObjHelpPage.SetActiveRecursively(true);
			
			if(IsOpenLang == true)
				ObjLangList.SetActiveRecursively(false);
		}
	}
}
