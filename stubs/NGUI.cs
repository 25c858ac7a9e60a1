// Small working replacement for the NGUI 2 widgets the game's scripts use (own code, not NGUI's):
// a label keeps its text, a checkbox its state and tells its receiver when it changes, a button
// message sends its function to its target, and panels spring and recenter at once.
using System;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;

	public float alpha
	{
		get { return color.a; }
		set { color = new Color(color.r, color.g, color.b, value); }
	}
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	public string spriteName = "";
	public float fillAmount = 1;
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

public class UISlider : MonoBehaviour
{
	float mValue = 1;

	/// <summary>As NGUI's: the value is clamped to 0..1.</summary>
	public float sliderValue
	{
		get { return mValue; }
		set { mValue = Mathf.Clamp01(value); }
	}
}

public class UIButton : MonoBehaviour
{
	public bool isEnabled = true;
}

/// <summary>On a click, sends functionName to target (or to its own object) with the button's object.</summary>
public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	public void OnClick()
	{
		if (string.IsNullOrEmpty(functionName)) return;
		GameObject receiver = target != null ? target : gameObject;
		receiver.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

/// <summary>
/// Keeps its state; a change is sent to eventReceiver as functionName(bool). Checking one box of a
/// radioButtonRoot unchecks the others under that root.
/// </summary>
public class UICheckbox : MonoBehaviour
{
	public GameObject eventReceiver;
	public string functionName = "OnActivate";
	public Transform radioButtonRoot;
	bool state;

	public bool isChecked
	{
		get { return state; }
		set
		{
			if (state == value || (!value && radioButtonRoot != null)) return;
			if (value && radioButtonRoot != null)
				foreach (UICheckbox other in radioButtonRoot.GetComponentsInChildren<UICheckbox>())
					if (other != this && other.radioButtonRoot == radioButtonRoot && other.state)
					{
						other.state = false;
						other.Notify();
					}
			state = value;
			Notify();
		}
	}

	void Notify()
	{
		if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
			eventReceiver.SendMessage(functionName, state, SendMessageOptions.DontRequireReceiver);
	}

	public void OnClick() { isChecked = radioButtonRoot != null || !state; }
}

public class UIRoot : MonoBehaviour
{
	public int activeHeight = 1280;

	public static float GetPixelSizeAdjustment(GameObject go)
	{
		UIRoot root = NGUITools.FindInParents<UIRoot>(go);
		return root == null ? 1 : (float)root.activeHeight / Screen.height;
	}
}

public class UIPanel : MonoBehaviour
{
	/// <summary>Centre (x, y) and size (z, w) of the visible area, in the panel's own space.</summary>
	public Vector4 clipRange;

	public Transform cachedTransform { get { return transform; } }
}

public class UIDraggablePanel : MonoBehaviour
{
	public UIPanel panel { get { return (UIPanel)GetComponent(typeof(UIPanel)); } }
}

/// <summary>Moves its panel to the target at the next frame (the spring finishes at once), then calls onFinished.</summary>
public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();

	public Vector3 target;
	public OnFinished onFinished;

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = (SpringPanel)go.GetComponent(typeof(SpringPanel));
		if (sp == null) sp = (SpringPanel)go.AddComponent(typeof(SpringPanel));
		sp.target = pos;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}

	void Update()
	{
		Vector3 offset = target - transform.localPosition;
		transform.localPosition = target;
		UIPanel panel = (UIPanel)GetComponent(typeof(UIPanel));
		if (panel != null)
		{
			Vector4 c = panel.clipRange;
			panel.clipRange = new Vector4(c.x - offset.x, c.y - offset.y, c.z, c.w);
		}
		enabled = false;
		if (onFinished != null) onFinished();
	}
}

/// <summary>Centres the panel above it on the child of its own object that lies nearest the panel's centre.</summary>
public class UICenterOnChild : MonoBehaviour
{
	public SpringPanel.OnFinished onFinished;
	public GameObject centeredObject { get; private set; }

	public void Recenter()
	{
		UIDraggablePanel drag = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
		if (drag == null || drag.panel == null) return;
		Transform panel = drag.panel.cachedTransform;
		Vector3 centre = new Vector3(drag.panel.clipRange.x, drag.panel.clipRange.y, 0);
		Transform best = null;
		float bestDistance = float.MaxValue;
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			if (!child.gameObject.activeSelf) continue;
			float d = Vector3.Distance(panel.InverseTransformPoint(child.position), centre);
			if (d < bestDistance) { bestDistance = d; best = child; }
		}
		if (best == null) return;
		centeredObject = best.gameObject;
		Vector3 offset = centre - panel.InverseTransformPoint(best.position);
		SpringPanel.Begin(drag.gameObject, panel.localPosition + new Vector3(offset.x, offset.y, 0), 8).onFinished = onFinished;
	}
}

public static class NGUITools
{
	public static float soundVolume
	{
		get { return PlayerPrefs.GetFloat("Sound", 1); }
		set { PlayerPrefs.SetFloat("Sound", value); }
	}

	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab);
		if (parent != null)
		{
			go.transform.parent = parent.transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localRotation = Quaternion.identity;
			go.transform.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	public static T FindInParents<T>(GameObject go) where T : Component
	{
		for (Transform t = go == null ? null : go.transform; t != null; t = t.parent)
		{
			T found = t.GetComponent<T>();
			if (found != null) return found;
		}
		return null;
	}
}
