// Replacement of the NGUI UI kit: UITweener, the base of the tweens. An enabled tween runs in Update
// over simulated frames: after delay, its factor goes from 0 to 1 (or back when played in reverse)
// in duration seconds, shaped by method, and each subclass sets its value from the factor. A Once
// tween that reaches its end disables itself and runs onFinished; Loop starts over; PingPong turns
// back. The animation curve is kept but not evaluated (the curves were prefab data).
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method
	{
		Linear,
		EaseIn,
		EaseOut,
		EaseInOut,
		BounceIn,
		BounceOut,
	}

	public enum Style
	{
		Once,
		Loop,
		PingPong,
	}

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public AnimationCurve animationCurve;
	public bool ignoreTimeScale = true;
	public float delay = 0f;
	public float duration = 1f;
	public int tweenGroup = 0;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	bool iStarted = false;
	float iStartTime = 0f;
	float iFactor = 0f;
	// 1 playing forward, -1 in reverse.
	float iDirection = 1f;

	float amountPerDelta
	{
		get { return iDirection * (duration > 0f ? 1f / duration : 1000f); }
	}

	void Update()
	{
		if (!iStarted)
		{
			iStarted = true;
			iStartTime = Time.time + delay;
		}
		if (Time.time < iStartTime)
		{
			return;
		}
		iFactor += amountPerDelta * Time.deltaTime;
		if (style == Style.Loop)
		{
			if (iFactor > 1f)
			{
				iFactor -= (float)System.Math.Floor(iFactor);
			}
		}
		else if (style == Style.PingPong)
		{
			if (iFactor > 1f)
			{
				iFactor = 1f - (iFactor - (float)System.Math.Floor(iFactor));
				iDirection = -iDirection;
			}
			else if (iFactor < 0f)
			{
				iFactor = -iFactor;
				iFactor -= (float)System.Math.Floor(iFactor);
				iDirection = -iDirection;
			}
		}
		if (style == Style.Once && (duration == 0f || iFactor > 1f || iFactor < 0f))
		{
			iFactor = System.Math.Clamp(iFactor, 0f, 1f);
			Sample(iFactor, true);
			enabled = false;
			// What the callbacks set on onFinished stands; delegates added while these run wait for the
			// next finish, and one-shot ones are dropped once they ran.
			List<EventDelegate> running = new List<EventDelegate>(onFinished ?? new List<EventDelegate>());
			foreach (EventDelegate del in running)
			{
				if (del == null) continue;
				del.Execute();
				if (del.oneShot && onFinished != null) onFinished.Remove(del);
			}
		}
		else
		{
			Sample(iFactor, false);
		}
	}

	public void SetOnFinished(EventDelegate.Callback del)
	{
		onFinished.Clear();
		onFinished.Add(new EventDelegate(del));
	}

	public void SetOnFinished(EventDelegate del)
	{
		onFinished.Clear();
		onFinished.Add(del);
	}

	/// <summary>
	/// Sets the value for a factor between 0 (from) and 1 (to).
	/// </summary>
	public void Sample(float factor, bool isFinished)
	{
		float val = System.Math.Clamp(factor, 0f, 1f);
		const float PI = (float)System.Math.PI;
		if (method == Method.EaseIn)
		{
			val = 1f - (float)System.Math.Sin(0.5f * PI * (1f - val));
		}
		else if (method == Method.EaseOut)
		{
			val = (float)System.Math.Sin(0.5f * PI * val);
		}
		else if (method == Method.EaseInOut)
		{
			val = val - (float)System.Math.Sin(val * 2f * PI) / (2f * PI);
		}
		else if (method == Method.BounceIn)
		{
			val = 1f - Bounce(1f - val);
		}
		else if (method == Method.BounceOut)
		{
			val = Bounce(val);
		}
		OnUpdate(val, isFinished);
	}

	static float Bounce(float val)
	{
		if (val < 1f / 2.75f)
		{
			return 7.5625f * val * val;
		}
		if (val < 2f / 2.75f)
		{
			val -= 1.5f / 2.75f;
			return 7.5625f * val * val + 0.75f;
		}
		if (val < 2.5f / 2.75f)
		{
			val -= 2.25f / 2.75f;
			return 7.5625f * val * val + 0.9375f;
		}
		val -= 2.625f / 2.75f;
		return 7.5625f * val * val + 0.984375f;
	}

	public void PlayForward()
	{
		Play(true);
	}

	public void PlayReverse()
	{
		Play(false);
	}

	/// <summary>
	/// Plays from where the tween stands, toward to (forward) or from.
	/// </summary>
	public void Play(bool forward)
	{
		iDirection = forward ? 1f : -1f;
		enabled = true;
	}

	/// <summary>
	/// Turns it round: forward from its start, else the other way from the way it plays.
	/// </summary>
	public void Toggle()
	{
		Play(!(iFactor > 0f) || iDirection < 0f);
	}

	/// <summary>
	/// The way it plays, or last played.
	/// </summary>
	public AnimationOrTween.Direction direction
	{
		get { return iDirection < 0f ? AnimationOrTween.Direction.Reverse : AnimationOrTween.Direction.Forward; }
	}

	/// <summary>
	/// Goes back to the start of the current direction (from, or to in reverse) and restarts the delay.
	/// </summary>
	public void ResetToBeginning()
	{
		iStarted = false;
		iFactor = iDirection < 0f ? 1f : 0f;
		Sample(iFactor, false);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	/// <summary>
	/// The tween T of go (a new one if go has none outside a tween group), restarted as a Once tween
	/// over duration seconds. Its onFinished list is kept.
	/// </summary>
	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = null;
		T[] comps = go.GetComponents<T>();
		for (int i = 0; i < comps.Length; i++)
		{
			if (comps[i].tweenGroup == 0)
			{
				comp = comps[i];
				break;
			}
		}
		if (comp == null)
		{
			comp = go.AddComponent<T>();
		}
		comp.iStarted = false;
		comp.iFactor = 0f;
		comp.iDirection = 1f;
		comp.duration = duration;
		comp.style = Style.Once;
		comp.enabled = true;
		return comp;
	}
}
