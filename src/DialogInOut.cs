/*
 * Default dialog behaviour: always visible and active, ignores Visible writes, and Reset only
 * prints a message.
 */
using UnityEngine;

public class DialogInOut : MonoBehaviour {

	public delegate void delegateInOutEnd();

    public virtual bool Visible
    {
        get { return true; }
        set { }
    }

    public virtual bool IsActive
    {
        get { return true; }
    }

	public delegateInOutEnd _EvShowingEnd = null;
	public delegateInOutEnd _EvHidingEnd = null;
	
	
	public virtual void Reset ()
	{
		print("Metoda niezdefiniowana");
	}
}
