// Working replacement for GoKit's tween properties (not to be had from any registry here), written from the scripts'
// calls: each prepares from its target when its tween starts, then sets the eased value on every tick.
using System.Reflection;
using UnityEngine;

public abstract class AbstractTweenProperty
{
	protected bool _isRelative;
	protected GoTween _ownerTween;
	protected System.Func<float, float, float, float, float> _easeFunction;

	public AbstractTweenProperty(bool isRelative = false) { _isRelative = isRelative; }

	internal void init(GoTween owner)
	{
		_ownerTween = owner;
		_easeFunction = owner.easeFunction;
	}

	public virtual void prepareForUse() { }

	public abstract void tick(float totalElapsedTime);

	/// <summary>
	/// Equality is by type alone here, so a world and a local PositionTweenProperty match and
	/// addTweenProperty keeps only the first; GoKit's position property also compares
	/// useLocalPosition.
	/// </summary>
	public override bool Equals(object obj) { return obj != null && obj.GetType() == GetType(); }

	public override int GetHashCode() { return GetType().GetHashCode(); }
}

public abstract class AbstractVector3TweenProperty : AbstractTweenProperty
{
	protected Transform _target;
	protected Vector3 _originalEndValue, _startValue, _endValue, _diffValue;

	public AbstractVector3TweenProperty(Vector3 endValue, bool isRelative = false) : base(isRelative) { _originalEndValue = endValue; }

	// A relative end value is the change itself.
	public override void prepareForUse() { _diffValue = _isRelative && !_ownerTween.isFrom ? _endValue : _endValue - _startValue; }

	protected Vector3 easedValue(float totalElapsedTime)
	{
		return GoTweenUtils.unclampedVector3Lerp(_startValue, _diffValue, _easeFunction(totalElapsedTime, 0, 1, _ownerTween.duration));
	}
}

public class PositionTweenProperty : AbstractVector3TweenProperty
{
	public bool useLocalPosition { get; private set; }

	public PositionTweenProperty(Vector3 endValue, bool isRelative = false, bool useLocalPosition = false) : base(endValue, isRelative)
	{
		this.useLocalPosition = useLocalPosition;
	}

	public override void prepareForUse()
	{
		_target = _ownerTween.target as Transform;
		_endValue = _originalEndValue;
		_startValue = useLocalPosition ? _target.localPosition : _target.position;
		base.prepareForUse();
	}

	public override void tick(float totalElapsedTime)
	{
		if (useLocalPosition)
			_target.localPosition = easedValue(totalElapsedTime);
		else
			_target.position = easedValue(totalElapsedTime);
	}
}

// Named by the scripts' Equals only.
public class PositionPathTweenProperty
{
	public bool useLocalPosition { get; private set; }
}

// Tweens the Euler angles, so 1800 degrees makes five turns.
public class RotationTweenProperty : AbstractVector3TweenProperty
{
	public RotationTweenProperty(Vector3 endValue, bool isRelative = false) : base(endValue, isRelative) { }

	public override void prepareForUse()
	{
		_target = _ownerTween.target as Transform;
		_endValue = _originalEndValue;
		_startValue = _target.eulerAngles;
		base.prepareForUse();
	}

	public override void tick(float totalElapsedTime) { _target.eulerAngles = easedValue(totalElapsedTime); }
}

public class LocalRotationTweenProperty : AbstractTweenProperty
{
	Transform _target;
	Quaternion _startValue, _endValue;

	public LocalRotationTweenProperty(Quaternion endValue, bool isRelative = false) : base(isRelative) { _endValue = endValue; }

	public override void prepareForUse()
	{
		_target = _ownerTween.target as Transform;
		_startValue = _target.localRotation;
		if (_isRelative)
			_endValue = _startValue * _endValue;
	}

	// Blends the two rotations the short way round and normalizes the result.
	public override void tick(float totalElapsedTime)
	{
		float t = _easeFunction(totalElapsedTime, 0, 1, _ownerTween.duration), u = 1 - t;
		var e = _endValue;
		if (_startValue.x * e.x + _startValue.y * e.y + _startValue.z * e.z + _startValue.w * e.w < 0)
			t = -t;
		var q = new Quaternion(u * _startValue.x + t * e.x, u * _startValue.y + t * e.y, u * _startValue.z + t * e.z, u * _startValue.w + t * e.w);
		float m = (float)System.Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
		_target.localRotation = new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
	}
}

// A float property or field of the target, found by name.
public class FloatTweenProperty : AbstractTweenProperty
{
	readonly string _name;
	readonly float _endValue;
	float _startValue;
	FieldInfo _field;
	PropertyInfo _property;

	public FloatTweenProperty(string propertyName, float endValue) { _name = propertyName; _endValue = endValue; }

	public override void prepareForUse()
	{
		_field = _ownerTween.target.GetType().GetField(_name);
		_property = _ownerTween.target.GetType().GetProperty(_name);
		_startValue = (float)(_field != null ? _field.GetValue(_ownerTween.target) : _property.GetValue(_ownerTween.target));
	}

	public override void tick(float totalElapsedTime)
	{
		object value = _easeFunction(totalElapsedTime, _startValue, _endValue - _startValue, _ownerTween.duration);
		if (_field != null)
			_field.SetValue(_ownerTween.target, value);
		else
			_property.SetValue(_ownerTween.target, value);
	}
}
