/*
 * An options dialog that toggles sound, compass, minimap, automatic sailing and the sail control
 * mode. Each setter writes its value to SailboatPrefs and switches the matching indicator object.
 * All setters except the two sail mode ones also raise a static event with the new value. Start
 * loads every indicator from the stored preferences, and showing the dialog refreshes the sailor
 * and sail controls. ButtonPressed maps button names to these setters.
 */
using UnityEngine;

public class DialogOptions : TDialog {

    /// <summary>
    /// Each handler receives the new enabled value after it has been stored.
    /// </summary>
    public static event System.Action<bool> EventBtniCloudPressed;
    public static event System.Action<bool> EventBtnSailorPressed;
    public static event System.Action<bool> EventBtnMinimapPressed;
    public static event System.Action<bool> EventBtnCompasPressed;
    public static event System.Action<bool> EventBtnSoundPressed;

	public GameObject _SoundOn;
	public GameObject _CompassOn;
	public GameObject _MinimapOn;
	public GameObject _SailorOn;
    
    public GameObject _iCloud;
    public GameObject _iCloudOn;

    public GameObject _SailHorizontal;
    public GameObject _SailHorizontalOn;

    public GameObject _SailVertical;
    public GameObject _SailVerticalOn;

    /// <summary>
    /// Showing re-applies the stored auto-sail flag, which also raises EventBtnSailorPressed every
    /// time the dialog is shown.
    /// </summary>
    public override bool Visible
    {
        get
        {
            return base.Visible;
        }
        set
        {
            base.Visible = value;
            if (value) SetSailor(SailboatPrefs.ForcedAutoSail);
        }
    }
	

	/// <summary>
	/// Each toggle flips the stored preference and plays this object's AudioSource. Names that
	/// match no case, and 5.iCloud, do nothing.
	/// </summary>
	protected override void ButtonPressed (string strName)
	{
		switch(strName)
		{
            case "0.Sound":
                SetSound(!SailboatPrefs.SoundEnabled);
                audio.Play();
                break;
            case "1.Compass":
                SetCompass(!SailboatPrefs.CompasEnabled);
                audio.Play();
                break;
            case "2.Minimap":
                SetMinimap(!SailboatPrefs.ShowMiniMap);
                audio.Play();
                break;
            case "3.Sailor":
                SetSailor(!SailboatPrefs.ForcedAutoSail);
                audio.Play();
                break;
            case "4.1.SailHorizontal":
                // Sail mode buttons are ignored while auto sail is on, which is also when
                // SetSailor hides them.
                if (!SailboatPrefs.ForcedAutoSail)
                {
                    SetSailHorizontal(true);
                    audio.Play();
                }
                break;
            case "4.2.SailVertical":
                if (!SailboatPrefs.ForcedAutoSail)
                {
                    SetSailVertical(true);
                    audio.Play();
                }
                break;
			case "5.iCloud":
                break;
            // Closes through the Visible setter, which starts the hide.
            case "NoButton":
                audio.Play();
                Visible = false;
                break;
		}
	}

    /// <summary>
    /// Escape closes the dialog only when IsActive is true.
    /// </summary>
    public override void EvKeyESCPressed()
    {
        if(IsActive)
        {
            Visible = false;
        }
    }
	
	// Use this for initialization
	void Start () {
		
        // Applying each stored setting raises each toggle's event once at start, so listeners get
        // the initial values.
        SetSound( SailboatPrefs.SoundEnabled );
        SetCompass( SailboatPrefs.CompasEnabled );
        SetMinimap( SailboatPrefs.ShowMiniMap );
        SetSailor( SailboatPrefs.ForcedAutoSail );
        _iCloud.SetActive(false);
	}

    /// <summary>
    /// Sets the global listener volume to exactly 1 or 0, overwriting any other level.
    /// </summary>
    void SetSound(bool bEnabled)
    {
        _SoundOn.SetActive(bEnabled);
        SailboatPrefs.SoundEnabled = bEnabled;

        if(bEnabled)
            AudioListener.volume = 1.0f;
        else
            AudioListener.volume = 0.0f;

        if (EventBtnSoundPressed != null)
            EventBtnSoundPressed(bEnabled);
    }

    void SetCompass(bool bEnabled)
    {
        _CompassOn.SetActive(bEnabled);
        SailboatPrefs.CompasEnabled = bEnabled;

        if (EventBtnCompasPressed != null)
            EventBtnCompasPressed(bEnabled);
    }

    void SetMinimap(bool bEnabled)
    {
        _MinimapOn.SetActive(bEnabled);
        SailboatPrefs.ShowMiniMap = bEnabled;

        if (EventBtnMinimapPressed != null)
            EventBtnMinimapPressed(bEnabled);
    }

    /// <summary>
    /// With auto sail on, all four sail objects are hidden. Otherwise one of each pair shows.
    /// Example: auto sail off and mode SailVertical shows _SailHorizontal and _SailVerticalOn.
    /// </summary>
    void SetSailor(bool bEnabled)
    {
        _SailorOn.SetActive(bEnabled);
        SailboatPrefs.ForcedAutoSail = bEnabled;

        _SailHorizontal.SetActive(!bEnabled && SailboatPrefs.SpeedControlMode != SpeedControlMode.SailHorizontal);
        _SailHorizontalOn.SetActive(!bEnabled && SailboatPrefs.SpeedControlMode == SpeedControlMode.SailHorizontal);

        _SailVertical.SetActive(!bEnabled && SailboatPrefs.SpeedControlMode != SpeedControlMode.SailVertical);
        _SailVerticalOn.SetActive(!bEnabled && SailboatPrefs.SpeedControlMode == SpeedControlMode.SailVertical);

        if (EventBtnSailorPressed != null)
            EventBtnSailorPressed(bEnabled);
    }

    /// <summary>
    /// Both sail setters are called only with true, which shows the chosen mode's On object and the
    /// other mode's plain button.
    /// </summary>
    void SetSailHorizontal(bool bEnabled)
    {
        SailboatPrefs.SpeedControlMode = SpeedControlMode.SailHorizontal;

        _SailHorizontal.SetActive(!bEnabled);
        _SailHorizontalOn.SetActive(bEnabled);

        _SailVertical.SetActive(bEnabled);
        _SailVerticalOn.SetActive(!bEnabled);
    }

    void SetSailVertical(bool bEnabled)
    {
        SailboatPrefs.SpeedControlMode = SpeedControlMode.SailVertical;

        _SailHorizontal.SetActive(bEnabled);
        _SailHorizontalOn.SetActive(!bEnabled);

        _SailVertical.SetActive(!bEnabled);
        _SailVerticalOn.SetActive(bEnabled);
    }
}
