// Stands in for the EZ GUI menu toolkit (SpriteText, UIButton, UIRadioBtn, UISlider, UIProgressBar,
// UIPanelManager, UIPanel, UIScrollList, UIListItem), with the members the game's files use and the
// host's presses and drags.
using System.Reflection;
using UnityEngine;

static class EZInvoke
{
	// As EZ GUI does: the control's method is looked up by name on its script, whatever its access.
	public static void Call(MonoBehaviour script, string method)
	{
		if (script == null || string.IsNullOrEmpty(method))
			return;
		for (System.Type t = script.GetType(); t != null; t = t.BaseType)
		{
			MethodInfo mi = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
			if (mi != null)
			{
				Engine.Invoke(script, mi, null);
				return;
			}
		}
		Debug.LogError("EZ GUI: no method " + method + " on " + script.name);
	}
}

public class SpriteText : MonoBehaviour
{
	public string Text = "";
}

public class UIButton : MonoBehaviour
{
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = "";
	public Color Color = Color.white;

	public void Press()
	{
		EZInvoke.Call(scriptWithMethodToInvoke, methodToInvoke);
	}
}

public class UIRadioBtn : MonoBehaviour
{
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = "";
	// State 0 is selected, 1 is not.
	[SerializeField] int m_State = 1;

	public bool Value { get { return m_State == 0; } }

	public void SetState(int state)
	{
		m_State = state;
	}

	// Selects this button, clears the other radio buttons under the same parent, then invokes.
	public void Press()
	{
		if (transform.parent != null)
		{
			foreach (UIRadioBtn other in transform.parent.GetComponentsInChildren<UIRadioBtn>(true))
			{
				if (other != this && other.transform.parent == transform.parent)
					other.SetState(1);
			}
		}
		SetState(0);
		EZInvoke.Call(scriptWithMethodToInvoke, methodToInvoke);
	}
}

public class UISlider : MonoBehaviour
{
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = "";
	[SerializeField] float m_Value;

	public float Value
	{
		get { return m_Value; }
		set { m_Value = Mathf.Clamp01(value); }
	}

	public void Drag(float value)
	{
		Value = value;
		EZInvoke.Call(scriptWithMethodToInvoke, methodToInvoke);
	}
}

public class UIProgressBar : MonoBehaviour
{
	[SerializeField] float m_Value;

	public float Value
	{
		get { return m_Value; }
		set { m_Value = Mathf.Clamp01(value); }
	}
}

public class UIPanel : MonoBehaviour
{
}

public class UIPanelManager : MonoBehaviour
{
	public UIPanel CurrentPanel { get; private set; }

	public void BringIn(string panelName)
	{
		foreach (UIPanel panel in GetComponentsInChildren<UIPanel>(true))
		{
			if (panel.name != panelName)
				continue;
			if (CurrentPanel != null && CurrentPanel != panel)
				CurrentPanel.gameObject.SetActive(false);
			panel.gameObject.SetActive(true);
			CurrentPanel = panel;
			return;
		}
		Debug.LogError("UIPanelManager: no panel " + panelName);
	}
}

public class UIScrollList : MonoBehaviour
{
	internal float m_ScrollPosition;

	public void ScrollListTo(float pos)
	{
		m_ScrollPosition = Mathf.Clamp01(pos);
	}
}

public class UIListItem : MonoBehaviour
{
}
