using UnityEngine;

/// <summary>
/// A scroll by pages: each child of Target is a page, PageSize scroll units apart. A drag ends
/// on the nearest page.
/// </summary>
[AddComponentMenu("Scripts/GUI/KineticPageScroll")]
public class KineticPageScroll : KineticScroll
{
	public float PageSize = 1f;
	
	private int m_nCurrentPage;
	private int m_nPagesCount = -1;
	
	public int PagesCount
	{
		get { return m_nPagesCount >= 0 ? m_nPagesCount : Target.childCount; }
		set
		{
			m_nPagesCount = value;
			MaxScroll = (value - 1) * PageSize;
		}
	}
	
	public int CurrentPage
	{
		get { return m_nCurrentPage; }
		set
		{
			m_nCurrentPage = value;
			MaxScroll = (PagesCount - 1) * PageSize;
			WantedScroll = value * PageSize;
		}
	}
	
	protected override void EndDrag()
	{
		CurrentPage = Mathf.Clamp(Mathf.RoundToInt(m_fWantedScroll / PageSize), 0, PagesCount - 1);
	}
}
