// Working replacement for the GoKit tween library (not to be had from any registry here), written from the scripts'
// calls: tweens on a target's properties, eased, run one after the other in chains, advanced each frame by Go, a script
// on a hidden object.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum GoEaseType { Linear, QuadOut, QuintOut }

public enum GoUpdateType { Update, LateUpdate }

public class Go : MonoBehaviour
{
	static Go instance;
	readonly List<AbstractGoTween> tweens = new List<AbstractGoTween>();

	public static GoTween to(object target, float duration, GoTweenConfig config)
	{
		var tween = new GoTween(target, duration, config);
		tween.play();
		return tween;
	}

	// Drops the running tweens on the target without completing them.
	public static void killAllTweensWithTarget(object target)
	{
		if (instance != null)
			instance.tweens.RemoveAll(t => t is GoTween && ((GoTween)t).target == target);
	}

	internal static void add(AbstractGoTween tween)
	{
		if (instance == null)
			instance = new GameObject("Go").AddComponent<Go>();
		instance.tweens.Add(tween);
	}

	void Update() { tick(GoUpdateType.Update); }

	void LateUpdate() { tick(GoUpdateType.LateUpdate); }

	void OnDisable() { instance = null; }

	void tick(GoUpdateType updateType)
	{
		foreach (var tween in tweens.ToArray())
			if (tween.updateType == updateType && tweens.Contains(tween) && tween.advance(Time.deltaTime) >= 0)
				tweens.Remove(tween);
	}
}

public class GoTweenConfig
{
	internal readonly List<AbstractTweenProperty> tweenProperties = new List<AbstractTweenProperty>();
	internal GoEaseType easeType;
	internal GoUpdateType updateType;
	internal Action<AbstractGoTween> onCompleteHandler;

	public GoTweenConfig position(Vector3 endValue) { return addTweenProperty(new PositionTweenProperty(endValue)); }
	public GoTweenConfig localPosition(Vector3 endValue, bool isRelative = false) { return addTweenProperty(new PositionTweenProperty(endValue, isRelative, true)); }
	public GoTweenConfig rotation(Vector3 endValue, bool isRelative = false) { return addTweenProperty(new RotationTweenProperty(endValue, isRelative)); }
	public GoTweenConfig localRotation(Quaternion endValue, bool isRelative = false) { return addTweenProperty(new LocalRotationTweenProperty(endValue, isRelative)); }
	public GoTweenConfig floatProp(string propertyName, float endValue) { return addTweenProperty(new FloatTweenProperty(propertyName, endValue)); }

	// A property equal to one already there is not added twice.
	public GoTweenConfig addTweenProperty(AbstractTweenProperty tweenProperty)
	{
		if (!tweenProperties.Contains(tweenProperty))
			tweenProperties.Add(tweenProperty);
		return this;
	}

	public GoTweenConfig setEaseType(GoEaseType easeType) { this.easeType = easeType; return this; }
	public GoTweenConfig setUpdateType(GoUpdateType updateType) { this.updateType = updateType; return this; }
	public GoTweenConfig onComplete(Action<AbstractGoTween> onComplete) { onCompleteHandler = onComplete; return this; }
}

/// <summary>
/// A tween plays once here; GoKit's iterations and loop types are not kept.
/// </summary>
public abstract class AbstractGoTween
{
	public float duration;
	internal GoUpdateType updateType;
	protected Action<AbstractGoTween> onCompleteHandler;
	bool started;
	float elapsed;

	public void play() { Go.add(this); }

	public void setOnCompleteHandler(Action<AbstractGoTween> onComplete) { onCompleteHandler = onComplete; }

	protected virtual void prepare() { }

	protected virtual void set(float elapsedTime) { }

	// Advances by deltaTime: the time left over once complete, or -1 while it runs.
	internal virtual float advance(float deltaTime)
	{
		if (!started)
		{
			started = true;
			prepare();
		}
		elapsed += deltaTime;
		set(Math.Min(elapsed, duration));
		if (elapsed < duration)
			return -1;
		complete();
		return elapsed - duration;
	}

	protected void complete()
	{
		if (onCompleteHandler != null)
			onCompleteHandler(this);
	}
}

public class GoTween : AbstractGoTween
{
	public object target;
	public bool isFrom;
	internal readonly Func<float, float, float, float, float> easeFunction;
	readonly List<AbstractTweenProperty> properties;

	public GoTween(object target, float duration, GoTweenConfig config)
	{
		this.target = target;
		this.duration = duration;
		properties = config.tweenProperties;
		easeFunction = GoTweenUtils.easeFunctionForType(config.easeType);
		updateType = config.updateType;
		onCompleteHandler = config.onCompleteHandler;
	}

	protected override void prepare()
	{
		foreach (var property in properties)
		{
			property.init(this);
			property.prepareForUse();
		}
	}

	protected override void set(float elapsedTime)
	{
		foreach (var property in properties)
			property.tick(elapsedTime);
	}
}

// Its items run one after the other, each prepared when it starts; the handler runs when all have ended.
public class GoTweenChain : AbstractGoTween
{
	readonly List<AbstractGoTween> items = new List<AbstractGoTween>();
	int current;

	public GoTweenChain append(AbstractGoTween tween)
	{
		items.Add(tween);
		duration += tween.duration;
		return this;
	}

	public GoTweenChain appendDelay(float delay) { return append(new GoTween(null, delay, new GoTweenConfig())); }

	internal override float advance(float deltaTime)
	{
		for (; current < items.Count; current++)
			if ((deltaTime = items[current].advance(deltaTime)) < 0)
				return -1;
		complete();
		return deltaTime;
	}
}

public static class GoTweenUtils
{
	public static Vector3 unclampedVector3Lerp(Vector3 start, Vector3 diff, float t) { return start + diff * t; }

	// (time, begin, change, duration)
	internal static Func<float, float, float, float, float> easeFunctionForType(GoEaseType easeType)
	{
		switch (easeType)
		{
			case GoEaseType.QuadOut: return (t, b, c, d) => { t /= d; return -c * t * (t - 2) + b; };
			case GoEaseType.QuintOut: return (t, b, c, d) => { t = t / d - 1; return c * (t * t * t * t * t + 1) + b; };
			default: return (t, b, c, d) => c * t / d + b;
		}
	}
}
