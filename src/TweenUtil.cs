/*
 * Each helper starts one iTween on a GameObject and sends its callbacks to a new Receiver child,
 * whose OnTweenComplete runs the caller's callback and then destroys the receiver.
 * SetCanvasGroupAlphaTween builds on SetValueTween; the two move helpers use a receiver for
 * completion only.
 */
using UnityEngine;

/// <summary>
/// iTween の簡易呼び出し。iTween はコールバックをメソッド名で送るので、
/// トゥイーンごとに対象の子に受け手(Receiver)を作り、そこへ送らせる
/// </summary>
public static class TweenUtil
{
	class Receiver : MonoBehaviour
	{
		/// <summary>
		/// Either callback may be null; the handlers check before calling.
		/// </summary>
		Callback<float> on_update_ = null;
		Callback on_complete_ = null;

		public void Setup( Callback<float> on_update, Callback on_complete )
		{
			on_update_ = on_update;
			on_complete_ = on_complete;
		}

		/// <summary>
		/// Reached by name through iTween's onupdate message, carrying the current value.
		/// </summary>
		void OnTweenUpdate( float value )
		{
			if ( on_update_ != null ) {
				on_update_( value );
			}
		}

		void OnTweenComplete()
		{
			if ( on_complete_ != null ) {
				on_complete_();
			}
			// The receiver removes itself after one completion, so every tween gets its own.
			Destroy( gameObject );
		}
	}

	static GameObject CreateReceiver( GameObject gm, Callback<float> on_update, Callback on_complete )
	{
		GameObject receiver = new GameObject( "TweenReceiver" );
		// Parented under the tweened object, so destroying that object also removes the receiver.
		receiver.transform.SetParent( gm.transform, false );
		receiver.AddComponent<Receiver>().Setup( on_update, on_complete );
		return receiver;
	}

	// CanvasGroup の alpha を from から to へ(無ければ CanvasGroup を付ける)
	public static void SetCanvasGroupAlphaTween( GameObject gm, float from, float to, float delay, float time, iTween.EaseType ease, Callback callback = null )
	{
		CanvasGroup group = gm.GetComponent<CanvasGroup>();
		if ( group == null ) {
			group = gm.AddComponent<CanvasGroup>();
		}
		// Alpha jumps to from at once, so it holds that value through any delay before the tween
		// starts.
		group.alpha = from;
		SetValueTween( gm, from, to, delay, time, ease,
			( float value ) => { group.alpha = value; },
			() => {
				// Writes the exact end value before the caller's callback runs.
				group.alpha = to;
				if ( callback != null ) {
					callback();
				}
			} );
	}

	// 現在のローカル位置から to へ
	public static void SetToPosTween( GameObject gm, Vector3 to, float delay, float time, iTween.EaseType ease, Callback callback )
	{
		// islocal makes position a local position; the receiver here serves only as the oncomplete
		// target.
		iTween.MoveTo( gm, iTween.Hash( "position", to, "islocal", true, "delay", delay, "time", time, "easetype", ease,
			"oncomplete", "OnTweenComplete", "oncompletetarget", CreateReceiver( gm, null, callback ) ) );
	}

	// ローカル位置 from から現在の位置へ
	public static void SetFromPosTween( GameObject gm, Vector3 from, float delay, float time, iTween.EaseType ease, Callback callback )
	{
		// MoveFrom puts the object at from and moves it back to where it was.
		iTween.MoveFrom( gm, iTween.Hash( "position", from, "islocal", true, "delay", delay, "time", time, "easetype", ease,
			"oncomplete", "OnTweenComplete", "oncompletetarget", CreateReceiver( gm, null, callback ) ) );
	}

	// from から to へ変わる値を毎フレーム onUpdate へ渡す
	public static void SetValueTween( GameObject gm, float from, float to, float delay, float time, iTween.EaseType ease, Callback<float> onUpdate, Callback onComplete )
	{
		GameObject receiver = CreateReceiver( gm, onUpdate, onComplete );
		// Both the update and the completion targets are the receiver, so iTween sends those
		// messages to it instead of to gm.
		iTween.ValueTo( gm, iTween.Hash( "from", from, "to", to, "delay", delay, "time", time, "easetype", ease,
			"onupdate", "OnTweenUpdate", "onupdatetarget", receiver,
			"oncomplete", "OnTweenComplete", "oncompletetarget", receiver ) );
	}
}
