/*
 * Moves the main-menu camera between menu screens and routes clicks on the 3D dialogs to
 * navigation, mode, level and boat selection, and level loading. Awake maps each Dialog value to
 * its path object and wraps every dialog's ButtonClicked handler so that input is disabled for
 * ButtonClickedWaitTime before the handler runs. Start restores the screen, camera path, boat page
 * and game mode saved in SailboatPrefs, then fills the mode, level and boat lists. Each frame,
 * Update eases m_fPosition toward 1 or 0 depending on m_bGoBack, places the camera on m_ActiveRNS
 * at that position, and adds sine wobble. Handlers only change m_ActiveRNS, m_fPosition, m_bGoBack
 * and m_eSelectedDialog; Escape reads m_eSelectedDialog to decide which handler to call with a No
 * result.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq; 

public class MainMenuCameraScript : MonoBehaviour
{
	/// <summary>
	/// When true, Awake subscribes the boat selector handler, Start restores the forced auto-sail
	/// checkbox, FillModeList leaves out the Yachtman button, and the level handler takes forced
	/// auto-sail from the checkbox; Awake also copies this flag into SailboatAchivements.IsPRO.
	/// </summary>
	public bool ProMode;
	/// <summary>
	/// Each frequency, phase and amplitude triple feeds Amplitude * sin(Frequency * Time.time +
	/// Phase) in Update; for example, amplitude 0.1 with frequency 2 sways ±0.1 units with a period
	/// of π seconds.
	/// </summary>
	public float XFrequency;
	public float XPhaseShift;
	public float XAmplitude;
	public float YFrequency;
	public float YPhaseShift;
	public float YAmplitude;
	public float ZFrequency;
	public float ZPhaseShift;
	public float ZAmplitude;
	public float ZRollFrequency;
	public float ZRollPhaseShift;
	public float ZRollAmplitude;
	/// <summary>
	/// Path objects sampled by Update through GetPosition and GetAngle at m_fPosition in [0, 1];
	/// Awake registers them in m_Paths by Dialog.
	/// </summary>
	public RNS PathToSelectMode;
	public RNS PathToSelectLevel;
	public RNS PathToMain;
	public RNS PathToAbout;
	public RNS PathToHelp;
	public RNS PathToSelectBoat;
	public RNS PathToTraining;
	public RNS _PathToNews;
	public GUIDialog3DScript ModeDialog;
	public GUIDialog3DScript LevelDialog;
	public GUIDialog3DScript MainDialog;
	public GUIDialog3DScript HelpDialog;
	public GUIDialog3DScript AboutDialog;
	public GUIDialog3DScript TrainingDialog;
	public GUIDialog3DScript SelectBoatDialog;
	public GUIDialog3DScript HireSailorDialog;
	public GUIDialog3DScript NewsDialog;
	/// <summary>
	/// Lerp rate per second for m_fPosition: each frame it closes Speed * deltaTime of the
	/// remaining gap, so with Speed 3 at 50 fps it goes 0 → 0.06 → 0.116 and approaches the target
	/// without reaching it exactly.
	/// </summary>
	public float Speed;
	/// <summary>
	/// Seconds ScrollCreditsCoroutine waits before scrolling; zero or less skips the wait.
	/// </summary>
	public float AboutWaitTime;
	/// <summary>
	/// Collected points needed for IsProModeUnlocked, compared with &gt;=; also written into the
	/// locked label in Start.
	/// </summary>
	public int StartsToUnlockPro;
	public GameMode Mode;
	public GameObject LevelButtonPrefab;
	public GameObject _NewsExclamation;
	/// <summary>
	/// Its NewsVersion is stored under "NewsIDLoaded" when the News button is pressed while the
	/// exclamation is shown, which EvNewsTextureDownloaded then compares against.
	/// </summary>
	public IDNews _News;
	/// <summary>
	/// ModeDialog_ButtonClicked compares PressedButton with these colliders by reference; a press
	/// that matches none of them and is not named "ButtonHelp" throws.
	/// </summary>
	public Collider ButtonCaptain;
	public Collider ButtonSteerman;
	public Collider ButtonYachtman;
	public Collider ButtonBoatSelector;
	public Collider ButtonTraining;
	public Collider ButtonAutoSail;
	/// <summary>
	/// Loop flag for ScrollCreditsCoroutine: the About button sets it true and closing About sets
	/// it false, which ends the loop.
	/// </summary>
	public bool ScrollCredits;
	public string URLLiteVersion;
	public string URLHomepage;
	public GameObject m_EnterName;
	/// <summary>
	/// Seconds that PlatformInput stays disabled between a click and the call to its handler.
	/// </summary>
	public float ButtonClickedWaitTime = 0.33f;
	public float MusicFadeTime = 1f;

	/// <summary>
	/// Set once the help scroll reaches its last page so SailboatAchivements.OnHelpClicked fires
	/// only once; the Ranking button clears it again.
	/// </summary>
	private bool m_bHelpAchivementUnlocked;
	/// <summary>
	/// Direction of camera travel: false eases m_fPosition to 1, true eases it to 0. Handlers that
	/// go forward set m_fPosition 0 with false; handlers that go back set it to 1 with true and
	/// keep the same path, so returning replays the path in reverse.
	/// </summary>
	private bool m_bGoBack;
	/// <summary>
	/// Set when the hire-sailor popup interrupts a Captain press, so that closing the popup replays
	/// that press.
	/// </summary>
	private bool m_bGoToPortoRock;
	/// <summary>
	/// Becomes true on the first touch; after that UpdateLevelButtonsCoroutine stops scrolling the
	/// level list on its own.
	/// </summary>
	private bool m_bWasUserInput;
	/// <summary>
	/// Set when a level starts loading so that Escape no longer triggers handlers.
	/// </summary>
	private bool m_bLockInput;
	/// <summary>
	/// Screen that Escape acts on; Start seeds it from SailboatPrefs.MainMenuDialog and handlers
	/// update it as the camera moves.
	/// </summary>
	private Dialog m_eSelectedDialog;
	private ELevelType m_eSelectedLevelType;
	private float m_fPosition;
	/// <summary>
	/// Sine offsets applied in the previous frame, subtracted at the start of Update before the
	/// pose is rebuilt.
	/// </summary>
	private Vector3 m_Shift;
	private Vector3 m_Euler;
	private GameObject m_BoatButtonPrev;
	private GameObject m_BoatButtonNext;
	private GameObject m_HelpButtonPrev;
	private GameObject m_HelpButtonNext;
	private RNS m_ActiveRNS;
	/// <summary>
	/// Keyed by Dialog; the Hashtable indexer returns null for a missing key, so Start gets a null
	/// path for any Dialog with no entry here.
	/// </summary>
	private Hashtable m_Paths = new Hashtable();
	private Hashtable m_Dialogs = new Hashtable();

	/// <summary>
	/// Values are stored in SailboatPrefs.MainMenuDialog to choose the screen the menu opens on.
	/// </summary>
	public enum Dialog
	{
		Main = 0,
		Mode = 1,
		Level = 2,
		Help = 3,
		About = 4,
		Training = 5,
		SelectBoat = 6,
		News = 7,
	}

	/// <summary>
	/// Set when a mode is chosen or restored from the saved GameMode; LevelDialog_ButtonClicked
	/// only logs a warning when it is NONE.
	/// </summary>
	private enum ELevelType
	{
		NONE = 0,
		TUTORIAL = 1,
		PORTO_ROCK = 2,
		LOST_WORLD = 3,
	}

	/// <summary>
	/// The getter reports whether the "#Checked" child of the auto-sail button is active. The
	/// setter toggles #Checked and #Unchecked and rewrites the skill label; for example, a Sails
	/// skill of 10 gives "skills: (75+10)%". It does not persist anything, so callers write
	/// SailboatPrefs.ForcedAutoSail themselves.
	/// </summary>
	public bool ForcedAutoSailChecked
	{
		get {
			return ButtonAutoSail.transform.FindChild("#Checked").gameObject.active == true;
		}
		set {
			ButtonAutoSail.transform.FindChild("#Checked").gameObject.SetActiveRecursively(value);
			ButtonAutoSail.transform.FindChild("#Unchecked").gameObject.SetActiveRecursively(!value);
			PlayerSkill sailsSkill = GlobalGameData.Get().GetSkill(Skill.Sails);
			ModeDialog.SetLabel(ButtonAutoSail.transform.FindChild("Skill"),"skills: (75+" + sailsSkill.Value + ")%");
		}
	}
	
	/// <summary>
	/// "Select" transforms of every boat page, rebuilt in page order by FillSailboatsList through
	/// UpdateBoatPage; the Select handler clears the selection mark on all of them before marking
	/// the chosen one.
	/// </summary>
	List<Transform> boatButtonsList = new List<Transform>();
	
	/// <summary>
	/// Runs before Start, so the dialog and path maps and the click subscriptions exist before
	/// Start reads them; the "SerenityTut" boat name is replaced by "Serenity" first.
	/// </summary>
	void Awake()
	{
        if (SailboatPrefs.PlayerBoatName == "SerenityTut")
        {
            SailboatPrefs.PlayerBoatName = "Serenity";
        }
		
		SailboatAchivements.IsPRO = ProMode;
        
		m_Dialogs[Dialog.About] = AboutDialog;
		m_Dialogs[Dialog.Help] = HelpDialog;
		m_Dialogs[Dialog.Level] = LevelDialog;
		m_Dialogs[Dialog.Main] = MainDialog;
		m_Dialogs[Dialog.Mode] = ModeDialog;
		m_Dialogs[Dialog.Training] = TrainingDialog;
		m_Dialogs[Dialog.SelectBoat] = SelectBoatDialog;
		
		m_Paths[Dialog.About] = PathToAbout;
		m_Paths[Dialog.Help] = PathToHelp;
		m_Paths[Dialog.Level] = PathToSelectLevel;
		m_Paths[Dialog.Main] = PathToMain;
		m_Paths[Dialog.Mode] = PathToSelectMode;
		m_Paths[Dialog.Training] = PathToTraining;
		m_Paths[Dialog.SelectBoat] = PathToSelectBoat;
		m_Paths[Dialog.News] = _PathToNews;

		// Each handler is wrapped, so a click disables input, waits ButtonClickedWaitTime and only
		// then calls the handler.
		ModeDialog.ButtonClicked += GetButtonClickedDelegate(ModeDialog_ButtonClicked);
		LevelDialog.ButtonClicked += GetButtonClickedDelegate(LevelDialog_ButtonClicked);
		MainDialog.ButtonClicked += GetButtonClickedDelegate(MainDialog_ButtonClicked);
		HelpDialog.ButtonClicked += GetButtonClickedDelegate(HelpDialog_ButtonClicked);
		AboutDialog.ButtonClicked += GetButtonClickedDelegate(AboutDialog_ButtonClicked);
		HireSailorDialog.ButtonClicked += GetButtonClickedDelegate(HireSailorDialog_ButtonClicked);
		NewsDialog.ButtonClicked += GetButtonClickedDelegate(NewsDialog_ButtonClicked);

		if (ProMode)
			SelectBoatDialog.ButtonClicked += GetButtonClickedDelegate(SelectBoatDialog_ButtonClicked);

		// Static events outlive this component, so the same handlers are removed in OnDestroy.
		IDNews.EventTextureDownloaded += EvNewsTextureDownloaded;
		DialogOptions.EventBtnSailorPressed += EvBtnHireSailorPressed;
	}
	
	void OnDestroy()
	{
		IDNews.EventTextureDownloaded -= EvNewsTextureDownloaded;
		DialogOptions.EventBtnSailorPressed -= EvBtnHireSailorPressed;
	}

	/// <summary>
	/// Start runs before the first Update, which reads m_ActiveRNS every frame, so the active path
	/// must be set here.
	/// </summary>
	void Start()
	{
		// Hides custom buttons 9 and 1 of the main dialog from the start.
		this.MainDialog.CustomButtons[9].gameObject.SetActive(false);
		this.MainDialog.CustomButtons[1].gameObject.SetActive(false);

		m_bWasUserInput = false;
		StartCoroutine(StartMusic());
		
		if (Application.isEditor)
		{
			SailboatLevelsSettings.Instance.Restore();
		}
		
		if (!ProMode)
		{
			// The locked and unlocked variants of the Pro entry are mutually exclusive; only one
			// is active, according to IsProModeUnlocked.
			MainDialog.FormatLabel("6.Pro/Locked/TextStars",StartsToUnlockPro);
			MainDialog["6.Pro/Locked"].gameObject.SetActiveRecursively(!IsProModeUnlocked);
			MainDialog["6.Pro/UnLocked"].gameObject.SetActiveRecursively(IsProModeUnlocked);
			
		}
		else
		{
			ForcedAutoSailChecked = SailboatPrefs.ForcedAutoSail;
		}
		
		// The screen saved in preferences chooses the starting path; m_fPosition starts at 0 and
		// eases toward 1, so the camera travels in from the start of that path.
		m_ActiveRNS = m_Paths[SailboatPrefs.MainMenuDialog] as RNS;
		
		// FillLevelsList reads SailboatPrefs.MainMenuDialog to decide whether to use the saved
		// mode snapshot, so these calls must come before that preference is reset to Main.
		FillModeList();
		FillLevelsList();
		FillSailboatsList();
		
		HireSailorDialog.gameObject.SetActiveRecursively(false);
		
		// Unless the menu reopens on boat selection, the boat scroll jumps to the player's boat
		// and the other pages' renderers are hidden; otherwise the saved page is restored.
		if (SailboatPrefs.MainMenuDialog != Dialog.SelectBoat)
		{
			KineticPageScroll boatPageScroll = SelectBoatDialog.Scroll as KineticPageScroll;
			int iMenuBoatNo = SailboatBoatSettings.Instance.GetMenuBoatNo(SailboatPrefs.PlayerBoatName);
			boatPageScroll.CurrentPage = iMenuBoatNo;
			HideInvisibleBoats();
		}
		else
		{
			KineticPageScroll boatPageScroll = SelectBoatDialog.Scroll as KineticPageScroll;
			boatPageScroll.CurrentPage = SailboatPrefs.SelectBoatDialogPageNumber;
		}
		
		m_eSelectedDialog = SailboatPrefs.MainMenuDialog;
		// Resetting to Main means the next menu load starts on the main screen unless something
		// stores another screen first.
		SailboatPrefs.MainMenuDialog = Dialog.Main;
		
		IsEnterNameVisible = false;
		UpdatePlayerNameButtonDiscription();
        
        // Arrows are optional: a missing child leaves the field null, and HandlePrevNextArrows
        // then does nothing for that dialog.
        m_BoatButtonPrev = SelectBoatDialog.transform.FindChild("ButtonPrev") != null ? SelectBoatDialog.transform.FindChild("ButtonPrev").gameObject : null;
        m_BoatButtonNext = SelectBoatDialog.transform.FindChild("ButtonNext") != null ? SelectBoatDialog.transform.FindChild("ButtonNext").gameObject : null;
        m_HelpButtonNext = HelpDialog.transform.FindChild("ButtonNext") != null ? HelpDialog.transform.FindChild("ButtonNext").gameObject : null;
        m_HelpButtonPrev = HelpDialog.transform.FindChild("ButtonPrev") != null ? HelpDialog.transform.FindChild("ButtonPrev").gameObject : null;

		// On a fresh profile (tutorial never pressed, XP 0), mode buttons 0, 2, 3, 4 and 5 are
		// hidden. Otherwise button 0 needs 100 XP and button 5 needs 1550 XP or 24 collected
		// points; for example, XP 1000 with 30 points keeps button 5 visible.
		if (!SailboatPrefs.MainMenuBtnTutorialPressed && SailboatPrefs.PlayerXP == 0)
		{
			ModeDialog.CustomButtons[0].gameObject.SetActive(false);
			ModeDialog.CustomButtons[2].gameObject.SetActive(false);
			ModeDialog.CustomButtons[3].gameObject.SetActive(false);
			ModeDialog.CustomButtons[4].gameObject.SetActive(false);
			ModeDialog.CustomButtons[5].gameObject.SetActive(false);
		}
		else
		{
			SailboatPrefs.MainMenuBtnTutorialPressed = true;
			
			if (SailboatPrefs.PlayerXP < 100)
			{
				ModeDialog.CustomButtons[0].gameObject.SetActive(false);
			}
			
			if (SailboatPrefs.PlayerXP < 1550 && SailboatLevelsSettings.Instance.CollectedPoints < 24)
			{
				ModeDialog.CustomButtons[5].gameObject.SetActive(false);
			}
		}
		
		// Restores the level type from the saved mode; NewMode and Yachtsman leave it at its field
		// default, NONE.
		switch (SailboatPrefs.GameMode)
		{
            case GameMode.Default:
                m_eSelectedLevelType = ELevelType.PORTO_ROCK;
                break;

            case GameMode.NewMode:
                break;
            case GameMode.Steerman:
                m_eSelectedLevelType = ELevelType.LOST_WORLD;
                break;
            case GameMode.Yachtsman:
                break;
            case GameMode.Tutorial:
                m_eSelectedLevelType = ELevelType.TUTORIAL;
                break;
		}
	}
	
	/// <summary>
	/// Waits two seconds, then runs the ManagedSound fade on this object with true; level loading
	/// runs the same fade with false.
	/// </summary>
	private IEnumerator StartMusic()
	{
		yield return new WaitForSeconds(2.0f);
		
		ManagedSound sound = Util.GetComponent<ManagedSound>(this);
		yield return sound.GetFadeCoroutine(MusicFadeTime, true);
	}
	
	/// <summary>
	/// Write-only; ignored when m_EnterName is not assigned.
	/// </summary>
	private bool IsEnterNameVisible
	{
		set
		{
			if (m_EnterName != null)
			{
				m_EnterName.SetActiveRecursively(value);
			}
		}
	}
	
	/// <summary>
	/// Waits one frame and then fDelay, opens the platform keyboard with the stored name cut to
	/// PLAYER_NAME_LENGTH, and stores whatever InputString holds afterwards. Math.Min keeps
	/// Substring in range; with a limit of 10, a 14-character name becomes its first 10 characters
	/// and a 6-character name is unchanged. The callback runs last, after the label is refreshed.
	/// </summary>
	private IEnumerator EnterPlayerNameCoroutine(float fDelay, bool showEnterName, NoArgsMethod onAfterEntered)
	{
		yield return null;		
		yield return new WaitForSeconds(fDelay);
		
		IsEnterNameVisible = showEnterName;
		
		string playerName = SailboatPrefs.PlayerName;
		playerName = playerName.Substring(0, System.Math.Min(SailboatPrefs.PLAYER_NAME_LENGTH, playerName.Length));
		
		// Suspends this coroutine until the keyboard coroutine finishes, so InputString is read
		// only after input ends.
		yield return StartCoroutine(PlatformKeyboard.GetInput(playerName, SailboatPrefs.PLAYER_NAME_LENGTH));
		playerName = PlatformKeyboard.Instance.InputString;
		
		SailboatPrefs.PlayerNameEntered = true;
		SailboatPrefs.PlayerName = playerName;
		
		UpdatePlayerNameButtonDiscription();
		
		IsEnterNameVisible = false;

        if (onAfterEntered != null)
            onAfterEntered();
	
	}

	void Update()
	{
		// Only the first touch matters; the flag never resets while the menu lives.
		if (Input.touchCount > 0 && m_bWasUserInput == false)
		{
			m_bWasUserInput = true;
		}

		
		transform.localPosition -= m_Shift;
		transform.localEulerAngles -= m_Euler;
		
		// The offsets are recomputed from Time.time each frame, so the wobble depends only on time
		// and does not build up.
		m_Shift.x = XAmplitude * Mathf.Sin(XFrequency * Time.time + XPhaseShift);
		m_Shift.y = YAmplitude * Mathf.Sin(YFrequency * Time.time + YPhaseShift);
		m_Shift.z = ZAmplitude * Mathf.Sin(ZFrequency * Time.time + ZPhaseShift);
		m_Euler.z = ZRollAmplitude * Mathf.Sin(ZRollFrequency * Time.time + ZRollPhaseShift);
		
		// Both directions lerp toward an end of the path, so a screen change is a fast start that
		// slows into the target.
		if (m_bGoBack == false)
		{
			m_fPosition = Mathf.Lerp(m_fPosition, 1.0f, Speed * Time.deltaTime);
		}
		else
		{
			m_fPosition = Mathf.Lerp(m_fPosition, 0.0f, Speed * Time.deltaTime);
		}
		
		// The path supplies only yaw; pitch is zero and roll comes solely from m_Euler added
		// below.
		transform.rotation = Quaternion.Euler(0.0f, m_ActiveRNS.GetAngle(m_fPosition), 0.0f);
		transform.position = m_ActiveRNS.GetPosition(m_fPosition);
		
		transform.localPosition += m_Shift;
		transform.localEulerAngles += m_Euler;
		
		if (m_bHelpAchivementUnlocked == false)
		{
			// A direct cast, so a Scroll of another type throws InvalidCastException, while a null
			// Scroll passes through and is skipped.
			KineticPageScroll helpScroll = (KineticPageScroll)HelpDialog.Scroll;
			if (helpScroll != null)
			{
				if (helpScroll.CurrentPage == (helpScroll.PagesCount - 1))
				{
					SailboatAchivements.OnHelpClicked();
					m_bHelpAchivementUnlocked = true;
				}
			}
		}
		
		HandlePrevNextArrows(SelectBoatDialog.Scroll as KineticPageScroll, m_BoatButtonPrev, m_BoatButtonNext);
		HandlePrevNextArrows(HelpDialog.Scroll as KineticPageScroll, m_HelpButtonPrev, m_HelpButtonNext);

		// Escape simulates a No answer on the current screen by setting Result and calling its
		// handler directly, without the input delay of the click wrapper.
		if (m_bLockInput == false && Input.GetKeyDown(KeyCode.Escape))
		{
			switch (m_eSelectedDialog)
			{
			case Dialog.Main:
				// A disabled ModeDialog marks the hire-sailor popup as open, so Escape closes the
				// popup instead of quitting; quitting also requires that DialogManager has no
				// dialogs open.
				if (ModeDialog.enabled == true)
				{
					if (TSingleton<DialogManager>.singleton.NumOpenedDialogs == 0)
					{
						Application.Quit();
					}
				}
				else
				{
					HideSailor_Dialog();
				}
				break;
				
			case Dialog.Help:
				{
					HelpDialog.Result = GUIDialogResult.No;
					HelpDialog_ButtonClicked(HelpDialog);
				}
				break;
				
			case Dialog.About:
				{
					AboutDialog.Result = GUIDialogResult.No;
					AboutDialog_ButtonClicked(AboutDialog);
				}
				break;

                case Dialog.News:
				{
					NewsDialog.Result = GUIDialogResult.No;
					NewsDialog_ButtonClicked(NewsDialog);
				}
				break;
			
			case Dialog.SelectBoat:
				{
					SelectBoatDialog.Result = GUIDialogResult.No;
					SelectBoatDialog_ButtonClicked(SelectBoatDialog);
				}
				break;
				
			case Dialog.Training:
				{
					TrainingDialog.Result = GUIDialogResult.No;
					TrainingDialog_ButtonClicked(TrainingDialog);
				}
				break;
				
			case Dialog.Level:
				{
					LevelDialog.Result = GUIDialogResult.No;
					LevelDialog_ButtonClicked(LevelDialog);
				}
				break;
				
			case Dialog.Mode:
				{
					// The hire-sailor popup (ModeDialog disabled) is on the mode screen: it closes as No.
					if (ModeDialog.enabled == false) { HideSailor_Dialog(); break; }
					ModeDialog.Result = GUIDialogResult.No;
					ModeDialog_ButtonClicked(ModeDialog);
				}
				break;
			}
		}
	}
	
	/// <summary>
	/// True when collected points reach the threshold; for example, with StartsToUnlockPro 30,
	/// exactly 30 points unlocks.
	/// </summary>
	public bool IsProModeUnlocked
	{
		get
		{
			return SailboatLevelsSettings.Instance.CollectedPoints >= StartsToUnlockPro;
		}
	}	
	
	/// <summary>
	/// No hides the non-current boats and sends the camera back along the boat path to the mode
	/// screen. Other presses move the page by button name, or, for "Select", choose the page's boat
	/// if the player's XP meets its requirement. The final clamp keeps the page in [0,
	/// PagesCount-1]; for example, Next on page 4 of 5 gives 5, which is clamped back to 4.
	/// </summary>
	private void SelectBoatDialog_ButtonClicked(GUIDialog3DScript dialog)
	{
		if (dialog.Result == GUIDialogResult.No)
		{
			HideInvisibleBoats();
			m_bGoBack = true;
			m_fPosition = 1.0f;

			m_eSelectedDialog = Dialog.Mode;
		}
		else
		{	
			KineticPageScroll pageScroll = dialog.GetComponent<KineticPageScroll>();
			if(pageScroll!=null)
			{
				if (dialog.PressedButton.name == "ButtonNext")	   
				{
					pageScroll.CurrentPage++;
				}
				else if(dialog.PressedButton.name == "ButtonPrev")
				{
					pageScroll.CurrentPage--;
				}
				else if(dialog.PressedButton.name == "Select")
				{
					SailboatBoatInfo boatInfo = SailboatBoatSettings.Instance.GetMenuBoat(pageScroll.CurrentPage);
					if (SailboatPrefs.PlayerXP >= boatInfo.XPRequired)
					{
						// Clearing every boat's mark first leaves the pressed button as the only
						// one marked.
						foreach (Transform buttonFromList in boatButtonsList)
						{
							SwitchBoatButton(buttonFromList,false);
						}
						SwitchBoatButton(dialog.PressedButton.transform, true);

						SailboatPrefs.PlayerBoatName = boatInfo.Name;
						UpdateBoatSelectorButtonDiscription();
					}
				}
				pageScroll.CurrentPage = Mathf.Clamp(pageScroll.CurrentPage , 0 , pageScroll.PagesCount-1);
			}
		}
	}
	
	/// <summary>
	/// No sends the camera back along the current path; any other press opens URLLiteVersion.
	/// </summary>
	private void TrainingDialog_ButtonClicked(GUIDialog3DScript dialog)
	{
		if (dialog.Result == GUIDialogResult.No)
		{
			m_bGoBack = true;
			m_fPosition = 1.0f;
		}
		else
		{
			Application.OpenURL(URLLiteVersion);
		}
	}
	
	/// <summary>
	/// Same back behaviour as the other dialogs; only a button named "BuyFullGame" opens a page.
	/// </summary>
	private void RankingDialog_ButtonClicked(GUIDialog3DScript dialog)
	{
		if (dialog.Result == GUIDialogResult.No)
		{
			m_bGoBack = true;
			m_fPosition = 1.0f;
		}
		else
		{
			if (dialog.PressedButton.name == "BuyFullGame")
			{
				Application.OpenURL("http://www.sailgames.example/redirect/sailboat09_free_buyfull.html");
			}
		}
	}

    /// <summary>
    /// Only No is handled: the camera goes back along the news path and the screen becomes Main.
    /// </summary>
    private void NewsDialog_ButtonClicked(GUIDialog3DScript dialog)
	{
		if (dialog.Result == GUIDialogResult.No)
		{
			m_bGoBack = true;
			m_fPosition = 1.0f;
			m_eSelectedDialog = Dialog.Main;
		}
	}
	
	/// <summary>
	/// Closes the hire-sailor popup: ModeDialog is enabled again, and the popup animation replays
	/// with a Deactivate end action. Yes or No sets forced auto-sail, and other buttons leave it as
	/// it was. If a Captain press was waiting, it is replayed with Result None; because
	/// ShowHireSailorDialogInMenu was already cleared, the replay takes the normal level-selection
	/// branch.
	/// </summary>
	private void HireSailorDialog_ButtonClicked(GUIDialog3DScript dialog)
	{
		ModeDialog.enabled = true;
		GUICtrlAnim ctrlAnim = HireSailorDialog.GetComponent<GUICtrlAnim>();
		if (ctrlAnim) 
		{
 			ctrlAnim.Type  =GUICtrlAnim.AnimType.Popup; 
			ctrlAnim.EndType  = GUICtrlAnim.FinishedAction.Deactivate;
			ctrlAnim.Restart(true);
			ctrlAnim.enabled = true;
		}
		if (dialog.PressedButton.name == "YesButton")
		{	
			SailboatPrefs.ForcedAutoSail = ForcedAutoSailChecked = true;
		}
		else if (dialog.PressedButton.name == "NoButton")
		{
			SailboatPrefs.ForcedAutoSail = ForcedAutoSailChecked = false;
		}
		
		m_eSelectedDialog = Dialog.Mode;

		if (m_bGoToPortoRock == true)
		{
			m_bGoToPortoRock = false;
			ModeDialog.Result = GUIDialogResult.None;
			ModeDialog.PressedButton = ButtonCaptain;
			ModeDialog_ButtonClicked(ModeDialog);
		}
	}
	
	/// <summary>
	/// Escape's way of closing the popup; it matches HireSailorDialog_ButtonClicked except that
	/// forced auto-sail is always turned off.
	/// </summary>
	private void HideSailor_Dialog()
	{
		ModeDialog.enabled = true;
		GUICtrlAnim ctrlAnim = HireSailorDialog.GetComponent<GUICtrlAnim>();
		if (ctrlAnim) 
		{
 			ctrlAnim.Type  =GUICtrlAnim.AnimType.Popup; 
			ctrlAnim.EndType  = GUICtrlAnim.FinishedAction.Deactivate;
			ctrlAnim.Restart(true);
			ctrlAnim.enabled = true;
		}
		SailboatPrefs.ForcedAutoSail = ForcedAutoSailChecked = false;
		
		m_eSelectedDialog = Dialog.Mode;

		if (m_bGoToPortoRock == true)
		{
			m_bGoToPortoRock = false;
			ModeDialog.Result = GUIDialogResult.None;
			ModeDialog.PressedButton = ButtonCaptain;
			ModeDialog_ButtonClicked(ModeDialog);
		}
	}	
	/// <summary>
	/// No sends the camera back and, after a short delay, hides the help pane and resets it to the
	/// first page; Next and Prev move the page within [0, PagesCount-1].
	/// </summary>
	private void HelpDialog_ButtonClicked(GUIDialog3DScript dialog)
	{
		if (dialog.Result == GUIDialogResult.No)
		{
			m_bGoBack = true;
			m_fPosition = 1.0f;

			StartCoroutine(ScrollHelpCoroutine());

			m_eSelectedDialog = Dialog.Main;
		}
		else
		{			
			KineticPageScroll pageScroll = dialog.GetComponent<KineticPageScroll>();
			if(pageScroll!=null)
			{
				if (dialog.PressedButton.name == "ButtonNext")	   
				{
					pageScroll.CurrentPage++;
				}
				else if(dialog.PressedButton.name == "ButtonPrev")
				{
					pageScroll.CurrentPage--;
				}
				pageScroll.CurrentPage = Mathf.Clamp(pageScroll.CurrentPage , 0 , pageScroll.PagesCount-1);
			}
		}
	}
	
	/// <summary>
	/// Only No is handled; clearing ScrollCredits ends ScrollCreditsCoroutine, which then restores
	/// the scroll position.
	/// </summary>
	private void AboutDialog_ButtonClicked(GUIDialog3DScript dialog)
	{
		if (dialog.Result == GUIDialogResult.No)
		{
			m_bGoBack = true;
			m_fPosition = 1.0f;
			
			ScrollCredits = false;

			m_eSelectedDialog = Dialog.Main;
		}
	}

	/// <summary>
	/// Replays a press of the main dialog's first custom button once the name is stored;
	/// PlayerNameEntered is now true, so the name prompt is not shown again.
	/// </summary>
	private void EvNameEntered()
	{
		MainDialog.PressedButton = MainDialog.CustomButtons[0];
		MainDialog_ButtonClicked(MainDialog);
	}
	
	
	/// <summary>
	/// Ignored while DialogManager has a dialog open. The camera state is saved and then preset to
	/// forward travel from 0; buttons that do not change screen restore the saved values so the
	/// camera stays where it was.
	/// </summary>
	private void MainDialog_ButtonClicked(GUIDialog3DScript dialog)
	{
		if (TSingleton<DialogManager>.singleton.NumOpenedDialogs > 0)
			return;
		
		bool _BGoBack = m_bGoBack;
		float _Position = m_fPosition;
		
		m_bGoBack = false;
		m_fPosition = 0.0f;

        switch (dialog.PressedButton.name)
        {
            case "1.Play":
                // Without a stored name, the camera stays and the name prompt runs first, with
                // EvNameEntered repeating this press afterwards.
                if (!SailboatPrefs.PlayerNameEntered)
                {
						m_bGoBack = _BGoBack;
						m_fPosition = _Position;
						StartCoroutine(EnterPlayerNameCoroutine(0, false, delegate() { EvNameEntered(); }));
                }
                else
                {
                    m_ActiveRNS = PathToSelectMode;
                    m_eSelectedDialog = Dialog.Mode;
                }
                break;

            case "2.Ranking":
                StartCoroutine(SailboatAchivements.GetSubmitScoresCoroutine());
                m_bGoBack = _BGoBack;
                m_fPosition = _Position;
                m_bHelpAchivementUnlocked = false;
                break;

            case "3.Help":
                m_ActiveRNS = PathToHelp;
                HelpDialog.transform.FindChild("#ScrollPane").gameObject.SetActiveRecursively(true);
                m_eSelectedDialog = Dialog.Help;
                break;

            case "4.About":
                m_ActiveRNS = PathToAbout;
                ScrollCredits = true;
                StartCoroutine(ScrollCreditsCoroutine());
                m_eSelectedDialog = Dialog.About;
                break;

            case "6.News":
                m_ActiveRNS = _PathToNews;
                // The exclamation marks unseen news, so the current version is stored before it is
                // hidden.
                if(_NewsExclamation.active)
				{
					SecurePrefs.SetInt("NewsIDLoaded", _News.NewsVersion);
					_NewsExclamation.SetActive(false);
				}
				m_eSelectedDialog = Dialog.News;
                break;

            case "7.Opszyns":
                m_bGoBack = _BGoBack;
                m_fPosition = _Position;
                TSingleton<DialogManager>.singleton.ShowDialog("DialogOptions");
                break;

            case "5.MoreGames":
                m_bGoBack = _BGoBack;
                m_fPosition = _Position;
                StartCoroutine(MoreGamesCoroutine());
                break;
                
			case "7.PlayersName":
				IsEnterNameVisible = false;
				m_bGoBack = _BGoBack;
				m_fPosition = _Position;
				StartCoroutine(EnterPlayerNameCoroutine(0, false, null));
				break;
            case "8.Flight":
                Application.LoadLevel("SailboatRacing_flight_PRO");
                break;
		    case "9.Gift":
                m_bGoBack = _BGoBack;
                m_fPosition = _Position;
                Application.OpenURL("https://buy.itunes.apple.com/WebObjects/MZFinance.woa/wa/giftSongsWizard?gift=1&salableAdamId=YOUR_APP_STORE_ID&productType=C&pricingParameter=STDQ");
                break;				
        }

	}
	
	/// <summary>
	/// No returns along the mode path to Main. Each mode button stores the mode in preferences and
	/// GlobalGameData, refills the level list, and moves forward along the level path; the training
	/// button uses the training path instead. Buttons that only open a popup or toggle a setting
	/// restore the saved m_bGoBack so the camera does not move.
	/// </summary>
	private void ModeDialog_ButtonClicked(GUIDialog3DScript dialog)
	{
		bool _BGoBack = m_bGoBack;
		
		if (dialog.Result == GUIDialogResult.No)
		{
			m_ActiveRNS = PathToSelectMode;
			m_fPosition = 1.0f;
			m_bGoBack = true;

			m_eSelectedDialog = Dialog.Main;
		}
		else
		{
			m_bGoBack = false;
			
			if (dialog.PressedButton == ButtonCaptain)
			{
				m_eSelectedLevelType = ELevelType.PORTO_ROCK;
				// The first Captain press after the tutorial can open the hire-sailor popup
				// instead; the preference is cleared so the popup appears only once, and the
				// disabled ModeDialog tells Escape and the auto-sail button that it is showing.
				if (SailboatPrefs.ShowHireSailorDialogInMenu && SailboatPrefs.MainMenuBtnTutorialPressed)
				{
					m_bGoBack = _BGoBack;
					m_bGoToPortoRock = true;
					HireSailorDialog.Show();
					ModeDialog.enabled = false;
					SailboatPrefs.ShowHireSailorDialogInMenu = false;
				}
				else
				{
					Mode = GameMode.Default;
					m_fPosition = 0.0f;
					m_ActiveRNS = PathToSelectLevel;
					SailboatPrefs.GameMode = Mode;
					GlobalGameData.Get().ModeInfo = SailboatLevelsSettings.Instance[Mode];

					FillLevelsList();

					m_eSelectedDialog = Dialog.Level;
				}
			}
			else if (dialog.PressedButton == ButtonSteerman)
			{
				m_eSelectedLevelType = ELevelType.LOST_WORLD;
				Mode = GameMode.Steerman;
				m_fPosition = 0.0f;
				m_ActiveRNS = PathToSelectLevel;
				SailboatPrefs.GameMode = Mode;
				GlobalGameData.Get().ModeInfo = SailboatLevelsSettings.Instance[Mode];

				FillLevelsList();

				m_eSelectedDialog = Dialog.Level;
			}

            else if (dialog.PressedButton == ButtonYachtman)
            {
                Mode = GameMode.NewMode;
                m_fPosition = 0.0f;
                m_ActiveRNS = PathToSelectLevel;
                SailboatPrefs.GameMode = Mode;
                GlobalGameData.Get().ModeInfo = SailboatLevelsSettings.Instance[Mode];

                FillLevelsList();

                m_eSelectedDialog = Dialog.Level;
            }

            else if (dialog.PressedButton == ButtonTraining)
			{
				m_eSelectedLevelType = ELevelType.TUTORIAL;
				Mode = GameMode.Tutorial;
				SailboatPrefs.GameMode = Mode;
				GlobalGameData.Get().ModeInfo = SailboatLevelsSettings.Instance[Mode];
				
				FillLevelsList();
	
				// Both scroll values are reset, so the tutorial list opens at the top without
				// scrolling there.
				LevelDialog.Scroll.CurrentScroll = 0;
				LevelDialog.Scroll.WantedScroll = 0;
				
				m_fPosition = 0.0f;
				m_ActiveRNS = PathToTraining;
				
				m_eSelectedDialog = Dialog.Level;

				// The first tutorial press reveals mode buttons 2 to 4, which Start hid on a fresh
				// profile.
				if (SailboatPrefs.MainMenuBtnTutorialPressed == false)
				{
					SailboatPrefs.MainMenuBtnTutorialPressed = true;
					ModeDialog.CustomButtons[2].gameObject.SetActive(true);
					ModeDialog.CustomButtons[3].gameObject.SetActive(true);
					ModeDialog.CustomButtons[4].gameObject.SetActive(true);
				}
			}

			else if (dialog.PressedButton == ButtonBoatSelector)
			{
				// Shows the player's boat page and re-enables the renderers that
				// HideInvisibleBoats turned off, so pages are visible while scrolling.
				KineticPageScroll pageScroll = SelectBoatDialog.Scroll as KineticPageScroll;
				pageScroll.CurrentPage = SailboatBoatSettings.Instance.GetMenuBoatNo(SailboatPrefs.PlayerBoatName);
				
				UnhideBoats();
				
				m_fPosition = 0.0f;
				m_ActiveRNS = PathToSelectBoat;
				
				m_eSelectedDialog = Dialog.SelectBoat;
			}
			else if (dialog.PressedButton == ButtonAutoSail)
			{                 
				m_bGoBack=_BGoBack;
				// Ignored while the popup has ModeDialog disabled; the first press may open the
				// popup instead of toggling.
				if (ModeDialog.enabled == true)
				{				
					if (SailboatPrefs.ShowHireSailorDialogInMenu && SailboatPrefs.MainMenuBtnTutorialPressed)
					{
						m_bGoBack=_BGoBack;
						HireSailorDialog.Show();
						ModeDialog.enabled = false;
						SailboatPrefs.ShowHireSailorDialogInMenu = false;

					}
					else
					{
						bool isChecked = !ForcedAutoSailChecked;
						
						SailboatPrefs.ForcedAutoSail = isChecked;
						ForcedAutoSailChecked = isChecked;
					}
				}
			}
			else if (dialog.PressedButton.name == "ButtonHelp")
			{	
				// Unlike closing the popup, this restarts the popup animation with false and the
				// Nothing end action before showing the dialog; the dialog is then closed through
				// HireSailorDialog_ButtonClicked or HideSailor_Dialog.
				GUICtrlAnim ctrlAnim = HireSailorDialog.GetComponent<GUICtrlAnim>();
				
				ctrlAnim.enabled = false;
 				ctrlAnim.Type  =GUICtrlAnim.AnimType.Popup; 
				ctrlAnim.EndType  = GUICtrlAnim.FinishedAction.Nothing;
				ctrlAnim.Restart(false);								
				
				HireSailorDialog.Show();
				dialog.enabled = false;
				m_bGoBack=_BGoBack;
			}
			else
			{
				throw new System.Exception("Nieznana pozycja w menu.");
			}
		}
	}
	
	/// <summary>
	/// No returns along the level path to the mode screen. Otherwise the pressed button's index
	/// selects the level from the current ModeInfo; only an available level is loaded. Before
	/// loading, Escape is locked, forced auto-sail is taken from the checkbox (Pro) or turned off,
	/// and the mode description is saved as a snapshot so FillLevelsList can animate changes when
	/// the menu reopens on this screen.
	/// </summary>
	private void LevelDialog_ButtonClicked(GUIDialog3DScript dialog)
	{
		if (dialog.Result == GUIDialogResult.No)
		{
			m_ActiveRNS = PathToSelectLevel;
			m_fPosition = 1.0f;
			m_bGoBack = true;

			m_eSelectedDialog = Dialog.Mode;
		}
		else
		{
			switch (m_eSelectedLevelType)
			{
				case ELevelType.NONE:
					Debug.LogWarning("Powinna byc wybrana jakas wartosc !!!");
					break;
				
				case ELevelType.TUTORIAL:
					break;
				
				case ELevelType.PORTO_ROCK:
					break;
				
				case ELevelType.LOST_WORLD:
					break;
			}
			
			// PressedButtonIndex is also the level index, because FillLevelsList fills buttons in
			// the same order as the mode's levels.
			SailboatLevelInfo info = GlobalGameData.Get().ModeInfo[dialog.PressedButtonIndex];

			
			if (info.IsAvailable)
			{
				m_bLockInput = true;
				
				if (ProMode)
				{
					SailboatPrefs.ForcedAutoSail = ButtonAutoSail.transform.FindChild("#Checked").gameObject.active;
				}
				else
				{
					SailboatPrefs.ForcedAutoSail = false;
				}
				
				SailboatPrefs.ModeSnapshot = GlobalGameData.Get().ModeInfo.GetDecription();
				GlobalGameData.Get().LoadLevel(dialog.PressedButtonIndex);
				
				StartCoroutine(Util.GetComponent<ManagedSound>(this).GetFadeCoroutine(MusicFadeTime, false));
            }
		}
	}
	
	/// <summary>
	/// Does nothing unless the scroll and both arrows exist. On the first page only Next shows, on
	/// the last page only Prev shows, and in between both show.
	/// </summary>
	private void HandlePrevNextArrows(KineticPageScroll scroll, GameObject PrevArrow, GameObject NextArrow)
	{
		if (scroll && PrevArrow && NextArrow)
		{
			if (scroll.CurrentPage == 0)
			{
				NextArrow.active = true;
				PrevArrow.active = false;
			}
			else if (scroll.CurrentPage == (scroll.PagesCount - 1))
			{
				NextArrow.active = false;
				PrevArrow.active = true;
			}
			else
			{
				NextArrow.active = true;
				PrevArrow.active = true;
			}
		}
	}
	
	/// <summary>
	/// Input stays off for the frame between the achievement call and opening URLHomepage.
	/// </summary>
	IEnumerator MoreGamesCoroutine()
	{
		PlatformInput.IsEnabled = false;
		
		SailboatAchivements.OnMoreGamesClicked();
		
		yield return null;
		
		Application.OpenURL(URLHomepage);
		
		PlatformInput.IsEnabled = true;
	}
	
	/// <summary>
	/// The delay lets the camera start moving back before the help pane is hidden and reset to its
	/// first page.
	/// </summary>
	IEnumerator ScrollHelpCoroutine()
	{
		yield return new WaitForSeconds(0.33f);

		HelpDialog.transform.FindChild("#ScrollPane").gameObject.SetActiveRecursively(false);
		
		HelpDialog.GetComponent<KineticPageScroll>().CurrentPage = 0;
	}
	
	/// <summary>
	/// Remembers the starting scroll, waits, and then advances 0.5 units per second, wrapping to 0
	/// on reaching MaxScroll; a negative value is first shifted up by MaxScroll. With MaxScroll 10,
	/// one pass takes 20 seconds. When ScrollCredits turns false, it waits half a second and
	/// restores the starting scroll.
	/// </summary>
	IEnumerator ScrollCreditsCoroutine()
	{
		KineticScroll scroll = AboutDialog.GetComponent<KineticScroll>();
		float fScroll = scroll.CurrentScroll;
		
		if (AboutWaitTime > 0.0f)
		{
			yield return new WaitForSeconds(AboutWaitTime);
		}
		
		while (ScrollCredits)
		{
			if (scroll.CurrentScroll < 0.0f)
				scroll.CurrentScroll += scroll.MaxScroll;
			
			if (scroll.CurrentScroll < scroll.MaxScroll)
			{
				scroll.CurrentScroll = Mathf.Min(scroll.CurrentScroll + Time.deltaTime * 0.5f, scroll.MaxScroll);
			}
			else
			{
				scroll.CurrentScroll = 0.0f;
			}
			
			yield return null;
		}
		
		yield return new WaitForSeconds(0.5f);
		
		scroll.CurrentScroll = fScroll;
	}

	/// <summary>
	/// Each mode button is filled from its settings entry; a null entry is skipped and an
	/// unavailable mode also has its collider disabled. Hashtable order is unspecified, but each
	/// entry is handled on its own.
	/// </summary>
	private void FillModeList()
	{
		Hashtable map = new Hashtable();

		map.Add(ButtonCaptain, SailboatLevelsSettings.Instance.Captain);
		map.Add(ButtonSteerman, SailboatLevelsSettings.Instance.Steerman);
		
		if (!ProMode)
			map.Add(ButtonYachtman, SailboatLevelsSettings.Instance.NewMode);

		if (ProMode)
			UpdateBoatSelectorButtonDiscription();
		
		foreach (DictionaryEntry entry in map)
		{
			GameObject button = ((Collider)entry.Key).gameObject;
			SailboatModeInfo info = (SailboatModeInfo)entry.Value;
			
			if (info != null)
			{
				UpdateModeButton(button, info);

				if (info.IsAvailable == false)
				{
					ModeDialog.DisableButton(button.collider);
				}
			}
		}
	}
	
	/// <summary>
	/// Walks ModeDialog/#ScrollPane/ButtonBoatSelector/#Available/TextStars; FindChild returns null
	/// for a missing child, so any missing step throws on the next call.
	/// </summary>
	private void UpdateBoatSelectorButtonDiscription()
	{
		Transform boatSelectTransform = ModeDialog.transform.FindChild("#ScrollPane");
		boatSelectTransform = boatSelectTransform.FindChild("ButtonBoatSelector");
		boatSelectTransform = boatSelectTransform.FindChild("#Available");
		boatSelectTransform = boatSelectTransform.FindChild("TextStars");
		
		TextMesh textMesh = boatSelectTransform.GetComponent<TextMesh>();
		textMesh.text = SailboatPrefs.PlayerBoatName;
	}
	
	public void UpdatePlayerNameButtonDiscription()
	{
		MainDialog.FormatLabel("7.PlayersName", SailboatPrefs.PlayerName);
	}
	
	/// <summary>
	/// With enough XP the #Checked variant is shown; otherwise #Locked is shown with the XP still
	/// needed, for example 500 needed and 320 owned shows 180.
	/// </summary>
	private void LockBoatButton(Transform button, int playerXP, int neededXP)
	{
		Transform checkedButt = button.FindChild("#Checked");
		Transform lockedButt = button.FindChild("#Locked");
		
		bool boatUnlocked = playerXP >= neededXP;
		
		if(boatUnlocked)
		{
			lockedButt.gameObject.SetActiveRecursively(false);
			checkedButt.gameObject.SetActiveRecursively(true);
		}
		else
		{
			lockedButt.gameObject.SetActiveRecursively(true);
			checkedButt.gameObject.SetActiveRecursively(false);
			
			Transform textXPNeeded = lockedButt.FindChild("TextReq");
			
			SelectBoatDialog.FormatLabel(textXPNeeded, (neededXP - playerXP));
		}
	}
	
	/// <summary>
	/// Acts only on unlocked boats, whose #Checked child is active; it toggles the selection sign
	/// and the name together.
	/// </summary>
	private void SwitchBoatButton(Transform button, bool on)
	{
		Transform checkedButt = button.FindChild("#Checked");
		if(checkedButt.gameObject.active)
		{
			Transform checkedSign = checkedButt.FindChild("checked");
			Transform nameText = checkedButt.FindChild("TextName");
			
			if(on)
			{
				nameText.gameObject.active = true;
				checkedSign.gameObject.active = true;
			}
			else
			{
				nameText.gameObject.active = false;
				checkedSign.gameObject.active = false;
			}
		}

	}
	
	/// <summary>
	/// An empty boat name defaults to the first menu boat. Each menu boat fills the page child at
	/// its index, and more boats than pages throws. PagesCount then shrinks to the boat count and
	/// the leftover page children are deactivated; for example, 8 child pages and 6 boats give
	/// PagesCount 6 and deactivate children 6 and 7.
	/// </summary>
	public void FillSailboatsList()
	{
		// boats
		SailboatBoatSettings boatSettings = SailboatBoatSettings.Instance;
		if (SailboatPrefs.PlayerBoatName == string.Empty)
		{
			SailboatPrefs.PlayerBoatName = boatSettings.GetMenuBoat(0).Name;
			UpdateBoatSelectorButtonDiscription();
		}
		
		KineticPageScroll pageScroll = (SelectBoatDialog.Scroll as KineticPageScroll);
		if(pageScroll==null)
		{
			throw new System.Exception("SailboatDialog nie ma PageScrolla");
		}
			
		
		int page = 0;
		boatButtonsList.Clear();
		foreach (SailboatBoatInfo boatInfo in boatSettings.GetMenuBoats())
		{
			if(page>=pageScroll.PagesCount)
			{
				throw new System.Exception("SailboatDialog - za malo placeholderow na zaglowki!");					
			}
			
			UpdateBoatPage(boatInfo, pageScroll, page);
			page++;
		}
		
		pageScroll.PagesCount = page;
		
		for(int i = pageScroll.Target.childCount, n = page; n<i; n++)
		{
			Transform pageTransf = pageScroll.Target.GetChild(n);
			pageTransf.gameObject.SetActiveRecursively(false);
		}
		
	}
	
	/// <summary>
	/// Renderers hidden per page, indexed by page; the visible page holds an empty array. It is
	/// allocated once with the PagesCount of that moment, and EvRefreshSkills sets it to null so it
	/// is rebuilt.
	/// </summary>
	Component[][] m_BoatSelectorMeshRenderers;
	
	/// <summary>
	/// Boat children are named from one-based page numbers with two digits, so page index 2 gives n
	/// 3 and "Boat_03", and n 12 gives "Boat_12". Every page except CurrentPage + 1 has its
	/// renderers disabled and stored for UnhideBoats.
	/// </summary>
	private void HideInvisibleBoats()
	{
		KineticPageScroll pageScroll = SelectBoatDialog.Scroll as KineticPageScroll;
		
		if (m_BoatSelectorMeshRenderers == null)
		{
			m_BoatSelectorMeshRenderers = new Component[pageScroll.PagesCount][];
		}
		
		for (int n = pageScroll.PagesCount; n > 0 ; n--)
		{
			if (n != pageScroll.CurrentPage + 1)
			{
				string strName = "Boat_" + (n < 10 ? "0" : string.Empty) + n;
				
				Transform boat = pageScroll.Target.FindChild(strName);
				m_BoatSelectorMeshRenderers[n-1] = boat.GetComponentsInChildren<Renderer>();
				
				foreach (Renderer child in m_BoatSelectorMeshRenderers[n-1])
				{
					if (child != null)
						child.enabled = false;
				}
			}
			else
			{
				m_BoatSelectorMeshRenderers[n-1] = new Component[0];
			}
		}
	}
	
	/// <summary>
	/// Expects HideInvisibleBoats to have filled the cache; null entries inside it are skipped.
	/// </summary>
	private void UnhideBoats()
	{
		for (int n = m_BoatSelectorMeshRenderers.Length - 1; n >= 0; n--)
		{
			foreach (Renderer child in m_BoatSelectorMeshRenderers[n])
			{
				if (child != null)
					child.enabled = true;
			}
		}
	}
	
	/// <summary>
	/// Progress bars take the boat stats as fractions of 100, for example Speed 75 gives Ratio
	/// 0.75; the texts show the player's upgrade skill values as "+N %".
	/// </summary>
	private void RefreshBoatData(SailboatBoatInfo boatInfo , KineticPageScroll pageScroll , int pageNo)
	{
		Transform boatPage = pageScroll.Target.GetChild(pageNo);
		Transform progBars = boatPage.FindChild("ProgressBars");
		
		if(progBars!=null)
		{
			GUIProgressBar acc = progBars.FindChild("AccelerationProgressBar").GetComponent<GUIProgressBar>();
			GUIProgressBar spd = progBars.FindChild("SpeedProgressBar").GetComponent<GUIProgressBar>();
			GUIProgressBar str = progBars.FindChild("SteeringProgressBar").GetComponent<GUIProgressBar>();
			
			acc.Ratio = boatInfo.Acceleration/100.0f;
			spd.Ratio = boatInfo.Speed/100.0f;
			str.Ratio = boatInfo.Steering/100.0f;
			
			// boat upgrades
			PlayerSkill accSkill = GlobalGameData.Get().GetSkill(Skill.Acceleration);
			PlayerSkill spdSkill = GlobalGameData.Get().GetSkill(Skill.Speed);
			PlayerSkill strSkill = GlobalGameData.Get().GetSkill(Skill.Agility);
			
			Transform upgradeTextsTr = progBars.FindChild("upgradesTexts");
			
			Transform accup = upgradeTextsTr.FindChild("AccUpg");
			Transform spdup = upgradeTextsTr.FindChild("SpeedUpg");
			Transform strup = upgradeTextsTr.FindChild("SteerUpg");
			
			accup.GetComponent<TextMesh>().text = "+" + accSkill.Value + " %";
			spdup.GetComponent<TextMesh>().text = "+" + spdSkill.Value + " %";
			strup.GetComponent<TextMesh>().text = "+" + strSkill.Value + " %";
		}
	}
	
	/// <summary>
	/// Registers the page's Select button, sets its lock and selection state, and writes
	/// "page/total" and the boat name. The "Boat" template gives its local transform to a freshly
	/// instantiated hull and is then deactivated. Earlier clones, found by Unity's "(Clone)"
	/// suffix, are destroyed first so repeated refills do not stack hulls; errors during that step
	/// are caught and only printed.
	/// </summary>
	private void UpdateBoatPage(SailboatBoatInfo boatInfo , KineticPageScroll pageScroll , int pageNo)
	{
		Transform boatPage = pageScroll.Target.GetChild(pageNo);
		Transform selectButt = boatPage.FindChild("Select");
		boatButtonsList.Add(selectButt);
		int currPlayerXP = SailboatPrefs.PlayerXP;
		LockBoatButton(selectButt,currPlayerXP,boatInfo.XPRequired);
		if(SailboatPrefs.PlayerBoatName == boatInfo.Name)
			SwitchBoatButton(selectButt, true);
		else
			SwitchBoatButton(selectButt, false);
		
		int boatsNo = SailboatBoatSettings.Instance.MenuBoatsNo;
		
		Transform no = boatPage.FindChild("Text1");
		SelectBoatDialog.FormatLabel(no,(pageNo+1), boatsNo);
		
		Transform bName = boatPage.FindChild("Text2");
		TextMesh nameMesh = bName.GetComponent<TextMesh>();
		nameMesh.text = boatInfo.Name;

		Transform boatTr = boatPage.FindChild("Boat");
		Vector3 scale = boatTr.localScale;
		Vector3 pos = boatTr.localPosition;
		Quaternion quat = boatTr.localRotation;
		
		boatTr.gameObject.SetActiveRecursively(false);
		
		GameObject ghostHull = SailboatBoatSettings.Instance.GhostHull;
		GameObject newHull = null;
		
		try
		{
			{
				Transform child = boatPage.FindChild(boatInfo.MenuHullPrefab.name + "(Clone)");
				if (child)
				{
					Destroy(child.gameObject);
				}
			}
			{
				Transform child = boatPage.FindChild(ghostHull.name + "(Clone)");
				
				if (child)
				{
					Destroy(child.gameObject);
				}
			}
		}
		catch (Exception)
		{
			print("jest error w usuwaniu danych");
		}
		
		// The full hull is used when the boat is unlocked or no ghost hull is configured.
		if (currPlayerXP >= boatInfo.XPRequired || ghostHull == null)
		{
			// boat is available - instantiate whole boat
			newHull = Instantiate(boatInfo.MenuHullPrefab) as GameObject;
		}
		else
		{
			// boat is not available - instantiate ghost boat
			newHull = Instantiate(ghostHull) as GameObject;
		}
		
		newHull.transform.parent = boatPage;
		newHull.transform.localScale = scale;
		newHull.transform.localPosition = pos;
		newHull.transform.localRotation = quat;
		
		// refresh upgrade progress
		Transform progBars = boatPage.FindChild("ProgressBars");
		
		if(progBars!=null)
		{
			GUIProgressBar acc = progBars.FindChild("AccelerationProgressBar").GetComponent<GUIProgressBar>();
			GUIProgressBar spd = progBars.FindChild("SpeedProgressBar").GetComponent<GUIProgressBar>();
			GUIProgressBar str = progBars.FindChild("SteeringProgressBar").GetComponent<GUIProgressBar>();
			
			acc.Ratio = boatInfo.Acceleration/100.0f;
			spd.Ratio = boatInfo.Speed/100.0f;
			str.Ratio = boatInfo.Steering/100.0f;
			
			// boat upgrades
			PlayerSkill accSkill = GlobalGameData.Get().GetSkill(Skill.Acceleration);
			PlayerSkill spdSkill = GlobalGameData.Get().GetSkill(Skill.Speed);
			PlayerSkill strSkill = GlobalGameData.Get().GetSkill(Skill.Agility);
			
			Transform upgradeTextsTr = progBars.FindChild("upgradesTexts");
			
			Transform accup = upgradeTextsTr.FindChild("AccUpg");
			Transform spdup = upgradeTextsTr.FindChild("SpeedUpg");
			Transform strup = upgradeTextsTr.FindChild("SteerUpg");
			
			accup.GetComponent<TextMesh>().text = "+" + accSkill.Value + " %";
			spdup.GetComponent<TextMesh>().text = "+" + spdSkill.Value + " %";
			strup.GetComponent<TextMesh>().text = "+" + strSkill.Value + " %";
		}
	}
	
	/// <summary>
	/// Throws when the mode has more levels than LevelDialog has buttons. When the menu reopens on
	/// the level screen and the saved snapshot matches in version, name and level count, buttons
	/// first show their old values and are then animated to the new ones. Unused buttons are
	/// deactivated. MaxScroll is (count - 1) * 1.1 for more than two levels, for example 6 levels
	/// give 5.5, and 0 otherwise.
	/// </summary>
	public void FillLevelsList(float fScrollPos)
	{
		SailboatModeInfo info = GlobalGameData.Get().ModeInfo;
		
		if (LevelDialog.CustomButtons.Length < info.LevelsNo)
		{
			throw new ArgumentException("Brakuje guzików w LevelDialog!\n" + info.LevelsNo + ">" + LevelDialog.CustomButtons.Length);
		}
		
		LevelDialog["#Animation"].animation.Stop();
		LevelDialog["#Animation"].animation.Play();
		LevelDialog.Scroll.CurrentScroll = fScrollPos;
		StopCoroutine("UpdateLevelButtonsCoroutine");
		
		SailboatModeInfo.Description oldDescription = null;
		
		// description
		SailboatModeInfo.Description newDescription = info.GetDecription();

		// new mode snapshot
		if (SailboatPrefs.MainMenuDialog == Dialog.Level)
		{
			oldDescription = SailboatPrefs.ModeSnapshot;
			
			if (oldDescription != null)
			{
				// nieaktulna wesja: nie aktualizuj animuj itp.
				if (oldDescription.Version != newDescription.Version || oldDescription.FullName != newDescription.FullName || oldDescription.Levels.Length != newDescription.Levels.Length)
				{
					oldDescription = null;
				}
			}
		}
		
		int nButton = 0;
		
		foreach (SailboatLevelInfo.Description toDescription in newDescription.Levels)
		{
			Transform button = LevelDialog.CustomButtons[nButton].transform;
			// Buttons with a changed level start from the snapshot values so
			// UpdateLevelButtonsCoroutine can animate them; unchanged ones show the new values
			// directly.
			SailboatLevelInfo.Description fromDescription = oldDescription != null && oldDescription.Levels.Length > nButton ? oldDescription.Levels[nButton] : null;
			
			if (fromDescription != null && SailboatLevelInfo.Description.RequiresUpdate(fromDescription, toDescription))
			{
				UpdateLevelButton(button, fromDescription);
			}
			else
			{
				UpdateLevelButton(button, toDescription);
			}
			
			nButton++;
		}
		
		for (int n = nButton; n < LevelDialog.CustomButtons.Length; n++)
		{
			LevelDialog.CustomButtons[n].gameObject.SetActiveRecursively(false);
		}
		
		if (nButton > 2)
		{
			KineticScroll scroll = LevelDialog.GetComponent<KineticScroll>();
			scroll.MaxScroll = (nButton - 1) * 1.1f;
		}
		else
		{	// full visible
			KineticScroll scroll = LevelDialog.GetComponent<KineticScroll>();
			scroll.MaxScroll = 0f;
		}

		if (oldDescription != null && oldDescription.FullName == newDescription.FullName)
		{
			StartCoroutine(UpdateLevelButtonsCoroutine(oldDescription, newDescription));
		}

	}
	
	private void FillLevelsList()
	{
		FillLevelsList(0f);
	}
	
	/// <summary>
	/// Reloads GlobalGameData and refills the level buttons like FillLevelsList, but leaves the
	/// animation, scroll position and MaxScroll as they were and starts no change animation.
	/// </summary>
	public void RefreshLevelList()
	{
		GlobalGameData.Get().Restore(); // re-init mod config
		
		SailboatModeInfo info = GlobalGameData.Get().ModeInfo;

		if (LevelDialog.CustomButtons.Length < info.LevelsNo)
		{
			throw new ArgumentException("Brakuje guzików w LevelDialog!\n" + info.LevelsNo + ">" + LevelDialog.CustomButtons.Length);
		}

		SailboatModeInfo.Description oldDescription = null;
		SailboatModeInfo.Description newDescription = info.GetDecription();

		if (SailboatPrefs.MainMenuDialog == Dialog.Level)
		{
			oldDescription = SailboatPrefs.ModeSnapshot;
			
			if (oldDescription != null)
			{
				// nieaktulna wesja: nie aktualizuj animuj itp.
				if (oldDescription.Version != newDescription.Version || oldDescription.FullName != newDescription.FullName || oldDescription.Levels.Length != newDescription.Levels.Length)
				{
					oldDescription = null;
				}
			}
		}

		// update
		int nButton = 0;

		foreach (SailboatLevelInfo.Description toDescription in newDescription.Levels)
		{
			Transform button = LevelDialog.CustomButtons[nButton].transform;
			SailboatLevelInfo.Description fromDescription = oldDescription != null && oldDescription.Levels.Length > nButton ? oldDescription.Levels[nButton] : null;
			
			if (fromDescription != null && SailboatLevelInfo.Description.RequiresUpdate(fromDescription, toDescription))
			{
				UpdateLevelButton(button, fromDescription);
			}
			else
			{
				UpdateLevelButton(button, toDescription);
			}
			
			nButton++;
		}
		
		// hide
		for (int n = nButton; n < LevelDialog.CustomButtons.Length; n++)
		{
			LevelDialog.CustomButtons[n].gameObject.SetActiveRecursively(false);
		}
	}
	
	/// <summary>
	/// Checks that both descriptions describe the same mode with the same level count and that
	/// there are enough buttons, waits half a second, and then updates changed levels one at a
	/// time. Each update waits for the button's ApplyDescription to finish. Until the user touches
	/// the screen, the list scrolls to each button at i * 1.1, the same spacing used for MaxScroll.
	/// </summary>
	private IEnumerator UpdateLevelButtonsCoroutine(SailboatModeInfo.Description from, SailboatModeInfo.Description to)
	{
		if (from.FullName != to.FullName) 
		{
			throw new ArgumentException(from.FullName + "!=" + to.FullName);
		}
		if (from.Levels == null || to.Levels == null) 
		{
			throw new ArgumentException("from.Levels == null || to.Levels == null");
		}
		if (from.Levels.Length != to.Levels.Length) 
		{
			throw new ArgumentException(from.Levels.Length + "!=" + to.Levels.Length);
		}
		if (LevelDialog.CustomButtons.Length < from.Levels.Length) 
		{
			throw new ArgumentException(from.Levels.Length + ">" + LevelDialog.CustomButtons.Length);
		}
		
		// wait to let the transition end
		yield return new WaitForSeconds(0.5f);
		
		KineticScroll scroll = LevelDialog.GetComponent<KineticScroll>();
		
		// animate changes
		int i = 0;
		while (i < from.Levels.Length) 
		{	
			SailboatLevelInfo.Description fromDescription = from.Levels[i];
			SailboatLevelInfo.Description toDescription = to.Levels[i];
			
			Transform button = LevelDialog.CustomButtons[i].transform;
			MainMenuLevelButton script = button.GetComponent<MainMenuLevelButton>();
			
			if (SailboatLevelInfo.Description.RequiresUpdate(fromDescription, toDescription))
			{
				script.Description = fromDescription;
				
				// scroll
				if (!m_bWasUserInput)
				{
					scroll.WantedScroll = i * 1.1f;
				}
				
				// apply
				yield return StartCoroutine(script.ApplyDescription(this,toDescription));
			}
			
			i++;
		}
	}
	
	/// <summary>
	/// Reactivates the button, since earlier fills may have deactivated it as unused.
	/// </summary>
	private void UpdateLevelButton(Transform button, SailboatLevelInfo.Description desc)
	{
		button.gameObject.SetActiveRecursively(true);
		button.GetComponent<MainMenuLevelButton>().Description = desc;
	}
	
	/// <summary>
	/// An unavailable mode shows its name, the points required and the unavailable medal material;
	/// an available mode shows collected over maximum points, such as "12/30", and the gold medal.
	/// </summary>
	private void UpdateModeButton(GameObject button, SailboatModeInfo info)
	{
		var buttTransform = button.transform;
		
		// get main menu state transforms
		Transform available = buttTransform.FindChild("#Available");
		Transform unavailable = buttTransform.FindChild("#Unavailable");
		MeshRenderer medal = null;
		
		if (buttTransform.FindChild("SpriteMedal") != null)
		{
			medal = buttTransform.FindChild("SpriteMedal").gameObject.renderer as MeshRenderer;
		}
		
		if (info.IsAvailable == false)
		{
			available.gameObject.SetActiveRecursively(false);
			
			buttTransform = unavailable;
		
			TextMesh mName = buttTransform.FindChild("TextName").GetComponent<TextMesh>();
			TextMesh mStars = buttTransform.FindChild("TextStars").GetComponent<TextMesh>();
			
			mName.text = info.FullName;
			mStars.text = info.PointsRequired.ToString();
			
			if (medal != null)
				medal.material = GlobalGameData.Get().MaterialMedalUnavailable;
		}
		else
		{
			unavailable.gameObject.SetActiveRecursively(false);
			
			buttTransform = available;
			
			TextMesh mName = buttTransform.FindChild("TextName").GetComponent<TextMesh>();
			TextMesh mStars = buttTransform.FindChild("TextStars").GetComponent<TextMesh>();
			
			mName.text = info.FullName;
			mStars.text = string.Format("{0}/{1}",info.CollectedPoints,info.MaxPoints);
			
			if (medal != null)
				medal.material = GlobalGameData.Get().MaterialMedalGold;
		}
	}
	
	/// <summary>
	/// The returned wrapper starts the delayed handler as a coroutine on this component, so
	/// handlers run after the click event has returned.
	/// </summary>
	private GUIDialog3DScript.ButtonClickedDelegate GetButtonClickedDelegate(GUIDialog3DScript.ButtonClickedDelegate del)
	{
			return delegate(GUIDialog3DScript dialog)
			{
				StartCoroutine(GetButtonClickedCoroutine(dialog, del));
			};
	}
	
	private IEnumerator GetButtonClickedCoroutine(GUIDialog3DScript dialog, GUIDialog3DScript.ButtonClickedDelegate del)
	{
		
		PlatformInput.IsEnabled = false;

		yield return new WaitForSeconds(ButtonClickedWaitTime);

		del(dialog);

		PlatformInput.IsEnabled = true;
	}
	
	/// <summary>
	/// The default of -1 means any news ID of 0 or more shows the exclamation until a version has
	/// been stored.
	/// </summary>
	private void EvNewsTextureDownloaded(int nNewsID)
	{
		if (SecurePrefs.GetInt("NewsIDLoaded", -1) < nNewsID)
		{
			// dodajemy wykrzyknik
			_NewsExclamation.SetActive(true);
		}
	}
	
	private void EvPlayerNameChanged()
	{
		SailboatPrefs.PlayerNameEntered = true;
		MainDialog["7.PlayersName"].GetComponent<TextMesh>().text = SailboatPrefs.PlayerName;
	}
	
	/// <summary>
	/// Rebuilds the level and mode lists from reloaded data and reapplies the rule for mode button
	/// 5: 1550 XP or 24 collected points.
	/// </summary>
	private void EvRefreshLevels()
	{
		RefreshLevelList();
		FillModeList();

		if (SailboatPrefs.PlayerXP < 1550 && SailboatLevelsSettings.Instance.CollectedPoints < 24)
		{
			ModeDialog.CustomButtons[5].gameObject.SetActive(false);
		}
		else
		{
			ModeDialog.CustomButtons[5].gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// The first call reveals mode buttons 2 to 4. Button 0 shows from 100 XP and button 5 from
	/// 1550 XP or 24 points; for example, XP 1550 shows button 5 whatever the points.
	/// </summary>
	private void EvXPChanged()
	{
		if (SailboatPrefs.MainMenuBtnTutorialPressed == false)
		{
			SailboatPrefs.MainMenuBtnTutorialPressed = true;
			ModeDialog.CustomButtons[2].gameObject.SetActive(true);
			ModeDialog.CustomButtons[3].gameObject.SetActive(true);
			ModeDialog.CustomButtons[4].gameObject.SetActive(true);
		}
		
		if(SailboatPrefs.PlayerXP!=0)
		{
			SailboatPrefs.MainMenuBtnTutorialPressed = true;
		}
		if (SailboatPrefs.PlayerXP < 100)
		{
			ModeDialog.CustomButtons[0].gameObject.SetActive(false);
		}
		else 
		{
			ModeDialog.CustomButtons[0].gameObject.SetActive(true);
		}
		
		if (SailboatPrefs.PlayerXP < 1550 && SailboatLevelsSettings.Instance.CollectedPoints < 24)
		{
			ModeDialog.CustomButtons[5].gameObject.SetActive(false);
		}
		else
		{
			ModeDialog.CustomButtons[5].gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Rebuilds the boat pages with the new skill values, drops the renderer cache so
	/// HideInvisibleBoats reallocates it for the current page count, and reapplies the saved
	/// auto-sail state.
	/// </summary>
	private void EvRefreshSkills()
	{
		print("MainMenuCameraScript -> EvRefreshSkills !!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
		FillSailboatsList();
		m_BoatSelectorMeshRenderers = null;
		HideInvisibleBoats();
		ForcedAutoSailChecked = SailboatPrefs.ForcedAutoSail;
	}
	
	/// <summary>
	/// Only updates the checkbox; the preference is left to the sender.
	/// </summary>
	private void EvBtnHireSailorPressed(bool bEnabled)
	{
		ForcedAutoSailChecked = bEnabled;
	}	
}
