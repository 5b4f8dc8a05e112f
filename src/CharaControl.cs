/*
 * Shows character dialogue for a game situation. SetSituation picks a weighted-random line id from
 * the situation's row in the condition table, and SetSerif shows that line's pose and then a
 * message dialog. change_count_ marks a line as in progress from SetSerif until the dialog's close
 * runs RunCallback, which calls the stored callback, lowers the count and resets the situation to
 * None. SetNotify must supply the character view and dialog before the first SetSituation.
 */
using System.Collections.Generic ;
using GameMain ;

public class CharaControl
{
	public enum E_SITUATION
	{
		None = 0,
		Run,
		DealFirst,
		Deal,
		NoHold,
		Hold,
		YakuFail,
		YakuSuccess,
		SelectFirstDoubleUp,
		SelectDoubleUp,
		HighOrLow,
		DupFail,
		DupSuccess,
		GameOver,
		CREDIT1000,
		CREDIT5000,
		CREDIT10000,
		CREDIT25000,
		CREDIT50000,
		CREDIT100000,
		Tap,
	} ;

	private E_SITUATION	situation_ ;
	private int			change_count_ ;

	private GMViewChara			chara_image_ ;
	private GMViewMessageDialog	dialog_ ;

	private Callback			callback_ ;

	public CharaControl() {
		change_count_ = 0 ;
		callback_ = null ;
	}
	
	/// <summary>
	/// Returns false and does nothing while a previous line is still showing, so callers retry
	/// until it accepts.
	/// </summary>
	public bool SetSituation( E_SITUATION situation, Callback callback ) {
		if ( change_count_ > 0 ) {
			return false ;
		}

		UnityEngine.Debug.Log( "cond_id = " + situation ) ;

		var cond_table = Singleton<CondTableAccessor>.Instance ;
		int cond = ( int )situation ;
		if ( cond_table.IsContainsKey( cond ) ) {
			CondTableAccessor.Data data = cond_table.GetData( cond ) ;
			List<int> serif = data.SerifList ;
			
			int total = 0 ;
			foreach ( int w in serif ) {
				total += w ;
			}

			int rnd = UnityEngine.Random.Range( 0, total ) ;
			
			// Line ids are the 1-based positions in SerifList, and each weight is that line's
			// share of the roll; with weights 3, 0, 2 the total is 5, and a roll of 4 goes 4-3=1,
			// skips the zero, then 1-2=-1, picking id 3.
			int serif_id = 0 ;
			foreach ( int w in serif ) {
				++serif_id ;
				if ( w <= 0 ) {
					continue ;
				}
				rnd -= w ;
				if ( rnd < 0 ) {
					break ;
				}
			}

			SetSerif( serif_id, callback ) ;

			situation_ = situation ;
		} else {
			UnityEngine.Debug.LogError( "Unknown Situation = " + situation ) ;
		}

		return true ;
	}

	public bool IsChange {
		get {
			return change_count_ > 0 ;
		}
	}

	public E_SITUATION Situation {
		get {
			return situation_ ;
		}
	}

	public void SetNotify( GMViewChara chara_image, GMViewMessageDialog dialog ) {
		chara_image_ = chara_image ;
		dialog_      = dialog ;
	}
	
	private void RunCallback() {
		if ( callback_ != null ) {
			callback_() ;
			callback_ = null ;
		}

		--change_count_ ;
		
		UnityEngine.Debug.Log( situation_ + "  change_count:" + change_count_ ) ;

		situation_ = E_SITUATION.None ;
	}

	private void SetSerif( int serif_id, Callback callback ) {
		++change_count_ ;

		callback_ = callback ;

		var serif_table = Singleton<SerifTableAccessor>.Instance ;
		if ( serif_table.IsContainsKey( serif_id ) ) {
			SerifTableAccessor.Data dat = serif_table.GetData( serif_id ) ;
			// The dialog opens only after Display calls back, and RunCallback runs only when that
			// dialog reports it is done; any E_TYPE not listed falls back to a plain message.
			chara_image_.Display( dat.Pose, () => {
				GMViewMessageDialog.DialogType dtype ;
				switch ( dat.Type ) {
				default :
				case SerifTableAccessor.E_TYPE.normal :
					dtype = GMViewMessageDialog.DialogType.MESSAGE ;
					break ;
				case SerifTableAccessor.E_TYPE.select_yes_no :
					dtype = GMViewMessageDialog.DialogType.YES_NO ;
					break ;
				case SerifTableAccessor.E_TYPE.select_high_low :
					dtype = GMViewMessageDialog.DialogType.HIGH_LOW ;
					break ;
				}

				dialog_.OpenMessage( dtype, dat.Serif,
				() => {
					RunCallback() ;
				} ) ;
			}, 0.25f ) ;

		} else {
			UnityEngine.Debug.LogError( "Unknown Situation Id: " + serif_id ) ;
			// An unknown line id still finishes the cycle, so the count drops back and the
			// caller's callback runs.
			RunCallback() ;
		}
	}
}
