/*
 * Round-start mode. The first construction, while PlayCount is zero, opens with the character's
 * Run line and moves to trInit only afterwards; later ones go straight to trInit. trInit clears
 * double-up state and the round, refreshes the coin display and panels, and moves to Bet on its
 * first Execute.
 */
using UnityEngine ;

namespace GameMain
{
	public class FsmInit : GameMainController.GameMainFSMBase
	{
		public FsmInit( GameMainController controller ) : base( controller ) {
			GameMainData game_data = Singleton<GameMainData>.Instance ;
			if ( game_data.PlayCount == 0 ) {
				Transition( trBeforeInit ) ;
			} else {
				Transition( trInit ) ;
			}
			// Counted after the check, so only the very first construction sees zero.
			game_data.IncPlayCount() ;
		}

		public static GameMainController.GameMainFSMBase create( GameMainController controller ) {
			return new FsmInit( controller ) ;
		}

		// state

		private FSMBase.Signal trInit( FSMBase.Signal signal ) {
			switch ( signal ) {
			case FSMBase.Signal.Enter :
				GameMainData game_data = Singleton<GameMainData>.Instance ;
				game_data.DupBetCoin	= 0 ;
				game_data.DupCount		= 0 ;
				Singleton<CardControl>.Instance.ResetRound() ;

				View.UI.TotalCoin = game_data.TotalCoin ;
				View.UI.SetResultActive( false ) ;
				View.Odds.ResetHighlightOdds() ;
				View.Deck.SetDeckMode( GMViewDeck.DeckMode.Poker ) ;
				break ;
			case FSMBase.Signal.Execute :
				Controller.changeMode( GameMainController.Mode.Bet ) ;
				break ;
			case FSMBase.Signal.Exit :
				break ;
			}
			return signal ;
		}
		
		private FSMBase.Signal trBeforeInit( FSMBase.Signal signal ) {
			switch ( signal ) {
			case FSMBase.Signal.Enter :
				CharaCtrl.SetSituation(
				  CharaControl.E_SITUATION.Run,
				  () => {
				    // This callback runs when the line's dialog closes, so trInit waits for the
				    // player to dismiss the line.
				    Transition( trInit ) ;
				} ) ;
				break ;
			case FSMBase.Signal.Execute :
				break ;
			case FSMBase.Signal.Exit :
				break ;
			}
			return signal ;
		}
	}
}
