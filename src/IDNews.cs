/*
 * Fetches a news board image and the link it opens. StartLoading runs at Start and again on resume
 * while no texture has been marked downloaded; it fetches a version number and, when that parses
 * and differs from the cached one, starts the texture and link downloads side by side. While a
 * parsed version is held, clicking the board's collider opens the downloaded link. Each failure
 * resets the version to -1, which disables clicking, and raises EventTextureFailDownloaded. A
 * received texture is set on the board and raises EventTextureDownloaded.
 */
using UnityEngine;
using System;
using System.Collections;

public class IDNews : MonoBehaviour {
	#region Static_fields

	/// <summary>
	/// Receives the current version, which is already -1 if the link download failed first.
	/// </summary>
	public static event Action<int> EventTextureDownloaded;
	public static event Action		EventTextureFailDownloaded;
	
	#endregion
	
	#region Fields
	
	/*******************************************************************/
	
	public Collider	_Collider;
	public Renderer _Board;
	public string	_TextureAdress;
	public string	_TextureAdressAndroid;
	public string	_iOSNewsVersionAdress;
	public string	_AndroidNewsVersionAdress;
	public string	_IOSLink;
	public string	_AndroidLink;
	public string	_TESTNewsVersionAdress;
	public string	_TESTTextureAdress; 
	public string	_TESTIOSLink;

	/// <summary>
	/// -1 means there is no valid news; Update ignores clicks while it holds.
	/// </summary>
	private int m_nNewsVersion = -1;
	private string m_strIOSRedirect = "www.studio-news.example";
	private bool m_bTextureDownloaded = false;
	
	/*******************************************************************/
	
	#endregion
		
	#region Properties
	
	#region NewsVersion
	/// <summary> NewsVersion Property
	/// <para>public int NewsVersion { get; }</para>
	/// <para>Name of the parameter: none</para>
	/// <para>Member fields: m_nNewsVersion</para>
	/// </summary>
	public int NewsVersion
	{
		get { return m_nNewsVersion; }
	}
	#endregion
	
	#endregion
	
	#region Methods
	
	/*******************************************************************/
	
	private void Start() 
	{
		StartLoading();
	}
	
	private void Awake()
	{
	}
	
	private void OnDestroy()
	{
	}
	
	private void Update() 
	{
		if ((Input.GetMouseButtonDown(0)) && (m_nNewsVersion != -1))
		{
			RaycastHit hit;
			
			// Collider.Raycast tests only the board's own collider, up to 10000 units, so objects
			// in front of it do not block the hit.
			if (_Collider.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 10000.0f))
			{
				Application.OpenURL(m_strIOSRedirect);
			}
		}
	}
	
	private void OnApplicationPause(bool bPause) 
    {
		// Retries on resume only while no texture has been marked downloaded.
		if ((bPause == false) && (m_bTextureDownloaded == false))
		{
			StartLoading();
		}
    }

	private void StartLoading()
	{
		if (_TextureAdressAndroid != string.Empty)
		{
			// When offline at that moment, only the failure event is raised; nothing retries until
			// the next resume.
			if (Application.internetReachability != NetworkReachability.NotReachable)
			{
				StartCoroutine(DownloadNewsVersion(_AndroidNewsVersionAdress));
			}
			else
			{
				if (EventTextureFailDownloaded != null) EventTextureFailDownloaded();	
			}
		}
	}
	
	private IEnumerator DownloadNewsVersion(string strURL)
	{
		// Appending the game time gives each request its own URL, for example "?dummy=12.5" on the
		// first request and another value later.
		strURL += "?dummy=" + Time.time;

		WWW www = new WWW(strURL);
		
		yield return www;
		
		if (www.error != null)
		{
			print("No text file with version number " + strURL + " Error = " + www.error);

			if (EventTextureFailDownloaded != null) EventTextureFailDownloaded();	
		}
		else
		{
			try
			{
				// int.Parse throws on text that is not a number; the catch resets the version and
				// reports the failure.
				int nDownloadedVersion = int.Parse(www.text);
				
				// A version equal to the cached one starts nothing; after a failure the cache is
				// -1, so any other number fetches again.
				if (nDownloadedVersion != m_nNewsVersion)
				{
					m_nNewsVersion = nDownloadedVersion;
					
					StartCoroutine(DownloadTexture(_TextureAdressAndroid));
					StartCoroutine(DownloadNewsLink(_AndroidLink));
				}
			}
			catch (Exception exception)
			{
				m_nNewsVersion = -1;

				print("Error = " + exception.Message + "\nNiepoprawna zawartosc pliku txt z " + strURL + " = " + www.text);

				if (EventTextureFailDownloaded != null) EventTextureFailDownloaded();	
			}
		}
		
		www.Dispose();
		www = null;
		
		yield return null;
	}
	
	private IEnumerator DownloadNewsLink(string strURL)
	{
		strURL += "?dummy=" + Time.time;
		
		WWW www = new WWW(strURL);
		
		yield return www;
		
		if (www.error == null)
		{
			// The downloaded text becomes the address opened on click.
			m_strIOSRedirect = www.text;
		}
		else
		{
			m_nNewsVersion = -1;
			// The news is retried on resume, even if its texture has arrived.
			m_bTextureDownloaded = false;
			
			if (EventTextureFailDownloaded != null) EventTextureFailDownloaded();
		}
		
		www.Dispose();
		www = null;
		
		yield return null;
	}
	
	private IEnumerator DownloadTexture(string strURL)
	{
		strURL += "?dummy=" + Time.time;

		WWW www = new WWW(strURL);
		
		yield return www;
		
		if (www.error != null)
		{
			m_nNewsVersion = -1;

			print("No texture to download from " + strURL);
			
			if (EventTextureFailDownloaded != null) EventTextureFailDownloaded();
		}
		else
		{
			// The texture is applied even if the link has failed, but the version check below
			// keeps it eligible for a retry.
			Texture2D texture = www.texture;
			_Board.material.SetTexture("_MainTex", texture);

			// A failed link has reset the version, and the news is retried on resume.
			m_bTextureDownloaded = m_nNewsVersion != -1;

			if (EventTextureDownloaded != null) EventTextureDownloaded(m_nNewsVersion);
		}
		
		www.Dispose();
		www = null;
		
		yield return null;
	}
	
	/*******************************************************************/
	
	#endregion
}
