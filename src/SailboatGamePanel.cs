/*
 * Base for race panels. Start launches a coroutine that, every RefreshPeriod seconds, writes the
 * elapsed race time, shows the upwind warning once the boat has stayed in its dead angle longer
 * than the configured delay, and calls the subclass's Refresh. EvGameFinished stops all coroutines
 * and writes the final time instead.
 */
using System.Collections;
using UnityEngine;

[AddComponentMenu("Scripts/GUI/GamePanel/SailboatGamePanel")]
public abstract class SailboatGamePanel : MonoBehaviour
{
    public TextMesh TextTime;
    /// <summary>
    /// Seconds since the level's start; it stays 0 while StartTime is not above 0.
    /// </summary>
    public float Time;
    public float RefreshPeriod = 1f;

    protected GlobalGameData m_Data;
    protected SailboatLevel m_Level;
    protected SailboatLevelInfo m_LevelInfo;
    protected GameObject m_SailingUpwind;
    protected SailboatBoat m_PlayerBoat;

    /// <summary>
    /// -1 means the boat is not in the dead angle; otherwise it holds the time it entered.
    /// </summary>
    private float m_fSailingUpwindActivateTime = -1f;

    public virtual void Awake()
    {
        m_Data = GlobalGameData.Instance;
    }

    public virtual void Start()
    {
        m_Level = SailboatLevel.Current;
        m_LevelInfo = m_Data.LevelInfo;

        Transform sailingUpwind = transform.FindChild( "SailingUpwindText" );

        if ( sailingUpwind != null )
        {
            m_SailingUpwind = sailingUpwind.gameObject;
            m_SailingUpwind.active = false;
        }

        m_PlayerBoat = FindObjectOfType( typeof( Boat ) ) as SailboatBoat;

        StartCoroutine( GetRefreshCoroutine() );
    }

    public virtual void OnDisable()
    {
        StopCoroutine( "GetRefreshCoroutine" );
    }
	
	IEnumerator GetRefreshCoroutine()
	{
		// Waits one frame before reading the delay and starting the loop.
		yield return null;
        float delayTime = GlobalGameData.Get().SailingUpwindDelay;
        
		while ( true ) 
		{
            if ( m_Level != null )
            {
				if ( m_Level.StartTime > 0f )
				{
					Time = UnityEngine.Time.time - m_Level.StartTime;
				}
				else Time = 0f;
				
                TextTime.text = GlobalGameData.FormatTime( Time );
            }
            else TextTime.text = GlobalGameData.FormatTime( Time );

            if ( m_PlayerBoat != null && m_SailingUpwind != null )
            {
                if ( m_PlayerBoat.IsInDeadAngle )
                {
                    // The time is checked only on refresh ticks: with a delay of 2 and a period of
                    // 1, the first tick records the time and the warning appears on the tick 3
                    // seconds later, where the gap first exceeds 2.
                    if ( m_fSailingUpwindActivateTime < 0f ) m_fSailingUpwindActivateTime = UnityEngine.Time.time;
                    else if ( UnityEngine.Time.time - m_fSailingUpwindActivateTime > delayTime ) m_SailingUpwind.active = true;
                }
                else
                {
                    m_SailingUpwind.active = false;
                    m_fSailingUpwindActivateTime = -1f;
                }
            }

            // Time.deltaTime is the last frame's length, not the time since the previous refresh.
            Refresh( UnityEngine.Time.deltaTime );
            yield return new WaitForSeconds( RefreshPeriod );
		}
	}
		
	protected abstract void Refresh( float deltaTime );

    protected virtual void EvGameFinished( float theTime, SailboatLevelInfo coLevelInfo )
    {
        StopAllCoroutines();
        TextTime.text = GlobalGameData.FormatTime( theTime );
    }
}
