/*
 * Startup mode: Enter resets game data, prepares the alpha mask resource, starts loading sounds in
 * a coroutine, fills the odds board from the hand table, and hides every panel with the canvas
 * off. Execute waits for the sound flag and then moves to Title, and Exit turns the canvas back
 * on.
 */
using UnityEngine ;
using System.Collections ;

namespace GameMain
{
	public class FsmSetup : GameMainController.GameMainFSMBase
	{
		private bool	b_sound_loaded_ ;
		public FsmSetup( GameMainController controller ) : base( controller ) {
			Transition( trSetup ) ;
		}

		public static GameMainController.GameMainFSMBase create( GameMainController controller ) {
			return new FsmSetup( controller ) ;
		}
		
		// private methods

		private void SetupOddBoard() {
			var yaku_table = Singleton<YakuTableAccessor>.Instance ;
			foreach ( string key in yaku_table.Dictionary.Keys ) {
				// Hand table keys are strings holding 1-based ids, so id 1 fills odds row 0.
				int id = CastUtil.GetInt( key ) ;
				YakuTableAccessor.Data data = yaku_table.GetData( id ) ;
				
				View.Odds.SetYakuInfo( id - 1, data.Yaku, data.Point ) ;
			}
		}
		
		IEnumerator SoundLoad( Callback callback ) {
			DaemonLocator<SoundSe>.Instance.LoadSound();
			// Polls once per frame; the callback runs only after the load reports done.
			while(DaemonLocator<SoundSe>.Instance.IsSoundLoaded() == false) {
				yield return null ;
			}
			callback() ;
		}
		
		// state

		private FSMBase.Signal trSetup( FSMBase.Signal signal ) {
			switch ( signal ) {
			case FSMBase.Signal.Enter :
				// Any exception stops the remaining steps and is only logged; if it is thrown
				// before the sound load starts, the flag stays false and Execute keeps waiting.
				try {
				var yaku_table = Singleton<YakuTableAccessor>.Instance ;
				var card_table = Singleton<CardTableAccessor>.Instance ;
				var pose_table = Singleton<PoseTableAccessor>.Instance ;
				var cond_table = Singleton<CondTableAccessor>.Instance ;
				var serif_table = Singleton<SerifTableAccessor>.Instance ;

				Singleton<GameMainData>.Instance.Reset() ;
				Singleton<AlphaBitMaskResource>.Instance.Setup() ;
				CardControl card_control = Singleton<CardControl>.Instance ;
				
				// Cleared before the coroutine starts, so its callback is the only thing that sets
				// it.
				b_sound_loaded_ = false ;
				Controller.StartCoroutine( SoundLoad( () => {
					b_sound_loaded_ = true ;
				}) );

				SetupOddBoard() ;

				View.SetActiveBackground( false ) ;

				View.SetActiveDeck( false ) ;
				View.SetActiveMessageDialog( false ) ;
				View.SetActiveOdds( false ) ;
				View.SetActiveDoubleUp( false ) ;
				View.SetActiveGameOver( false ) ;
				View.SetActiveUI( false ) ;
				View.SetActiveTitle( false ) ;
				View.SetActiveChara( false ) ;

				View.UI.SetDealButtonInteractable( false ) ;

				View.Canvas.enabled = false ;
				}catch( System.Exception e ){Debug.LogError( " -> error " + e ) ;}
				break ;
			case FSMBase.Signal.Execute :
				if( b_sound_loaded_ ) {
					Controller.changeMode( GameMainController.Mode.Title ) ;
				}
				break ;
			case FSMBase.Signal.Exit :
				View.Canvas.enabled = true ;
				break ;
			}
			return signal ;
		}
	}
}
