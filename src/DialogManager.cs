/*
 * Keeps a registry of dialogs by name and an ordered list of opened dialogs whose last entry is
 * normally the focused one. It routes mouse, first-touch and Escape input to that focused dialog.
 * Update turns input phases into down, held and up calls, and a press no dialog took leaves its
 * held and up frames unrouted. ShowDialog and raycast hits move focus through SetFocusOn, which
 * reorders the list and can restack dialogs along the camera axis. When a dialog finishes hiding,
 * focus falls to the new last entry.
 */
using UnityEngine;
using System.Collections.Generic;


public class DialogManager : TSingleton<DialogManager> {

    public Camera _Camera = null;

    /// <summary>
    /// Used as a raycast mask bit; the default gives 1 &lt;&lt; 8.
    /// </summary>
    public int _DialogLayer = 8;

    /// <summary>
    /// When set, opened dialogs are moved along the camera's forward axis so that later entries in
    /// the opened list sit nearer the camera.
    /// </summary>
    public bool _SortDialogs = false;

    public TDialog[] _Dialogs = null;

    /// <summary>
    /// Keyed by GameObject name, so a second dialog with the same name is never registered.
    /// </summary>
    private Dictionary<string, TDialog> m_vDialogs = new Dictionary<string, TDialog>();

    /// <summary>
    /// Stacking order, bottom first.
    /// </summary>
    private List<TDialog> m_vOpenedDialogs = new List<TDialog>();

    public int NumOpenedDialogs { get { return m_vOpenedDialogs.Count; } }
    public int NumDialogs { get { return m_vDialogs.Count; } }

    public TDialog this[string name]
    {
        get
        {
            return m_vDialogs[name];
        }
    }

    private TDialog m_coFocusDialog = null;

    public static System.Action<TDialog> EventDialogOpened;

