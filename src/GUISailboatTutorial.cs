/*
 * Drives the tutorial race GUI. Tutorial main-loop events open the in-game dialogs, choose the
 * sail slider or the wheel and the matching task list for the level, and flash a praise dialog for
 * each completed task. Awake registers the singleton, subscribes to those events (removed in
 * OnDestroy) and applies the saved speed and steer modes to the game panel, caching the resulting
 * controls. The pause coroutine freezes game data and sound, disables the dialogs and controls,
 * lets the player toggle compass, sail style and sound, then restores each script's earlier
 * enabled state and raises EventPauseEnded.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("Scripts/GUI/GUISailboatTutorial")]
public class GUISailboatTutorial : GUIBase
{
	#region Statics
	
	/*******************************************************************/
	
	public static GUISailboatTutorial singleton;
	
	/// <summary>
	/// Raised as the pause coroutine's last step, after scripts are re-enabled and the pause button
	/// is shown again, whichever way the menu closed.
	/// </summary>
	public static event Action EventPauseEnded;
	
	/*******************************************************************/
	
	#endregion
	
	#region Fields
	
	/*******************************************************************/
	
	public GUICtrlRotate CtrlSteer;
    public KineticScroll CtrlSailSlider;
	
	public GUIDialog3DScript DialogTasksYachtsman;
	public GUIDialog3DScript DialogTasksSteersman;
	public GUIDialog3DScript DialogPause;
	public GUIDialog3DScript DialogInGame;
	public GUIDialog3DScript DialogSpeed;
	public GUIDialog3DScript DialogBegin;
	public GUIDialog3DScript DialogEnd;
	public GUIDialog3DScript DialogPerfect;

    public GUIRect SpriteSpeed;
    public GUIRect SpriteMaxSpeed;
    public SailboatPanel _PanelGame;

    public GameObject _PauseDialogSailType;
    public GameObject _PauseDialogSteerType;
    public Boat _Boat;

    public GameObject _PauseBtn;
	
	/*******************************************************************/
	
	#endregion
    
    #region Class_members
    
    SpeedControlMode m_eSailMode;
    SailboatBoatController m_COSailModeControler;
    
    /// <summary>
    /// Returns the object set in Awake; null until some instance has run Awake.
    /// </summary>
    public static GUISailboatTutorial Instance { get { return singleton; } }
    
    #endregion
    
	public override void Awake()
    {
        singleton = this;
        SailboatTutorialMainLoop.EventStartGame += EvStartGame;
        SailboatTutorialMainLoop.EventTaskCompleted += EvTaskCompleted;
        // First set Steering or Sailing.
        {
            _PanelGame.SpeedMode = SailboatPrefs.SpeedControlMode;
            // The slider is fetched only after SpeedMode is set, as the pause menu also does, so
            // the cached KineticScroll belongs to the controller that is actually in use.
            CtrlSailSlider = _PanelGame.SpeedController.GetComponentInChildren<KineticScroll>();

            _PanelGame.SteerMode = SailboatPrefs.SteerControlMode;
            CtrlSteer = _PanelGame.SteerController.GetComponentInChildren<GUICtrlRotate>();
        }
    }
    
    void OnDestroy()
    {
        SailboatTutorialMainLoop.EventStartGame -= EvStartGame;
        SailboatTutorialMainLoop.EventTaskCompleted -= EvTaskCompleted;
    }
    
    /// <summary>
    /// The pause button of the in-game dialog, or Escape, opens the pause menu. The menu hides the
    /// button until it closes, so one runs at a time.
    /// </summary>
    void Update()
    {
        Collider pressed = DialogInGame.PressedButton;
        if ( _PauseBtn.active && ( ( pressed != null && pressed.gameObject == _PauseBtn ) || Input.GetKeyDown( KeyCode.Escape ) ) )
        {
            // The pressed result is cleared before the coroutine starts, so the same press is not
            // read again on the next frame.
            DialogInGame.ClearResult();
            StartCoroutine( GetPauseState( DialogPause ) );
        }
    }
    
    protected void EvStartGame() 
	{
		// Starts from a fully closed GUI, including the hidden panel from this class's CloseAll,
		// before opening the in-game and speed dialogs.
		CloseAll();
		DialogInGame.Show();
		DialogSpeed.Show();
        
        SailboatModeInfo modeInfo = GlobalGameData.Get().ModeInfo;
        // When ModeInfo is null or not for Tutorial, the saved game mode is set to Tutorial and
        // ModeInfo is read again; the lines below dereference it, so that second read must not be
        // null.
        if (modeInfo == null || modeInfo.Mode != GameMode.Tutorial) 
		{
            SailboatPrefs.GameMode = GameMode.Tutorial;
            modeInfo = GlobalGameData.Get().ModeInfo;
        }
		
		// Level 0 is the sail lesson, with only the speed controller and the yachtsman tasks;
		// every other level number gets the wheel and the steersman tasks.
		if ( GlobalGameData.Get().LevelInfo.LevelNo == 0 )
        {
            modeInfo.SailEnabled = true;
            _PanelGame.SpeedController.gameObject.SetActiveRecursively( true );
            _PanelGame.SteerController.gameObject.SetActiveRecursively( false );

            DialogTasksYachtsman.Show( false );
            DialogTasksSteersman.Close();

            // After Show(false), the "Tasks" child is activated alone and its "frame" subtree
            // recursively.
            DialogTasksYachtsman[ "Tasks" ].gameObject.active = true;
            DialogTasksYachtsman[ "Tasks/frame" ].gameObject.SetActiveRecursively( true );
        }
        else 
		{
            modeInfo.SteerEnabled = true;
            DialogTasksYachtsman.Close();
            _PanelGame.SpeedController.gameObject.SetActiveRecursively( false );
            _PanelGame.SteerController.gameObject.SetActiveRecursively( true );

            DialogTasksSteersman.Show( false );

            DialogTasksSteersman[ "Tasks" ].gameObject.active = true;
            DialogTasksSteersman[ "Tasks/frame" ].gameObject.SetActiveRecursively( true );
        }
    }
    
    protected void EvTaskCompleted() 
	{
        // Closing before showing restarts the dialog even while an earlier one is still visible;
        // the dialog must carry a ManagedSound, which plays each time.
        DialogPerfect.Close();
        DialogPerfect.Show();
        DialogPerfect.GetComponent<ManagedSound>().Play();
    }
    
	#region Overrides
	
	/*******************************************************************/
	
	public override IEnumerable GetDialogs()
	{
		// GetPauseState disables every script returned by GetDialogsAndControls while the menu is
		// open.
		yield return DialogTasksYachtsman;
		yield return DialogTasksSteersman;
		yield return DialogPause;
		yield return DialogInGame;
		yield return DialogSpeed;
		yield return DialogBegin;
		yield return DialogEnd;
		yield return DialogPerfect;
	}
	
	public override IEnumerable GetControls()
	{
		// Either control may be null if Awake found no such child; the pause loop skips such
		// entries.
		yield return CtrlSteer;
		yield return CtrlSailSlider;
	}
	
	public override void CloseAll()
	{
		base.CloseAll();
        // The panel is not one of the dialogs, so the override hides it after the base closing.
        _PanelGame.Visible = false;
	}

    public override IEnumerator GetPauseState( GUIDialog3DScript pauseDialog )
    {
        // Deactivating the pause button first is what stops Update from starting a second pause
        // coroutine while this one runs.
        _PauseBtn.SetActive( false );
        GlobalGameData ggData = GlobalGameData.Get();
        ggData.Pause = true;
        SoundManager.Instance.Pause = true;

        // Stores each script's enabled state at pause time, so afterwards scripts are restored to
        // that state rather than all being switched on.
        Hashtable dictEnabled = new Hashtable();
        foreach ( MonoBehaviour script in GetDialogsAndControls() )
        {
            // Unity's bool conversion skips null and destroyed objects, for example a missing
            // CtrlSteer.
            if ( script )
            {
                dictEnabled[ script ] = script.enabled;
                script.enabled = false;
            }
        }
        
        pauseDialog.Show();

        // Exactly one sound button is shown, GhostON when sound is enabled and GhostOFF when not;
        // both are clickable, and either one toggles.
        var ghostON = pauseDialog.GetCtrl( "GhostON" ).SetClickable( true );
        ghostON.SetActiveRecursively( SailboatPrefs.SoundEnabled );
        var ghostOFF = pauseDialog.GetCtrl( "GhostOFF" ).SetClickable( true );
        ghostOFF.SetActiveRecursively( !SailboatPrefs.SoundEnabled );

        Material textGreen = ggData.MaterialTextGreen;
        Material textWhite = ggData.MaterialTextWhite;

        bool bCompasEnabled = SailboatPrefs.CompasEnabled;
        // bSailPro is true for SailVertical. The current style's button is drawn green and made
        // unclickable, the other white and clickable; in vertical mode Pro is green and fixed,
        // while Casual is white and can be pressed.
        bool bSailPro = SailboatPrefs.SpeedControlMode == SpeedControlMode.SailVertical;

        // Tutorial 1.
        if ( ggData.LevelInfo.LevelNo == 0 )
        {
            // The sail-type section appears only on level 0; both branches show the wheel section
            // and its compass buttons.
            _PauseDialogSailType.SetActiveRecursively( true );
            _PauseDialogSteerType.SetActiveRecursively( true );
            
            var sailCasual = pauseDialog.GetCtrl( "Sail/ButtonSailCasual" ).SetClickable( bSailPro );
            sailCasual.SetMaterial( ! bSailPro ? textGreen : textWhite );
            var sailPro = pauseDialog.GetCtrl( "Sail/ButtonSailPro" ).SetClickable( ! bSailPro );
            sailPro.SetMaterial( bSailPro ? textGreen : textWhite );
            
            // Shaking is turned off only on level 0, but it is set back to true after every pause,
            // on either level.
            _PanelGame.SpeedController.GetComponent<SailboatSailCasual>().Shakes = false;
            
            var wheelON = pauseDialog.GetCtrl( "Wheel/WheelON" ).SetClickable( true );
            wheelON.SetActiveRecursively( bCompasEnabled );
            var wheelOFF = pauseDialog.GetCtrl( "Wheel/WheelOFF" ).SetClickable( true );
            wheelOFF.SetActiveRecursively( ! bCompasEnabled );
        }
        else // Tutorial 2.
        {
            _PauseDialogSailType.SetActiveRecursively( false );
            _PauseDialogSteerType.SetActiveRecursively( true );            
            var wheelON = pauseDialog.GetCtrl( "Wheel/WheelON" ).SetClickable( true );
            wheelON.SetActiveRecursively( bCompasEnabled );
            var wheelOFF = pauseDialog.GetCtrl( "Wheel/WheelOFF" ).SetClickable( true );
            wheelOFF.SetActiveRecursively( ! bCompasEnabled );
        }

        bool done = false;

        // Polls once per frame. Toggle buttons act and clear the result so the loop continues; any
        // other button ends the loop and stays in PressedButton for the result switch below.
        // Escape, checked after the yield, also ends it.
        while( ! done )
        {
            if ( pauseDialog.PressedButton != null )
            {
                switch ( pauseDialog.PressedButton.name )
                {
                    case "WheelON":
                    case "WheelOFF":
                        {
                            // Flips the compass flag, swaps which wheel button is visible, applies
                            // the choice to the boat's CompassShow and saves it.
                            bCompasEnabled = ! bCompasEnabled;
                            var wheelON = pauseDialog.GetCtrl( "Wheel/WheelON" );
                            wheelON.SetActiveRecursively( bCompasEnabled );
                            var wheelOFF = pauseDialog.GetCtrl( "Wheel/WheelOFF" );
                            wheelOFF.SetActiveRecursively( ! bCompasEnabled );

                            pauseDialog.ClearResult();
                            _Boat.GetComponent<CompassShow>().ToggleCompass( bCompasEnabled );
                            SailboatPrefs.CompasEnabled = bCompasEnabled;
                        }
                        break;
                    case "ButtonSailCasual":
                    case "ButtonSailPro":
                        {
                            // Saves the opposite mode first, then flips bSailPro to match it.
                            if ( bSailPro )
                            {
                                SailboatPrefs.SpeedControlMode = SpeedControlMode.SailHorizontal;
                            }
                            else
                            {
                                SailboatPrefs.SpeedControlMode = SpeedControlMode.SailVertical;
                            }
                            
        
                            bSailPro = ! bSailPro;
                            var sailCasual = pauseDialog.GetCtrl( "Sail/ButtonSailCasual" ).SetClickable( bSailPro );
                            sailCasual.SetMaterial( ! bSailPro ? textGreen : textWhite );
                            var sailPro = pauseDialog.GetCtrl( "Sail/ButtonSailPro" ).SetClickable( ! bSailPro );
                            sailPro.SetMaterial( bSailPro ? textGreen : textWhite );
                                
                            pauseDialog.ClearResult();

                            // Switching mode swaps the panel's speed controller, so the old
                            // slider's saved state is dropped and the new slider is recorded as
                            // enabled, to be switched on when the menu closes.
                            dictEnabled.Remove( CtrlSailSlider );
                            {
                                _PanelGame.SpeedMode = SailboatPrefs.SpeedControlMode;
                                CtrlSailSlider = _PanelGame.SpeedController.GetComponentInChildren<KineticScroll>();
                            }
                            dictEnabled.Add( CtrlSailSlider, true );
                        }
                        break;
                    case "GhostON":
                    case "GhostOFF":
                        // The new state is read back from the preference that SetSound wrote, so
                        // the visible button matches what was saved.
                        SetSound( ! SailboatPrefs.SoundEnabled );
                        var _ghostON = pauseDialog.GetCtrl( "GhostON" );
                        _ghostON.SetActiveRecursively( SailboatPrefs.SoundEnabled );
                        var _ghostOFF = pauseDialog.GetCtrl( "GhostOFF" );
                        _ghostOFF.SetActiveRecursively( ! SailboatPrefs.SoundEnabled );
                        
                        pauseDialog.ClearResult();
                        break;
                    default: 
                        done = true;
                        break;
                }
            }
            yield return null;

			if (Input.GetKeyDown(KeyCode.Escape))
			{
				// After Escape, PressedButton may be null, in which case the result switch is
				// skipped and play simply resumes.
				done = true;
			}
        }
        
        // Pause flags are cleared before the choice is acted on, so a restart or an exit begins
        // unpaused.
        pauseDialog.Close();
        SoundManager.Instance.Pause = false;
        ggData.Pause = false;
        
        if (pauseDialog.PressedButton != null)
        {
            switch ( pauseDialog.PressedButton.name )
            {
                case "ButtonResume":
                    break;
                case "ButtonRestart":
                    // Restart reloads the saved level; Exit calls EvExitGame and then loads the
                    // menu at its level dialog.
                    ggData.LoadLevel( SailboatPrefs.Level );
                    break;
                case "ButtonExit":
                    EvExitGame();
                    ggData.LoadMenu( MainMenuCameraScript.Dialog.Level );
                    break;
            }
        }
        
        _PanelGame.SpeedController.GetComponent<SailboatSailCasual>().Shakes = true;

        // Every script recorded at pause time, the replacement slider included, gets back its
        // stored enabled state.
        foreach ( DictionaryEntry script in dictEnabled )
        {
            ((MonoBehaviour) script.Key).enabled = (bool)script.Value;
        }
        _PauseBtn.SetActive( true );
        
        if ( EventPauseEnded != null ) EventPauseEnded();
    }

    private void SetSound( bool bEnabled )
    {
        // AudioListener.volume is global, so 0 mutes all audio, apart from the SoundManager pause.
        SailboatPrefs.SoundEnabled = bEnabled;

        if ( bEnabled ) AudioListener.volume = 1f;
        else AudioListener.volume = 0f;
    }
	
	/*******************************************************************/
	
	#endregion
}
