/*
 * Drives a scene change with a full-screen loading image. Load or InstantiateManually builds a
 * GameObject carrying this component, and its Start coroutine then runs the whole sequence. That
 * sequence shows a progress indicator, keeps this object alive across the level change, and clears
 * audio lists and memory. It then loads the target level, adds a status bar scene at most once,
 * resets popup and status bar state, and destroys itself. The static IsLoad flag blocks a second
 * Load until that coroutine clears it.
 */
using UnityEngine;
using System.Collections;

public class LoadTransition : MonoBehaviour {
	public static bool	IsLoad = false;
	public static bool	IsFading = false;

	public			string levelIndexOrName = "0";
	public			bool isIndex = true;
	public float	fadeOutSeconds;
	public float	fadeInSeconds;
	public Texture	image;
	public int		guiDepth = -10;
	public Color	imageOpaqueColor = Color.white;
	public Color	imageClearColor = new Color(1, 1, 1, 0);
	public static bool	loadStatusBar = false;
	public static bool	loadStatusBarVisible = false;

	/// <summary>
	/// Fading in reports the reverse of progress: at 30% done, fading in shows 0.7, and fading out
	/// shows 0.3.
	/// </summary>
	float showingPercent { get { return fadingIn ? 1.0f - percentFadeInOrOut : percentFadeInOrOut; } }
	private float percentFadeInOrOut;
	private bool fadingIn;
	
	private IEnumerator Fade(bool fade_in, float seconds)
	{
		fadingIn = fade_in;
		percentFadeInOrOut = 0;
		
		float startTime = Time.realtimeSinceStartup;
		float percentCompleted;
		
		do
		{
			yield return null; // 한 프레임 쉬고 다시 체크하고
			// Progress uses real time, so it advances even when the time scale is zero. With
			// seconds 0.5 and 0.25 elapsed, progress is 0.5, and it is capped at 1.
			percentFadeInOrOut = percentCompleted = Mathf.Min((Time.realtimeSinceStartup - startTime) / seconds, 1.0f);

		} while (percentCompleted < 1.0f);
		
		IsFading = false;
	}

	IEnumerator Start()
	{
		ModulePlugin.ShowProgressIndicator(true);
		yield return new WaitForSeconds(0.1f);		
		
		IsFading = true;
		// Without this, LoadLevel would destroy this object and stop the coroutine before the
		// status bar and cleanup steps run.
		DontDestroyOnLoad(gameObject);
		Main.CreateMyCharacter();
		Main.CharacterHide();
		
		AudioManager.m_SoundClipList.Clear();	//Reset List
		AudioManager.m_SoundObjList.Clear();	//Reset List
		
		Resources.UnloadUnusedAssets();		//Clear Memory
		System.GC.Collect();				//Clear Memory
		
		yield return new WaitForSeconds(0.1f);		
		
		if (isIndex)
			Application.LoadLevel(int.Parse(levelIndexOrName));
		else
			Application.LoadLevel(levelIndexOrName);
		
		// LoadLevel completes only at the end of the frame, so the wait lets loadedLevelName
		// report the new scene.
		yield return new WaitForSeconds(0.1f);		
		
		// The status bar scene is added additively once per session, only after a character exists
		// and not for TOPTALENT_Scene1. A wide screen, such as 16:9 ≈ 1.78, gets the wide version;
		// 4:3 ≈ 1.33 gets the 4by3 one.
		if (Main.MySaveData.m_blnCreatedCharacter == true && loadStatusBar == false && Application.loadedLevelName != "TOPTALENT_Scene1")
		{
			if (Main.g_fRatioWidthByHeight > 1.4f)
				Application.LoadLevelAdditive("TOPTALENT_Scene_StatusBar");
			else
				Application.LoadLevelAdditive("TOPTALENT_Scene_StatusBar_4by3");

			loadStatusBar = true;
		}

		yield return new WaitForSeconds(0.1f);		
		
		PopupTask.g_IsPopupOpened = false;
		StatusBarPanel.SetVisible(loadStatusBarVisible);
		// Destroy takes effect at the end of the frame, so the lines after it still run and
		// release IsLoad.
		Destroy(gameObject);
		IsLoad = false;
		ModulePlugin.ShowProgressIndicator_AddDepth(false);
	}
		
