// Stands in for the CM Android billing SDK. There is no billing service here: every billing request
// is answered unpaid, and nothing is ever activated.
using UnityEngine;

public class CmBillingAndroid
{
	static CmBillingAndroid m_Instance;

	public static CmBillingAndroid Instance
	{
		get
		{
			if (m_Instance == null)
				m_Instance = new CmBillingAndroid();
			return m_Instance;
		}
	}

	// The SDK's own sound setting; on by default.
	public bool IsMusicEnabled()
	{
		return true;
	}

	// Whether the item was already paid for: nothing ever is.
	public bool GetActivateFlag(string billingIndex)
	{
		return false;
	}

	// Sends "<billingIndex>|0" (result field 0: not paid) to method on the object called objectName.
	public void DoBilling(bool useSms, bool isRepeated, string billingIndex, string cpParam, string objectName, string method)
	{
		Debug.Log("CmBillingAndroid: billing " + billingIndex + " not paid");
		GameObject target = GameObject.Find(objectName);
		if (target != null)
			target.SendMessage(method, billingIndex + "|0");
		else
			Debug.LogError("CmBillingAndroid: no object " + objectName);
	}

	public void ExitWithUI()
	{
		Application.Quit();
	}
}
