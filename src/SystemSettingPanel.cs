/*
 * Settings panel for sound, graphics quality, language and account actions. Init loads slider and
 * toggle states from PlayerPrefs and the current quality, binds the buttons and loads the language
 * config dictionary. OnStart then shows the saved language on the language button and fills the
 * labels. Handlers attached in Register write PlayerPrefs and drive AudioManager or
 * GraphicsQualityManager at once, while quality is saved only in OnClose. Picking a language row
 * stores its ID and calls PanelManager.SetAllOpenPanelLanguage.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using System.Collections.Generic;
using XLua;



public class SystemSettingPanelManifest
{
    

    [UIManifestComment("音乐切换按钮")]
    public Toggle musicToggleBtn;

    [UIManifestComment("音效切换按钮")]
    public Toggle audioToggleBtn;

    [UIManifestComment("音乐音量滑条")]
    public Slider musicVolumeSlider;

    [UIManifestComment("音效音量滑条")]
    public Slider audioVolumeSlider;

    [UIManifestComment("低画质按钮")]
    public Toggle lowQualityBtn;

    [UIManifestComment("中画质按钮")]
    public Toggle mediumQualityBtn;

    [UIManifestComment("高画质按钮")]
    public Toggle highQualityBtn;

    [UIManifestComment("切换语言按钮")]
    public TriggerListener changeLanguageBtn;

    [UIManifestComment("切换角色按钮")]
    public TriggerListener changeRoleBtn;

    [UIManifestComment("切换账号按钮")]
    public TriggerListener changeAccountBtn;

    [UIManifestComment("语言")]
    public Transform languageTra;

    [UIManifestComment("语言列表")]
    public LoopVerticalScrollView languageScroll;


}

[Hotfix]
public class SystemSettingPanel : UIBase {
	
	[UIComponentManifestAttribute (typeof(SystemSettingPanelManifest))]
	public string panelData;
	
	SystemSettingPanelManifest manifest;
    /// <summary>
    /// Language configs keyed by ID; the list view and InitLanguage both index it with keys from 1
    /// to Count.
    /// </summary>
    Dictionary<int, LanguageCfg> m_languageCfg ;

    [SerializeField]
    private SetttingText panelInfo;


    protected override void Init ()
	{

		manifest= ReadManifest<SystemSettingPanelManifest>(panelData);

        manifest.musicVolumeSlider.value = PlayerPrefs.GetFloat("MusicVolume", 1);
        manifest.audioVolumeSlider.value = PlayerPrefs.GetFloat("AudioVolume", 1);


        // A stored int above 0 means on, and a missing key counts as on through the default 1.
        bool musicOn = PlayerPrefs.GetInt("MusicOn", 1) > 0;
        bool audioOn = PlayerPrefs.GetInt("AudioOn", 1) > 0;
        manifest.musicToggleBtn.isOn = musicOn;
        manifest.audioToggleBtn.isOn = audioOn;

        // A quality outside the three cases leaves every quality toggle as it was.
        switch (GraphicsQualityManager.Quality)
        {
            case GraphicsQuality.Low:
                manifest.lowQualityBtn.isOn = true;
                break;
            case GraphicsQuality.Medium:
                manifest.mediumQualityBtn.isOn = true;
                break;
            case GraphicsQuality.High:
                manifest.highQualityBtn.isOn = true;
                break;
        }

        SetButton(manifest.changeLanguageBtn, EventTriggerType.PointerClick, OnChangeLanguage, null);
		SetButton(manifest.changeRoleBtn,EventTriggerType.PointerClick,OnChangeRole,null);
		SetButton(manifest.changeAccountBtn,EventTriggerType.PointerClick,OnChangeAccount,null);


		//加载语言
		manifest.languageScroll.totalCount = 0;
		manifest.languageScroll.ItemShowHandler = OnLanguageShow;
		var loader = ConfigManager.Get<LanguageCfgLoader>();
		// GetConfigCount returns the whole ID-to-config dictionary here; OnLanguageShow and
		// InitLanguage return early when it is null.
		m_languageCfg = loader.GetConfigCount();
    }

	protected override void OnStart ()
	{
		// GetInt returns 0 when no language was saved. That case shows entry 1, the first key the
		// list uses, because InitLanguage without a cell would otherwise index key 0.
		int language = PlayerPrefs.GetInt("Language");
		if(language == 0)
		{
			InitLanguage(1);
		}
		else
		{
			InitLanguage(language);
		}
		
		GetLanguageText();
	}

    /// <summary>
    /// Each label gets the text of its language key, so running this again after a language change
    /// updates them all.
    /// </summary>
    protected override void GetLanguageText()
    {
        SetText(panelInfo.testText,GetLanguageText("ssp_title"));
        SetText(panelInfo.voiceText,GetLanguageText("ssp_voice"));
        SetText(panelInfo.musicText,GetLanguageText("ssp_voice_music"));
        SetText(panelInfo.soundText,GetLanguageText("ssp_voice_sound"));
        SetText(panelInfo.performanceText,GetLanguageText("ssp_quality"));
        SetText(panelInfo.tallText,GetLanguageText("ssp_quality_h"));
        SetText(panelInfo.centreText,GetLanguageText("ssp_quality_m"));
        SetText(panelInfo.lowText,GetLanguageText("ssp_quality_l"));
        SetText(panelInfo.qieHuan2Text,GetLanguageText("ssp_relogin"));
        SetText(panelInfo.qieHuan3Text,GetLanguageText("ssp_exit_game"));
    }

	void OnLanguageShow(LoopViewPoolCell item,int index)
	{
		if (m_languageCfg != null)
        {
            // With Count 3, indexes 0 to 2 show keys 1 to 3 and anything higher is skipped; a gap
            // in the keys would make the lookup below throw.
            if ((index + 1) > m_languageCfg.Count)
            {
                return;
            }
            // Rows must be SellBagItemCell; another cell type gives null and Reset throws.
            SellBagItemCell cell = item as SellBagItemCell;
			cell.Reset();
			LanguageCfg cfg = m_languageCfg[index + 1];
            SetText(cell.cellmanifest.star,GameItemUtil.GetLanguage(cfg.Language_String));
			SetPhoto(cell.cellmanifest.photo,cfg.Flag_No);
			// Rows are pooled, so the name is rewritten on every show and always matches the entry
			// currently displayed.
			item.name = cfg.ID.ToString();
		}
	}

	void OnChangeAccount(EventTriggerType eventType, GameObject go)
	{
		MonoBehaviourSingleton<DisconnectedManager>.Instance.DisconnectType = DisconnectedType.DisconnectedTypeChangeAccount;
			
		NetworkManager.Disconnect();

	}

	void OnChangeRole(EventTriggerType eventType, GameObject go)
	{
		// ChangeState must return a LoginState, or the cast yields null and setting loginType
		// throws.
		LoginState state = StateControllerManager.ChangeState(StateEnum.LOGIN) as LoginState;
		state.loginType = LoginState.LoginEnum.ChangeRole;

	}

	void OnChangeLanguage(EventTriggerType eventType, GameObject go)
	{
		SetActive(manifest.languageTra.gameObject,true);
		manifest.languageScroll.Resume(m_languageCfg.Count);
	}

	/// <summary>
	/// go must be a row named by OnLanguageShow with a language ID.
	/// </summary>
	public void ExChangeLanguage(EventTriggerType eventType, GameObject go)
	{
		SellBagItemCell cell = go.GetComponent<SellBagItemCell>();
		if(cell== null) return;
		// With a cell given, the languageID argument is ignored and the button copies the row's
		// text and flag.
		InitLanguage(0,cell);
		SetActive(manifest.languageTra.gameObject,false);

		// The saved ID and curLanguageIndex are both set before SetAllOpenPanelLanguage runs.
		PlayerPrefs.SetInt("Language",GameConvert.IntConvert(go.name));
		LanguagePackLoader.curLanguageIndex = GameConvert.IntConvert(go.name);
		PanelManager.SetAllOpenPanelLanguage();
	}

	/// <summary>
	/// The button's child 0 must hold the Text and child 1 the SImage. Without a cell, the entry for
	/// languageID is shown, and IDs above the count are ignored.
	/// </summary>
	void InitLanguage(int languageID,SellBagItemCell cell = null)
	{
		Text text = manifest.changeLanguageBtn.transform.GetChild(0).GetComponent<Text>();
		SImage image = manifest.changeLanguageBtn.transform.GetChild(1).GetComponent<SImage>();
		if(text != null)
		{
			if(cell != null)
			{
				SetText(text,cell.cellmanifest.star.GetComponent<Text>().text);
				SetPhoto(image,cell.cellmanifest.photo.spriteName);
			}
			else
			{
				if (m_languageCfg  == null) return;
				if (languageID > m_languageCfg.Count) return;
                // IDs at or below Count are looked up directly, so 0, a negative ID or a gap in
                // the keys makes the indexer throw.
                LanguageCfg cfg = m_languageCfg[languageID];
                SetText(text, GameItemUtil.GetLanguage(cfg.Language_String));
                SetPhoto(image, cfg.Flag_No);
			}
		}
	}
	protected override void Register ()
	{
        manifest.musicVolumeSlider.onValueChanged.AddListener(OnMusicVolumeChange);
        manifest.audioVolumeSlider.onValueChanged.AddListener(OnAudioVolumeChange);

        manifest.musicToggleBtn.onValueChanged.AddListener(OnMusicToggleChange);
        manifest.audioToggleBtn.onValueChanged.AddListener(OnAudioToggleChange);

        manifest.lowQualityBtn.onValueChanged.AddListener(OnClickLowQuality);
        manifest.mediumQualityBtn.onValueChanged.AddListener(OnClickMediumQuality);
        manifest.highQualityBtn.onValueChanged.AddListener(OnClickHighQuality);
    }
	
	protected override void UnRegister ()
	{
        // RemoveAllListeners drops every listener added from script on these controls, not only
        // those Register added; listeners set in the Inspector stay.
        manifest.musicVolumeSlider.onValueChanged.RemoveAllListeners();
        manifest.audioVolumeSlider.onValueChanged.RemoveAllListeners();

        manifest.musicToggleBtn.onValueChanged.RemoveAllListeners();
        manifest.audioToggleBtn.onValueChanged.RemoveAllListeners();

        manifest.lowQualityBtn.onValueChanged.RemoveAllListeners();
        manifest.mediumQualityBtn.onValueChanged.RemoveAllListeners();
        manifest.highQualityBtn.onValueChanged.RemoveAllListeners();

     
    }


    protected override void OnClose()
    {
        // Quality changes take effect as soon as a toggle turns on, but SaveSettings is called
        // only here, when the panel closes.
        GraphicsQualityManager.SaveSettings();
    }

    protected override void Destroy ()
	{

	}

    /// <summary>
    /// The volume is always saved but applied only while music is on, so moving the slider while
    /// muted stays silent.
    /// </summary>
    private void OnMusicVolumeChange(float value)
    {
        PlayerPrefs.SetFloat("MusicVolume", value);
        if (PlayerPrefs.GetInt("MusicOn", 1) > 0)
        {
            SetMusicVolume(value);
        }
    }
    private void OnAudioVolumeChange(float value)
    {
        PlayerPrefs.SetFloat("AudioVolume", value);
        if (PlayerPrefs.GetInt("AudioOn", 1) > 0)
        {
            SetAudioVolume(value);
        }
    }

    /// <summary>
    /// Turning music off sends 0 to AudioManager but keeps the saved volume: with 0.4 stored, off
    /// plays at 0 and on restores 0.4.
    /// </summary>
    private void OnMusicToggleChange(bool value)
    {
        int data = value ? 1 : 0;
        PlayerPrefs.SetInt("MusicOn", data);
        if (value)
        {
            SetMusicVolume(PlayerPrefs.GetFloat("MusicVolume", 1));
        }
        else
        {
            SetMusicVolume(0);
        }
    }
    /// <summary>
    /// Works like the music toggle, using the AudioOn and AudioVolume keys.
    /// </summary>
    private void OnAudioToggleChange(bool value)
    {
        int data = value ? 1 : 0;
        PlayerPrefs.SetInt("AudioOn", data);
        if (value)
        {
            SetAudioVolume(PlayerPrefs.GetFloat("AudioVolume", 1));
        }
        else
        {
            SetAudioVolume(0);
        }
    }

    private void SetMusicVolume(float value)
    {
        AudioManager.SetMusicVolume(value);
    }
    private void SetAudioVolume(float value)
    {
        AudioManager.SetAudioVolume(value);
    }

    /// <summary>
    /// Only a toggle turning on changes quality; the call for a toggle turning off is ignored.
    /// </summary>
    private void OnClickLowQuality(bool value)
    {
        if (value)
        {
            GraphicsQualityManager.Quality = GraphicsQuality.Low;
        }
    }
    private void OnClickMediumQuality(bool value)
    {
        if (value)
        {
            GraphicsQualityManager.Quality = GraphicsQuality.Medium;
        }
    }
    private void OnClickHighQuality(bool value)
    {
        if (value)
        {
            GraphicsQualityManager.Quality = GraphicsQuality.High;
        }
    }
}
