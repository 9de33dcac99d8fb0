/*
 * Keeps the player's settings in one SettingsSaveState and applies them to FMOD volume VCAs, frame
 * rate, localization and UI scaling. Settings are saved with BinaryFormatter to a
 * per-Steam-account folder, or to a shared path when Steam is not initialized. Awake keeps one
 * instance across scenes and destroys duplicates. It resolves the save paths, loads the file
 * unless ignoreSaveState is set, then applies volumes and the fps lock. Each Save method updates
 * one field, clamping some, and rewrites the whole file at once; Load methods only read memory.
 * Input rebinds go through PlayerPrefs instead, and every scene load reruns the aspect-ratio
 * setup.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using FMODUnity;
using Steamworks;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;
using UnityEngine.InputSystem;
using UnityEngine.Localization.Settings;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


/// <summary>
/// Plain data written and read as a whole by SettingsManager; the field initializers give the
/// defaults used when no file exists.
/// </summary>
[System.Serializable]
public class SettingsSaveState
{
	public bool isAutoAttackEnabled = false;
	public bool isAutoSavedBetweenRunsDisabled = false;
	public bool isMovementDirectionDodgeEnabled = false;
	public bool isHitEffectDisplayDisabled = false;
	public bool isPixelPerfectDisabled = false;
	/// <summary>
	/// Zero means no lock: Awake leaves Application.targetFrameRate untouched.
	/// </summary>
	public int fpsLockSetting = 0;
	public bool isAccessibilityCharacterOutlineEnabled = false;
	public bool isAccessibilityDodgeIndicatorEnabled = false;

	// OG stuff
	public int musicVolumeSetting = 70;
	public int sfxVolumeSetting = 60;
	public int uiVolumeSetting = 100;
	public bool isDamageNumbersDisplayEnabled = true;
	public bool isScreenShakeEnabled = true;
	public bool isControllerVibrationEnabled = true;
	public bool hasLanguageSelected = false;
	public int languageSelectedIndex;
	public SkillAutoSettingsStateDictionary skillAutoSettings = new SkillAutoSettingsStateDictionary();
	/// <summary>
	/// Outer key is a character class cast to int; inner key is an action indicator's position in
	/// its list, mapped to whether it auto-activates.
	/// </summary>
	public SkillAutoPerCharacterSettingsStateDictionary skillAutoPerCharacterSettings = new SkillAutoPerCharacterSettingsStateDictionary();
	public float leftStickDeadzone = 0.2f;
	public float maxMoveDeadzone = 0.8f;
	public float minAimDeadzone = 0.2f;
	public float maxAimDeadzone = 0.8f;

	public float opacityModifier = 1.0f;
	public float playerObjectOpacityModifier = 1.0f;
	public float particlesOpacityModifier = 1.0f;
	public SettingsSaveState() { }
	public SettingsSaveState(SerializationInfo info, StreamingContext context)
	{

	}
	/// <summary>
	/// Runs after every load. It replaces null dictionaries and zero opacities with defaults, so a
	/// stored opacity of exactly 0 never survives a load; the opacity setters clamp to at least 0.1
	/// anyway.
	/// </summary>
	public void InitializeDictionaries()
	{
		if (skillAutoSettings is null)
		{
			skillAutoSettings = new SkillAutoSettingsStateDictionary();
		}
		if (skillAutoPerCharacterSettings is null)
		{
			skillAutoPerCharacterSettings = new SkillAutoPerCharacterSettingsStateDictionary();
		}

		// setting opacity default
		if (opacityModifier == 0f)
		{
			opacityModifier = 1.0f;
		}
		if (playerObjectOpacityModifier == 0f)
		{
			playerObjectOpacityModifier = 1.0f;
		}
		if (particlesOpacityModifier == 0f)
		{
			particlesOpacityModifier = 1.0f;
		}
	}

}

public class SettingsManager : MonoBehaviour
{
	/// <summary>
	/// Set by the first instance to reach Awake; later instances destroy their own GameObject.
	/// </summary>
	public static SettingsManager instance;
	/// <summary>
	/// When true, Awake skips reading the file and keeps the defaults, but every Save method still
	/// writes the file.
	/// </summary>
	public bool ignoreSaveState;

	// resolution changes
	public PixelPerfectCamera pixelPerfectCamera;
	public CanvasScaler canvasScaler;
	public AspectRatioFitter aspectRatioFitter;
	public AspectRatioFitter menuAspectRatioFitter;
	public BlackBarHolder blackBackHolder;

	// save state
	protected string stateSavePath;
	protected string gameStateSavePath;
	/// <summary>
	/// Set when Awake finds no settings file, or after DeleteSaveFile; read through CheckSaveFile.
	/// </summary>
	public bool noSaveFileFound;
	/// <summary>
	/// The single in-memory copy every Save and Load method reads or writes.
	/// </summary>
	SettingsSaveState settingsSaveState = new SettingsSaveState();

	// input
	public InputActionAsset actions;

	// audio
	FMOD.Studio.VCA uiVcaControler;
	FMOD.Studio.VCA sfxVcaControler;
	FMOD.Studio.VCA musicVcaControler;
	float currentAspectRatio;

	/// <summary>
	/// Restores input binding overrides that OnDisable stored as JSON; an empty string means
	/// nothing was saved.
	/// </summary>
	public void OnEnable()
	{
		var rebinds = PlayerPrefs.GetString("rebinds");
		if (!string.IsNullOrEmpty(rebinds))
			actions.LoadBindingOverridesFromJson(rebinds);

		//Set events for scene load
		SceneManager.sceneLoaded += OnSceneLoaded;
	}

	public void OnDisable()
	{
		// Stores the current binding overrides so the next OnEnable can restore them.
		var rebinds = actions.SaveBindingOverridesAsJson();
		PlayerPrefs.SetString("rebinds", rebinds);

		//Set events for scene load
		SceneManager.sceneLoaded -= OnSceneLoaded;
	}

	void Awake()
	{
		if (instance == null)
		{
			instance = this;
			if (SteamManager.Initialized)
			{
				// The Steam account ID becomes a subfolder, so each account on the machine has its
				// own settings and game save.
				stateSavePath = Application.persistentDataPath + "/" + SteamUser.GetSteamID().GetAccountID().ToString() + "/settingsSaveState.dat";
				gameStateSavePath = Application.persistentDataPath + "/" + SteamUser.GetSteamID().GetAccountID().ToString() + "/saveState.dat";
				Debug.Log(stateSavePath);
			}
			else
			{
				stateSavePath = Application.persistentDataPath + "/settingsSaveState.dat";
				gameStateSavePath = Application.persistentDataPath + "/saveState.dat";
				Debug.Log(stateSavePath);
			}
			// Loading must finish before the volume and frame-rate code below, which reads the
			// loaded values.
			if (ignoreSaveState is false)
			{
				LoadFromFile();
			}

			// audio
			sfxVcaControler = FMODUnity.RuntimeManager.GetVCA("vca:/SFX");
			musicVcaControler = FMODUnity.RuntimeManager.GetVCA("vca:/Music");
			uiVcaControler = FMODUnity.RuntimeManager.GetVCA("vca:/UI");

			// set volume
			musicVcaControler.setVolume((float)settingsSaveState.musicVolumeSetting / 100f);
			sfxVcaControler.setVolume((float)settingsSaveState.sfxVolumeSetting / 100f);
			uiVcaControler.setVolume((float)settingsSaveState.uiVolumeSetting / 100f);

			// fpsLock
			if (settingsSaveState.fpsLockSetting != 0)
			{
				Application.targetFrameRate = settingsSaveState.fpsLockSetting;
			}

			// A zero deadzone is treated as unset and becomes 0.2; it is only written to disk by
			// the next Save call.
			if (settingsSaveState.leftStickDeadzone == 0.0f)
			{
				settingsSaveState.leftStickDeadzone = 0.2f;
			}

			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// Does nothing unless a language was confirmed earlier; the coroutine waits for localization
	/// to be ready.
	/// </summary>
	public void CheckLanguageSetting()
	{
		if (settingsSaveState.hasLanguageSelected)
		{
			StartCoroutine(LoadLanguage());
		}
	}

	void Start()
	{
		CheckAspectRatio();
	}

	/// <summary>
	/// Reports only on the settings file, not on the game save at gameStateSavePath.
	/// </summary>
	public bool CheckSaveFile()
	{
		if (noSaveFileFound is true)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Resets the in-memory settings to defaults, but does not reapply volumes or the frame rate.
	/// </summary>
	public void DeleteSaveFile()
	{
		if (File.Exists(stateSavePath))
		{
			File.Delete(stateSavePath);
			noSaveFileFound = true;
			settingsSaveState = new SettingsSaveState();
		}
	}

	public void DeleteGameSaveFile()
	{
		if (File.Exists(gameStateSavePath))
		{
			File.Delete(gameStateSavePath);
		}
	}

	public bool IsLanguageAlreadySelected()
	{
		return settingsSaveState.hasLanguageSelected;
	}
	public void SaveLanguage()
	{
		settingsSaveState.hasLanguageSelected = true;
		SaveToFile();
	}
	public void ResetLanguage()
	{
		settingsSaveState.hasLanguageSelected = false;
		settingsSaveState.languageSelectedIndex = 0;
		SaveToFile();
	}
	/// <summary>
	/// The index must be valid in AvailableLocales; otherwise the indexer throws before anything is
	/// saved.
	/// </summary>
	public void SetLanguage(int index)
	{
		settingsSaveState.languageSelectedIndex = index;
		LocalizationSettings.SelectedLocale = LocalizationSettings.AvailableLocales.Locales[index];
		SaveToFile();
	}
	public int GetLanguageIndex()
	{
		return settingsSaveState.languageSelectedIndex;
	}
	public void SaveDamageNumbersSetting(bool isActive)
	{
		settingsSaveState.isDamageNumbersDisplayEnabled = isActive;
		SaveToFile();
	}

	public void SaveAutoBetweenRunsSetting(bool isActive)
	{
		settingsSaveState.isAutoSavedBetweenRunsDisabled = isActive;
		SaveToFile();
	}
	/// <summary>
	/// For each indicator, writes its auto flag under its list position, creating the inner
	/// dictionary for the class on first use. Example: three indicators for a class with no entry
	/// yet; at i=0 the dictionary {0:a} is created, and i=1 and i=2 are then added to it. Existing
	/// entries at positions past the list's end are kept.
	/// </summary>
	public void SaveSkillsAutoSetting(List<ActionIndicator> actionIndicators, CharacterClass chosenClass)
	{
		for (int i = 0; i < actionIndicators.Count; i++)
		{
			if (settingsSaveState.skillAutoPerCharacterSettings.ContainsKey((int)chosenClass) is false)
			{
				var newSerializableDictionary = new SerializableDictionary<int, bool>();
				newSerializableDictionary.Add(i, actionIndicators[i].isAutoActivated);
				settingsSaveState.skillAutoPerCharacterSettings.Add((int)chosenClass, newSerializableDictionary);
			}
			else
			{
				if (settingsSaveState.skillAutoPerCharacterSettings[(int)chosenClass].ContainsKey(i) is false)
				{
					settingsSaveState.skillAutoPerCharacterSettings[(int)chosenClass].Add(i, actionIndicators[i].isAutoActivated);
				}
				else
				{
					settingsSaveState.skillAutoPerCharacterSettings[(int)chosenClass][i] = actionIndicators[i].isAutoActivated;
				}
			}
		}
		SaveToFile();
	}
	public void SaveScreenShakeSetting(bool isActive)
	{
		settingsSaveState.isScreenShakeEnabled = isActive;
		SaveToFile();
	}

	public void SaveAccessibilityCharacterOutlineSetting(bool isActive)
	{
		settingsSaveState.isAccessibilityCharacterOutlineEnabled = isActive;
		SaveToFile();
	}

	public void SaveAccessibilityDodgeIndicatorSetting(bool isActive)
	{
		settingsSaveState.isAccessibilityDodgeIndicatorEnabled = isActive;
		SaveToFile();
	}

	/// <summary>
	/// Clamps to [0.1, 1.0] before saving: 1.5 is stored as 1.0 and 0.05 as 0.1. The two methods
	/// below work the same way.
	/// </summary>
	public void SaveOpacityModifierSetting(float value)
	{
		settingsSaveState.opacityModifier = value;
		if (settingsSaveState.opacityModifier > 1.0f) settingsSaveState.opacityModifier = 1.0f;
		if (settingsSaveState.opacityModifier < 0.1) settingsSaveState.opacityModifier = 0.1f;
		SaveToFile();
	}

	public void SavePlayerObjectOpacityModifierSetting(float value)
	{
		settingsSaveState.playerObjectOpacityModifier = value;
		if (settingsSaveState.playerObjectOpacityModifier > 1.0f) settingsSaveState.playerObjectOpacityModifier = 1.0f;
		if (settingsSaveState.playerObjectOpacityModifier < 0.1) settingsSaveState.playerObjectOpacityModifier = 0.1f;
		SaveToFile();
	}

	public void SaveParticlesOpacityModifierSetting(float value)
	{
		settingsSaveState.particlesOpacityModifier = value;
		if (settingsSaveState.particlesOpacityModifier > 1.0f) settingsSaveState.particlesOpacityModifier = 1.0f;
		if (settingsSaveState.particlesOpacityModifier < 0.1) settingsSaveState.particlesOpacityModifier = 0.1f;
		SaveToFile();
	}

	/// <summary>
	/// Clamps to [0, 100] and applies the volume to the VCA at once, so the change is heard before
	/// the file is written. The SFX and UI versions below do the same.
	/// </summary>
	public void SaveMusicVolumeSetting(int value)
	{
		settingsSaveState.musicVolumeSetting = value;
		if (settingsSaveState.musicVolumeSetting > 100) settingsSaveState.musicVolumeSetting = 100;
		if (settingsSaveState.musicVolumeSetting < 0) settingsSaveState.musicVolumeSetting = 0;
		musicVcaControler.setVolume((float)settingsSaveState.musicVolumeSetting / 100f);
		SaveToFile();
	}

	public void SaveSFXVolumeSetting(int value)
	{
		settingsSaveState.sfxVolumeSetting = value;
		if (settingsSaveState.sfxVolumeSetting > 100) settingsSaveState.sfxVolumeSetting = 100;
		if (settingsSaveState.sfxVolumeSetting < 0) settingsSaveState.sfxVolumeSetting = 0;
		sfxVcaControler.setVolume((float)settingsSaveState.sfxVolumeSetting / 100f);
		SaveToFile();
	}

	public void SaveUIVolumeSetting(int value)
	{
		settingsSaveState.uiVolumeSetting = value;
		if (settingsSaveState.uiVolumeSetting > 100) settingsSaveState.uiVolumeSetting = 100;
		if (settingsSaveState.uiVolumeSetting < 0) settingsSaveState.uiVolumeSetting = 0;
		uiVcaControler.setVolume((float)settingsSaveState.uiVolumeSetting / 100f);
		SaveToFile();
	}

	/// <summary>
	/// Clamps to [0.1, 0.9]; for example 0.95 is stored as 0.9.
	/// </summary>
	public void SaveLeftStickDeadzoneSetting(float value)
	{
		settingsSaveState.leftStickDeadzone = value;
		if (settingsSaveState.leftStickDeadzone > 0.9f) settingsSaveState.leftStickDeadzone = 0.9f;
		if (settingsSaveState.leftStickDeadzone < 0.1f) settingsSaveState.leftStickDeadzone = 0.1f;
		SaveToFile();
	}

	/// <summary>
	/// Clamps to [0, 0.9], so unlike the left stick this can reach zero.
	/// </summary>
	public void SaveMinAimDeadzoneSetting(float value)
	{
		settingsSaveState.minAimDeadzone = value;
		if (settingsSaveState.minAimDeadzone > 0.9f) settingsSaveState.minAimDeadzone = 0.9f;
		if (settingsSaveState.minAimDeadzone < 0f) settingsSaveState.minAimDeadzone = 0.0f;
		SaveToFile();
	}
	/// <summary>
	/// Refreshes the control scheme only when a GameplayUIManager exists in the current scene.
	/// </summary>
	public void SaveAutoAttackSetting(bool isActive)
	{
		settingsSaveState.isAutoAttackEnabled = isActive;
		if (GameplayUIManager.instance != null)
		{
			GameplayUIManager.instance.UpdateControlScheme();
		}
		SaveToFile();
	}

	public void SaveDodgeDirectionSetting(bool isActive)
	{
		settingsSaveState.isMovementDirectionDodgeEnabled = isActive;
		SaveToFile();
	}

	public void SaveHitEffectDisplaySetting(bool isActive)
	{
		settingsSaveState.isHitEffectDisplayDisabled = isActive;
		SaveToFile();
	}

	public void SavePixelPerfectSetting(bool isActive)
	{
		settingsSaveState.isPixelPerfectDisabled = isActive;
		SaveToFile();
	}

	/// <summary>
	/// Only stores the value; Application.targetFrameRate is changed by Awake on the next start.
	/// </summary>
	public void SaveFPSLockSetting(int value)
	{
		settingsSaveState.fpsLockSetting = value;
		SaveToFile();
	}

	public int LoadMusicVolumeSetting()
	{
		return settingsSaveState.musicVolumeSetting;
	}

	public int LoadSFXVolumeSetting()
	{
		return settingsSaveState.sfxVolumeSetting;
	}

	public int LoadUIVolumeSetting()
	{
		return settingsSaveState.uiVolumeSetting;
	}

	public float LoadLeftStickDeadzoneSetting()
	{
		return settingsSaveState.leftStickDeadzone;
	}

	public float LoadMinAimDeadzoneSetting()
	{
		return settingsSaveState.minAimDeadzone;
	}

	public bool LoadScreenShakeSetting()
	{
		return settingsSaveState.isScreenShakeEnabled;
	}

	public bool LoadDamageNumbersSetting()
	{
		return settingsSaveState.isDamageNumbersDisplayEnabled;
	}

	/// <summary>
	/// Returns the disabled flag, so true means hit effects are off. LoadPixelPerfectSetting and
	/// LoadAutoBetweenRunsSetting likewise return disabled flags.
	/// </summary>
	public bool LoadHitEffectSetting()
	{
		return settingsSaveState.isHitEffectDisplayDisabled;
	}

	public bool LoadPixelPerfectSetting()
	{
		return settingsSaveState.isPixelPerfectDisabled;
	}

	public int LoadFPSLockSetting()
	{
		return settingsSaveState.fpsLockSetting;
	}

	public bool LoadAutoBetweenRunsSetting()
	{
		return settingsSaveState.isAutoSavedBetweenRunsDisabled;
	}

	public bool LoadDodgeDirectionSetting()
	{
		return settingsSaveState.isMovementDirectionDodgeEnabled;
	}

	/// <summary>
	/// Returns null when nothing is stored for the class. Otherwise it returns the stored
	/// dictionary itself, so changes a caller makes to it alter the in-memory settings.
	/// </summary>
	public Dictionary<int, bool> LoadSkillsAutoSettings(CharacterClass chosenClass)
	{
		if (settingsSaveState.skillAutoPerCharacterSettings.Count == 0) return null;
		if (settingsSaveState.skillAutoPerCharacterSettings.ContainsKey((int)chosenClass) is false) return null;
		return settingsSaveState.skillAutoPerCharacterSettings[(int)chosenClass];
	}
	public bool LoadAccessibilityCharacterOutlineSetting()
	{
		return settingsSaveState.isAccessibilityCharacterOutlineEnabled;
	}

	public float LoadOpacityModifierSetting()
	{
		return settingsSaveState.opacityModifier;
	}

	public float LoadPlayerObjectOpacityModifierSetting()
	{
		return settingsSaveState.playerObjectOpacityModifier;
	}

	public float LoadParticlesOpacityModifierSetting()
	{
		return settingsSaveState.particlesOpacityModifier;
	}

	public bool LoadAccessibilityDodgeIndicatorSetting()
	{
		return settingsSaveState.isAccessibilityDodgeIndicatorEnabled;
	}

	/// <summary>
	/// File.Create truncates, so each call replaces the whole file with the current state.
	/// </summary>
	private void SaveToFile()
	{
		BinaryFormatter bf = new BinaryFormatter();
		FileStream fs = File.Create(stateSavePath);

		bf.Serialize(fs, settingsSaveState);
		fs.Close();
	}

	/// <summary>
	/// A SaveStateManager.SaveStateBinder resolves the stored type names during deserialization.
	/// InitializeDictionaries then fills in any null or zero fields.
	/// </summary>
	private void LoadFromFile()
	{
		if (File.Exists(stateSavePath))
		{
			BinaryFormatter bf = new BinaryFormatter();
			bf.Binder = new SaveStateManager.SaveStateBinder();
			FileStream fs = File.Open(stateSavePath, FileMode.Open);

			settingsSaveState = (SettingsSaveState)bf.Deserialize(fs);
			settingsSaveState.InitializeDictionaries();
			fs.Close();
		}
		else
		{
			noSaveFileFound = true;
		}
	}

	/// <summary>
	/// Looks the UI components up again each time, because they belong to the current scene. Ratios
	/// above 1.8 count as ultra-wide: 1920x1080 gives 1.78 (normal), while 2560x1080 gives 2.37
	/// (ultra-wide).
	/// </summary>
	public void CheckAspectRatio()
	{
		pixelPerfectCamera = FindObjectOfType<PixelPerfectCamera>();
		canvasScaler = FindObjectOfType<CanvasScaler>();
		aspectRatioFitter = FindObjectOfType<AspectRatioFitter>();
		blackBackHolder = FindObjectOfType<BlackBarHolder>();

		aspectRatioFitter.enabled = true;
		currentAspectRatio = ((float)Screen.width / (float)Screen.height);
		if (currentAspectRatio > 1.8)
		{
			ApplyUltraWideResolutionChanges();
		}
		else
		{
			ApplyNormalResolutionChanges();
		}
		blackBackHolder.ActivateBlackBars();
	}

	/// <summary>
	/// matchWidthOrHeight 0 scales the canvas by screen width, and width drives height in the
	/// fitter.
	/// </summary>
	public void ApplyNormalResolutionChanges()
	{
		canvasScaler.matchWidthOrHeight = 0.0f;
		aspectRatioFitter.aspectMode = AspectRatioFitter.AspectMode.WidthControlsHeight;
	}
	/// <summary>
	/// Scales by height instead, so on wide screens the layout keeps its height and the fitter
	/// derives width.
	/// </summary>
	public void ApplyUltraWideResolutionChanges()
	{
		canvasScaler.matchWidthOrHeight = 1.0f;
		aspectRatioFitter.aspectMode = AspectRatioFitter.AspectMode.HeightControlsWidth;
	}

	/// <summary>
	/// Runs after each scene load because the scene's camera, canvas and fitter have been replaced.
	/// </summary>
	void OnSceneLoaded(Scene scene, LoadSceneMode mode)
	{
		CheckAspectRatio();
	}

	/// <summary>
	/// Waits for localization to finish initializing, because AvailableLocales is only filled in
	/// after that.
	/// </summary>
	IEnumerator LoadLanguage()
	{
		yield return LocalizationSettings.InitializationOperation;
		int languageIndex = settingsSaveState.languageSelectedIndex;
		LocalizationSettings.SelectedLocale = LocalizationSettings.AvailableLocales.Locales[languageIndex];
	}


}
