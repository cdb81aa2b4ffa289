// Stand-in for the NGUI user interface library (not NGUI's code): taps, widgets, toggles, buttons,
// event lists and tweens, written from the game's calls. Nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public static class UICamera
{
	public class MouseOrTouch
	{
		public GameObject current;
	}

	public static MouseOrTouch currentTouch;
	public static GameObject genericEventHandler;

	// The host's tap on an object (null: on nothing); a disabled collider takes no taps.
	public static void Tap(GameObject go)
	{
		if (go != null && go.GetComponent<Collider>() != null && !go.GetComponent<Collider>().enabled) go = null;
		currentTouch = new MouseOrTouch { current = go };
		if (genericEventHandler != null && genericEventHandler != go) genericEventHandler.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
		if (go != null) go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
		currentTouch = null;
	}
}

public class EventDelegate
{
	public delegate void Callback();
	readonly Callback callback;
	EventDelegate(Callback callback) { this.callback = callback; }

	public static void Add(List<EventDelegate> list, Callback callback)
	{
		if (!list.Exists(d => d.callback == callback)) list.Add(new EventDelegate(callback));
	}

	public static void Remove(List<EventDelegate> list, Callback callback) { list.RemoveAll(d => d.callback == callback); }

	public static void Execute(List<EventDelegate> list)
	{
		foreach (var d in list.ToArray()) d.callback();
	}
}

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int width = 100, height = 100;
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	public float fillAmount = 1;
}

public class UITexture : UIWidget { }

public class UIPanel : MonoBehaviour { }

public class UIAnchor : MonoBehaviour
{
	public Vector2 relativeOffset;
}

public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();
	void OnClick() { EventDelegate.Execute(onClick); }
}

public class UIToggle : MonoBehaviour
{
	public List<EventDelegate> onChange = new List<EventDelegate>();
	bool state;

	public bool value
	{
		get { return state; }
		set
		{
			if (state == value) return;
			state = value;
			EventDelegate.Execute(onChange);
		}
	}

	/// <summary>
	/// NGUI's toggle flips only while the component is enabled; this stub flips on every click.
	/// </summary>
	void OnClick() { value = !value; }
}

// While enabled, a tween moves its value from `from` to `to` over its duration, then disables itself
// and runs onFinished.
public abstract class UITweener : MonoBehaviour
{
	public float duration = 1;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	float factor;

	void Update()
	{
		factor = Mathf.Clamp(factor + Time.deltaTime / duration, 0, 1);
		Sample(factor);
		if (factor < 1) return;
		enabled = false;
		EventDelegate.Execute(onFinished);
	}

	public void PlayForward() { enabled = true; }

	public void ResetToBeginning()
	{
		factor = 0;
		Sample(0);
	}

	protected abstract void Sample(float f);
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
	protected override void Sample(float f) { transform.localPosition = from + (to - from) * f; }
}

public class TweenScale : UITweener
{
	public Vector3 from, to = Vector3.one;
	protected override void Sample(float f) { transform.localScale = from + (to - from) * f; }
}

public class TweenAlpha : UITweener
{
	public float from, to = 1;

	protected override void Sample(float f)
	{
		var widget = GetComponent<UIWidget>();
		widget.color = new Color(widget.color.r, widget.color.g, widget.color.b, Mathf.Lerp(from, to, f));
	}
}

public static class NGUITools
{
	/// <summary>
	/// NGUI's version skips null and detaches a GameObject from its parent before destroying it;
	/// this stub only calls Object.Destroy.
	/// </summary>
	public static void Destroy(Object obj) { Object.Destroy(obj); }
}
