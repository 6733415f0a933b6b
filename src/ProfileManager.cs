using UnityEngine;

/// <summary>
/// The saved profile. Init writes the first-launch values once; DeleteProfile clears all saved
/// data and writes them again.
/// </summary>
public class ProfileManager
{
	private static ProfileManager m_pIns = null;

	public static ProfileManager GetSingleton()
	{
		if(m_pIns == null)
			m_pIns = new ProfileManager();
		return m_pIns;
	}

	public void Init()
	{
		// -1 (absent) means first launch; 0 lets the first run and the first purchase be logged once.
		if(DataEncry.PrefsIntGet("UniquePlayUser", -1) == -1)
			DataEncry.PrefsIntSet("UniquePlayUser", Common.ProfileZero);
		if(DataEncry.PrefsIntGet("UniqueIAPUser", -1) == -1)
			DataEncry.PrefsIntSet("UniqueIAPUser", Common.ProfileZero);
	}

	public void DeleteProfile()
	{
		PlayerPrefs.DeleteAll();
		Init();
	}
}