    /// <summary>
    /// Registers each dialog from the inspector array. A dialog whose _DialogInOut reference is
    /// unset but whose GameObject is active counts as already opened.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        for (int i = 0; i < _Dialogs.Length; i++)
        {
            AddDialog(_Dialogs[i]);

            if (!_Dialogs[i]._DialogInOut && _Dialogs[i].gameObject.activeSelf)
            {
                m_vOpenedDialogs.Add(_Dialogs[i]);
            }
        }

    }
	
    /// <summary>
    /// True from a press that a dialog took until the next press, so the scene behind ignores it.
    /// </summary>
    private bool m_bPressCaptured = false;
    public bool PressCaptured { get { return m_bPressCaptured; } }

    // Update is called once per frame
    void Update()
    {
        // Presses go to the dialogs before anything else; the first touch counts as the mouse.
        if (!PlatformInput.IsEnabled)
            return;

        Vector3 vPos = GameInput.GetPosition(0);
        // Canceled stands for no touch, so none of the touch branches match.
        TouchPhase ePhase = Input.touchCount > 0 ? Input.GetTouch(0).phase : TouchPhase.Canceled;
        if (Input.GetMouseButtonDown(0) || ePhase == TouchPhase.Began)
        {
            // Each new press recomputes the capture flag. A press that hits no dialog clears it,
            // and its held and release frames are not forwarded.
            m_bPressCaptured = EvMouseButtonDown(0, vPos);
        }
        else if (m_bPressCaptured && (Input.GetMouseButton(0) || ePhase == TouchPhase.Moved || ePhase == TouchPhase.Stationary))
        {
            EvMouseButton(0, vPos);
        }
        else if (m_bPressCaptured && (Input.GetMouseButtonUp(0) || ePhase == TouchPhase.Ended))
        {
            // A click is a release on the dialog that was pressed.
            RaycastHit hit;
            // Only colliders on the dialog layer count. A release over another dialog or empty
            // space still sends the up event, just without a click.
            bool bClicked = m_coFocusDialog && Physics.Raycast(_Camera.ScreenPointToRay(vPos), out hit, Mathf.Infinity, 1 << _DialogLayer) && hit.transform == m_coFocusDialog.transform;
            EvMouseButtonUp(0, vPos, bClicked);
        }

        if (Input.GetKeyDown(KeyCode.Escape))
            EvKeyBackPressed();
    }

    /// <summary>
    /// Subscribes to the dialog's end-of-hiding and destroyed events so the manager can drop it
    /// later. A duplicate name only prints a message and is not subscribed.
    /// </summary>
    public void AddDialog(TDialog coNewDialog)
    {
        if (!m_vDialogs.ContainsKey(coNewDialog.name))
        {
            m_vDialogs.Add(coNewDialog.name, coNewDialog);
            coNewDialog.EvDialogEndHiding += new System.Action<string>(EvDialogEndHiding);
            coNewDialog.EvDialogDestroyed += new System.Action<string>(RemoveDialog);
        }
        else
        {
            print("Istnieje juz dialog o nazwie = " + coNewDialog.name);
        }


    }

    /// <summary>
    /// Removes the dialog from both the opened list and the registry; unknown names are ignored.
    /// </summary>
    public void RemoveDialog(string strDialogName)
    {
        if (m_vDialogs.ContainsKey(strDialogName))
        {
            m_vOpenedDialogs.Remove(m_vDialogs[strDialogName]);
            m_vDialogs.Remove(strDialogName);
        }
    }

    /// <summary>
    /// When _SortDialogs is set, a restack during ShowDialog can replace the z given in vPos.
    /// </summary>
    public void ShowDialogAt(string strDialogName, Vector3 vPos)
    {
        if (m_vDialogs.ContainsKey(strDialogName))
        {
            m_vDialogs[strDialogName].transform.position = vPos;
            ShowDialog(strDialogName);
        }
        else
        {
            print("Error - Nie ma dialogu o nazwie = " + strDialogName);
        }
    }

    public void ShowDialog(string strDialogName)
    {
        print("Show Dialog -> " + strDialogName);
        if (m_vDialogs.ContainsKey(strDialogName))
        {
            // Visible is set before the stack update, so the dialog's own show starts even when it
            // ends up below a modal one.
            m_vDialogs[strDialogName].Visible = true;

            // A modal focused dialog keeps focus. The new dialog is placed just below it in the
            // stack instead; showing the modal dialog itself leaves it on top.
            if (m_coFocusDialog == null || !m_coFocusDialog.IsModal || m_coFocusDialog == m_vDialogs[strDialogName])
            {
                if (!m_vOpenedDialogs.Contains(m_vDialogs[strDialogName]))
                    m_vOpenedDialogs.Add(m_vDialogs[strDialogName]);

                SetFocusOn(m_vDialogs[strDialogName]);

                if (EventDialogOpened != null)
                    EventDialogOpened(m_vDialogs[strDialogName]);
            }
            else
            {
                // Removing first keeps an already listed dialog from appearing twice. With [A, M]
                // and modal M focused, showing B yields [A, B, M], and focus stays on M.
                m_vOpenedDialogs.Remove(m_vDialogs[strDialogName]);
                // The focused dialog is last, so Insert at Count-1 puts the dialog second from top.
                m_vOpenedDialogs.Insert(m_vOpenedDialogs.Count - 1, m_vDialogs[strDialogName]);

                if (_SortDialogs)
                    SimpleDialogSortZPlus();

                if (EventDialogOpened != null)
                    EventDialogOpened(m_vDialogs[strDialogName]);
            }
        }
        else
        {
            print("Error - Nie ma dialogu o nazwie = " + strDialogName);
        }
    }

    /// <summary>
    /// Only starts the dialog's hide. The opened list and focus change later, in EvDialogEndHiding,
    /// when the dialog's EvDialogEndHiding event calls back.
    /// </summary>
    public void HideDialog(string strDialogName)
    {
        if (m_vDialogs.ContainsKey(strDialogName))
        {
            m_vDialogs[strDialogName].Visible = false;
        }
        else
        {
            print("Error - Nie ma dialogu o nazwie = " + strDialogName);
        }
    }

    /// <summary>
    /// Unknown names print a message and return false.
    /// </summary>
    public bool IsDialogVisible(string strDialogName)
    {
        if (m_vDialogs.ContainsKey(strDialogName))
        {
            return m_vDialogs[strDialogName].Visible;
        }
        else
        {
            print("Error - Nie ma dialogu o nazwie = " + strDialogName);
            return false;
        }
    }

    /// <summary>
    /// Compares by name, so the result is false when nothing has focus.
    /// </summary>
    public bool HasFocus(string strDialogName)
    {
        if (m_coFocusDialog != null && m_coFocusDialog.name == strDialogName)
            return true;
        else
            return false;
    }

    /// <summary>
    /// Forwarded only while the focused dialog reports IsActive.
    /// </summary>
    public void EvKeyBackPressed()
    {
        if (m_coFocusDialog && m_coFocusDialog.IsActive)
            m_coFocusDialog.EvKeyESCPressed();
    }

    /// <summary>
    /// Indexes the registry directly, so the name must still be registered. If the hidden dialog
    /// had focus, focus passes to the last remaining opened dialog. If none remain, nothing has
    /// focus.
    /// </summary>
    public void EvDialogEndHiding(string strDialogName)
    {
        m_vOpenedDialogs.Remove(m_vDialogs[strDialogName]);
        if (m_coFocusDialog != null && m_vDialogs[strDialogName] == m_coFocusDialog)
        {

            m_coFocusDialog = null;

            if (m_vOpenedDialogs.Count > 0)
            {
                SetFocusOn(m_vOpenedDialogs[m_vOpenedDialogs.Count - 1]);
            }
        }
    }

    /// <summary>
    /// Returns whether a dialog took the press, which Update stores as the capture flag. Without a
    /// modal focus, the nearest collider on the dialog layer under the pointer picks the dialog.
    /// Hitting an object with no TDialog, or one that is not active, is not captured.
    /// </summary>
    public bool EvMouseButtonDown(int nID, Vector3 vPos)
    {
        if (m_coFocusDialog && m_coFocusDialog.IsModal)
        {
            m_coFocusDialog.EvMouseButtonDown(nID, vPos, _Camera);
            return true;
        }

        Ray ray = _Camera.ScreenPointToRay(GameInput.GetPosition(nID));
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, Mathf.Infinity, 1 << _DialogLayer))
        {
            TDialog dialog = hit.transform.GetComponent<TDialog>();
            if (dialog && dialog.IsActive)
            {
                SetFocusOn(dialog);
                m_coFocusDialog.EvMouseButtonDown(nID, vPos, _Camera);
                return true;
            }
            else
                return false;
        }
        else
            return false;

    }

    /// <summary>
    /// The click is sent before the up event, and both go to the focused dialog.
    /// </summary>
    public bool EvMouseButtonUp(int nID, Vector3 vPos, bool bClicked)
    {
        if (m_coFocusDialog)
        {
            if (bClicked)
                m_coFocusDialog.EvMouseClick(nID, vPos, _Camera);

            m_coFocusDialog.EvMouseButtonUp(nID, vPos, _Camera);
            return true;
        }

        return false;
    }

    public bool EvMouseButton(int nID, Vector3 vPos)
    {
        if (m_coFocusDialog)
        {
            m_coFocusDialog.EvMouseButton(nID, vPos, _Camera);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Does nothing when the dialog already has focus, so no lost or got pair fires and no restack
    /// happens. Otherwise the old dialog is told first. The new one is then moved to the end of the
    /// opened list, which also adds it if it was absent.
    /// </summary>
    private void SetFocusOn(TDialog coDialog)
    {
        if (m_coFocusDialog != coDialog)
        {
            if (m_coFocusDialog)
                m_coFocusDialog.EvLostFocus();

            m_coFocusDialog = coDialog;


            if (m_coFocusDialog)
            {
                m_coFocusDialog.EvGotFocus();
                print("Ustawilem focus -> " + m_coFocusDialog.name);
                // A dialog from a raycast hit may not be in the list yet, which may be empty.
                if (m_vOpenedDialogs.Count == 0 || m_vOpenedDialogs[m_vOpenedDialogs.Count - 1] != m_coFocusDialog)
                {
                    m_vOpenedDialogs.Remove(m_coFocusDialog);
                    m_vOpenedDialogs.Add(m_coFocusDialog);
                }

                if (_SortDialogs && m_vOpenedDialogs.Count > 1)
                    SimpleDialogSortZPlus();
            }
        }
    }


    /// <summary>
    /// Splits the camera depth range into Count + 2 equal steps and puts entry i at far minus (i +
    /// 2) steps. Only the z of that forward offset is used, and x and y are kept. Example: near 0,
    /// far 100 and three dialogs give a step of 20 and distances 60, 40 and 20, so the last entry
    /// is nearest.
    /// </summary>
    private void SimpleDialogSortZPlus()
    {
        float fStep = (_Camera.far - _Camera.near) / (m_vOpenedDialogs.Count + 2);

        Vector3 vPos;
        Vector3 vCameraPos = _Camera.transform.position;
        for (int i = 0; i < m_vOpenedDialogs.Count; i++)
        {
            vPos = m_vOpenedDialogs[i].transform.position;
            vPos.z = (_Camera.transform.forward * (_Camera.far - (i + 2) * fStep)).z + vCameraPos.z;
            m_vOpenedDialogs[i].transform.position = vPos;
        }

    }

    /// <summary>
    /// Uses the same stepped distances but keeps each dialog at its screen position. It projects
    /// the position, takes the world point at screen depth 0, then moves it along the full forward
    /// vector.
    /// </summary>
    private void DialogSort()
    {
        float fStep = (_Camera.far - _Camera.near) / (m_vOpenedDialogs.Count + 2);

        for (int i = 0; i < m_vOpenedDialogs.Count; i++)
        {
            Vector3 vPos = _Camera.WorldToScreenPoint(m_vOpenedDialogs[i].transform.position);
            vPos.z = 0;
            vPos = _Camera.ScreenToWorldPoint(vPos);
            vPos += _Camera.transform.forward * (_Camera.far - (i + 2) * fStep);
            m_vOpenedDialogs[i].transform.position = vPos;
        }

    }
}
