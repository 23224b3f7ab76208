// Small replacement for the NGUI user interface library: the widgets, button, grid, scroll view,
// slider, tweens and helpers that the project's scripts call. Written from those calls; nothing is
// drawn, but sizes, sprites, texts, layout and tweened values are real.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public int width = 100;
	public int height = 100;
	public Color color = Color.white;
	public float alpha { get => color.a; set => color.a = value; }
}

public class UI2DSprite : UIWidget
{
	public Sprite sprite2D;
	public Color gradientTop = Color.white;
	public Color gradientBottom = Color.white;
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

/// <summary>A click reaches the object as an OnClick message; the button runs its onClick list.</summary>
public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();
	public bool isEnabled = true;
	Sprite normal;

	/// <summary>The sprite shown while the button is at rest, put on its UI2DSprite at once.</summary>
	public Sprite normalSprite2D
	{
		get => normal;
		set
		{
			normal = value;
			var sprite = GetComponent<UI2DSprite>();
			if (sprite != null) sprite.sprite2D = value;
		}
	}

	void OnClick()
	{
		if (isEnabled) EventDelegate.Execute(onClick);
	}
}

[Serializable]
public class EventDelegate
{
	public delegate void Callback();
	public MonoBehaviour target;
	public string methodName;
	Callback call;

	EventDelegate() { }

	/// <summary>A method of a component is kept by name, so a clone calls its own copy.</summary>
	public EventDelegate(Callback callback)
	{
		target = callback.Target as MonoBehaviour;
		methodName = callback.Method.Name;
		if (target == null) call = callback;
	}

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		this.target = target;
		this.methodName = methodName;
	}

	public void Execute()
	{
		if (call != null) call();
		else if (target) target.SendMessage(methodName, null, SendMessageOptions.DontRequireReceiver);
	}

	public static void Execute(List<EventDelegate> list)
	{
		foreach (var d in list.ToArray()) d.Execute();
	}
}

/// <summary>Lays its active children out in cells, once on Start and once whenever it is enabled again.</summary>
public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }
	public Arrangement arrangement = Arrangement.Horizontal;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public int maxPerLine;
	public bool hideInactive = true;

	void Start()
	{
		Reposition();
		enabled = false;
	}

	void Update()
	{
		Reposition();
		enabled = false;
	}

	public void Reposition()
	{
		int index = 0;
		foreach (Transform child in transform)
		{
			if (!child.gameObject || (hideInactive && !child.gameObject.activeSelf)) continue;
			int line = maxPerLine > 0 ? index / maxPerLine : 0;
			int cell = maxPerLine > 0 ? index % maxPerLine : index;
			child.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cell * cellWidth, -line * cellHeight, 0f)
				: new Vector3(line * cellWidth, -cell * cellHeight, 0f);
			index++;
		}
	}
}

public class UIScrollView : MonoBehaviour
{
	public Vector3 currentMomentum;
	public bool springing;
	Vector3 start;

	void Awake() => start = transform.localPosition;

	/// <summary>Back to the start of the content, at rest.</summary>
	public void ResetPosition()
	{
		transform.localPosition = start;
		currentMomentum = Vector3.zero;
	}

	public void DisableSpring() => springing = false;
}

public class UISlider : MonoBehaviour
{
	float current;
	public float value { get => current; set => current = Mathf.Clamp01(value); }
}

/// <summary>Runs from 0 to 1 over duration in real time, then calls onFinished and turns itself off.</summary>
public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public float factor;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	public void ResetToBeginning()
	{
		factor = 0f;
		Sample(0f);
	}

	public void PlayForward() => enabled = true;

	void Update()
	{
		factor = Mathf.Clamp01(factor + RealTime.deltaTime / duration);
		Sample(factor);
		if (factor >= 1f)
		{
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
	}

	protected abstract void Sample(float t);
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
	protected override void Sample(float t) => transform.localPosition = Vector3.Lerp(from, to, t);
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;
	protected override void Sample(float t) => transform.localScale = Vector3.Lerp(from, to, t);
}

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		var go = UnityEngine.Object.Instantiate(prefab, parent.transform);
		go.name = prefab.name;
		go.layer = parent.layer;
		return go;
	}

	/// <summary>Both ends included.</summary>
	public static int RandomRange(int min, int max) => min == max ? min : UnityEngine.Random.Range(min, max + 1);
}

public static class RealTime
{
	public static float deltaTime => Time.unscaledDeltaTime;
	public static float time => Time.realtimeSinceStartup;
}
