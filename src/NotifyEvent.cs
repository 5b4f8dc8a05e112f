/*
 * Broadcasts game events, poker hands, coin gains and credit values to every registered listener
 * in registration order, logging each broadcast first.
 */
using System.Collections.Generic;


public class NotifyEvent {

	public enum E_EVENT {
		PLAY_START,
		PLAY_END,
		POKER_PLAY_START,
		POKER_PLAY_END,
		DUP_PLAY_START,
		DUP_PLAY_END,
		DUP_COUNT,
		DUP_WIN,
		DUP_LOSE,
		DUP_EVEN
	};

	public interface INotify {
		void OnGameEvent( E_EVENT evt );
		void OnPokerYaku( YakuTableAccessor.E_YAKU yaku );
		void OnGetCoin( uint get_coin );
		void OnCredit( uint credit );
	};

	List<INotify> notify_list_ = new List<INotify>();

	public NotifyEvent() {
	}

	public void NotifyGameEvent( E_EVENT evt )
	{
		UnityEngine.Debug.Log ("Notify = " + evt);

		// A listener must not add or remove listeners during a broadcast, because changing a List
		// inside foreach throws.
		foreach (INotify n in notify_list_) {
			n.OnGameEvent( evt );
		}
	}

	public void NotifyPokerYaku( YakuTableAccessor.E_YAKU yaku )
	{
		UnityEngine.Debug.Log ("Notify yaku = " + yaku);

		foreach (INotify n in notify_list_) {
			n.OnPokerYaku( yaku );
		}
	}

	public void NotifyGetCoin( uint get_coin )
	{
		UnityEngine.Debug.Log ("Notify get_coin = " + get_coin);

		foreach (INotify n in notify_list_) {
			n.OnGetCoin( get_coin );
		}
	}

	public void NotifyCredit( uint credit )
	{
		UnityEngine.Debug.Log ("Notify credit = " + credit);

		foreach (INotify n in notify_list_) {
			n.OnCredit( credit );
		}
	}

	public void AddNotify( INotify notify )
	{
		// Duplicates are not checked, so a listener added twice is called twice; RemoveNotify
		// removes only the first match.
		notify_list_.Add (notify);
	}

	public void RemoveNotify( INotify notify )
	{
		notify_list_.Remove (notify);
	}
}