	void OnGUI()
	{
		GUI.depth = guiDepth;
		
		// The image is redrawn full-screen every GUI pass until the object is destroyed, covering
		// the scene load.
		if (image)
		{
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), image);
		}
	}
	
	static LoadTransition InstantiateManually(float secondsFade, Texture image, Color color)
	{
		ModulePlugin.ShowProgressIndicator(true);
		Main.g_Script.PlaySceneChangeSound();

		GameObject instance 		= new GameObject("loadTransition", new System.Type[] { typeof(LoadTransition) });
		LoadTransition loadtrans 	= instance.GetComponent<LoadTransition>();
		
		loadtrans.fadeInSeconds 	= secondsFade;
		loadtrans.fadeOutSeconds 	= secondsFade;

		// A passed image wins. Otherwise a low or normal loading texture is chosen by device
		// class.
		if (image)
			loadtrans.image = image;
		else if (Main.g_IsLowLevelPhone)
			loadtrans.image = Resources.Load("Scenes/Texture/loading_Low") as Texture;
		else
			loadtrans.image = Resources.Load("Scenes/Texture/loading") as Texture;
		
		// The opaque color gets alpha 1 and the clear color alpha 0. The default Color (0,0,0,0)
		// yields opaque black and clear black.
		loadtrans.imageOpaqueColor = color;
		loadtrans.imageClearColor = color;
		loadtrans.imageOpaqueColor.a = 1.0f;
		loadtrans.imageClearColor.a = 0.0f;
		
		return loadtrans;
	}

	public static void Load(string levelName, float secondsFade = 0.5f, Texture image = null, Color color = default(Color), bool IsLoadStatusbar = true)
	{
		// A second request while a transition is running is dropped without notice.
		if (IsLoad)
			return;

		IsLoad = true;

		LoadTransition loadtrans 	= InstantiateManually(secondsFade, image, color);
		loadtrans.isIndex 			= false;
		loadtrans.levelIndexOrName 	= levelName;

		loadStatusBarVisible = IsLoadStatusbar;
		StatusBarPanel.SetVisible(loadStatusBarVisible);
	}
	
	public static void Load(int levelIndex, float secondsFade, Texture image, Color color, bool IsLoadStatusbar)
	{
		if (IsLoad)
			return;
		
		IsLoad = true;
		
		LoadTransition loadtrans 	= InstantiateManually(secondsFade, image, color);
		loadtrans.isIndex 			= true;
		// The index is stored as text and parsed back in Start, because isIndex is true.
		loadtrans.levelIndexOrName 	= levelIndex.ToString();

		loadStatusBarVisible = IsLoadStatusbar;
		StatusBarPanel.SetVisible(loadStatusBarVisible);
	}
	
	private IEnumerator WaitUntilFinishedProc()
	{
		while (true)
			yield return null;
	}
	
	public YieldInstruction WaitUntilFinished()
	{
		return StartCoroutine(WaitUntilFinishedProc());
	}

	public static LoadTransition InstantiateWithLevel(LoadTransition prefab, string levelName)
	{
		// Unlike Load, this only clones the prefab and sets the target; it neither checks nor sets
		// IsLoad.
		LoadTransition instance 		= Instantiate(prefab) as LoadTransition;
		instance.isIndex 				= false;
		instance.levelIndexOrName 		= levelName;
		return instance;
	}
	
	public static LoadTransition InstantiateWithLevel(LoadTransition prefab, int levelIndex)
	{
		LoadTransition instance 		= Instantiate(prefab) as LoadTransition;
		instance.isIndex 				= true;
		instance.levelIndexOrName 		= levelIndex.ToString();
		return instance;
	}
}
