// Stand-in for the iTween tweening library: not the real thing. Only ScaleTo, MoveTo, MoveFrom,
// ValueTo, Stop and Hash, with the seven ease curves the game uses. Each tween is a component on
// its target, run in Update on game time; callbacks go out by SendMessage.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Tweens a target's scale, its position or a plain number over game time. Each launch adds one
/// iTween component to the target. That component waits out its delay and takes its start value on
/// the first frame past it. It then eases toward the goal, sends the onupdate and oncomplete
/// messages named in its arguments, and removes itself.
/// </summary>
public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear,
		easeInBack,
		easeInQuart,
		easeOutQuart,
		easeInOutQuart,
		easeOutBack,
		easeOutExpo,
	}

	enum Kind { Scale, Move, Value }

	Kind kind_;
	Hashtable args_;
	float time_, delay_, elapsed_;
	EaseType ease_;
	bool local_, running_, done_, to_fixed_;
	Vector3 from_, to_;		// Value は x だけ使う

	// ホスト用: 終わっていない、階層上アクティブなトゥイーンの数
	public static int Count {
		get {
			int n = 0;
			foreach ( GameObject go in Host.Objects ) {
				foreach ( iTween tw in go.GetComponents<iTween>() ) {
					if ( !tw.done_ && tw.isActiveAndEnabled ) {
						n++;
					}
				}
			}
			return n;
		}
	}

	/// <summary>
	/// With an odd number of arguments this stub silently drops the last one, whereas iTween logs
	/// an error and returns null.
	/// </summary>
	public static Hashtable Hash( params object[] args )
	{
		Hashtable table = new Hashtable( args.Length / 2 );
		for ( int i = 0; i + 1 < args.Length; i += 2 ) {
			table[args[i]] = args[i + 1];
		}
		return table;
	}

	public static void ScaleTo( GameObject target, Hashtable args ) { Launch( target, args, Kind.Scale ); }

	public static void MoveTo( GameObject target, Hashtable args ) { Launch( target, args, Kind.Move ); }

	// すぐに from の位置へ移し、元の位置へ戻す
	public static void MoveFrom( GameObject target, Hashtable args )
	{
		iTween tw = Launch( target, args, Kind.Move );
		tw.to_ = tw.Current();
		tw.to_fixed_ = true;
		tw.Apply( tw.Goal() );
	}

	public static void ValueTo( GameObject target, Hashtable args ) { Launch( target, args, Kind.Value ); }

	// その物のトゥイーンをコールバック無しで止める
	public static void Stop( GameObject target )
	{
		foreach ( iTween tw in target.GetComponents<iTween>() ) {
			tw.done_ = true;
			Destroy( tw );
		}
	}

	static iTween Launch( GameObject target, Hashtable args, Kind kind )
	{
		iTween tw = target.AddComponent<iTween>();
		tw.kind_ = kind;
		tw.args_ = new Hashtable( args, StringComparer.OrdinalIgnoreCase );
		tw.time_ = tw.Float( "time", 1.0f );
		tw.delay_ = tw.Float( "delay", 0.0f );
		tw.local_ = tw.args_["islocal"] is bool && (bool)tw.args_["islocal"];
		object ease = tw.args_["easetype"];
		tw.ease_ = ease is string ? (EaseType)Enum.Parse( typeof( EaseType ), (string)ease, true )
			: ease != null ? (EaseType)ease : EaseType.easeOutExpo;
		return tw;
	}

	float Float( string key, float value )
	{
		return args_.ContainsKey( key ) ? Convert.ToSingle( args_[key] ) : value;
	}

	Vector3 Current()
	{
		switch ( kind_ ) {
		case Kind.Scale: return transform.localScale;
		case Kind.Move: return local_ ? transform.localPosition : transform.position;
		default: return new Vector3( Float( "from", 0.0f ), 0.0f );
		}
	}

	// 行き先: position があればそれ、x / y / z はその軸だけ
	Vector3 Goal()
	{
		if ( kind_ == Kind.Value ) {
			return new Vector3( Float( "to", 0.0f ), 0.0f );
		}
		Vector3 v = Current();
		if ( kind_ == Kind.Move && args_["position"] is Vector3 ) {
			v = (Vector3)args_["position"];
		}
		v.x = Float( "x", v.x );
		v.y = Float( "y", v.y );
		v.z = Float( "z", v.z );
		return v;
	}

	void Apply( Vector3 v )
	{
		if ( kind_ == Kind.Scale ) {
			transform.localScale = v;
		} else if ( kind_ == Kind.Move && local_ ) {
			transform.localPosition = v;
		} else if ( kind_ == Kind.Move ) {
			transform.position = v;
		}
	}

	void Update()
	{
		if ( done_ ) {
			return;
		}
		elapsed_ += Time.deltaTime;
		if ( elapsed_ < delay_ ) {
			return;
		}
		if ( !running_ ) {
			running_ = true;
			from_ = Current();
			if ( !to_fixed_ ) {
				to_ = Goal();
			}
		}
		float t = time_ > 0.0f ? Mathf.Clamp01( ( elapsed_ - delay_ ) / time_ ) : 1.0f;
		Vector3 v = t < 1.0f ? from_ + ( to_ - from_ ) * Ease( ease_, t ) : to_;
		Apply( v );
		Send( "onupdate", kind_ == Kind.Value ? (object)v.x : null );
		if ( t >= 1.0f ) {
			done_ = true;
			Send( "oncomplete", args_["oncompleteparams"] );
			Destroy( this );
		}
	}

	void Send( string key, object value )
	{
		string method = args_[key] as string;
		if ( method != null ) {
			object target = args_[key + "target"];
			GameObject go = target == null ? gameObject : (GameObject)target;
			if ( go != null ) {
				go.SendMessage( method, value, SendMessageOptions.DontRequireReceiver );
			}
		}
	}

	// 標準のイージング曲線 (t: 0..1)
	static float Ease( EaseType ease, float t )
	{
		const float s = 1.70158f;
		float u = t - 1.0f;
		switch ( ease ) {
		case EaseType.easeInBack: return t * t * ( ( s + 1.0f ) * t - s );
		case EaseType.easeInQuart: return t * t * t * t;
		case EaseType.easeOutQuart: return 1.0f - u * u * u * u;
		case EaseType.easeInOutQuart: return t < 0.5f ? 8.0f * t * t * t * t : 1.0f - 8.0f * u * u * u * u;
		case EaseType.easeOutBack: return u * u * ( ( s + 1.0f ) * u + s ) + 1.0f;
		case EaseType.easeOutExpo: return 1.0f - Mathf.Pow( 2.0f, -10.0f * t );
		default: return t;
		}
	}
}
