/*
 * Betting mode. Enter starts from the previous bet capped to the coins held, or from the minimum
 * when there was none. The up and down buttons change it one coin at a time through
 * UpdateBetButton, and OnDeal takes the bet from the coin total, saves both to GameMainData and
 * switches to dealing. total_coin_ and bet_coin_ are the working copies these handlers share.
 */
using UnityEngine ;

namespace GameMain
{
	public class FsmBet : GameMainController.GameMainFSMBase
	{
		private int	total_coin_ ;
		private int bet_coin_ ;

		private const int btn1_g = 1 ;
		
		public FsmBet( GameMainController controller ) : base( controller ) {
			Notify.NotifyCredit( ( uint )Singleton<GameMainData>
			                                 .Instance.TotalCoin ) ;
			Transition( trBet ) ;
		}

		public static GameMainController.GameMainFSMBase create( GameMainController controller ) {
			return new FsmBet( controller ) ;
		}

		// private methods
		private void UpdateBetButton( int dcoin ) {
			// Clamps in order: below the minimum, above the maximum, then above the coins held.
			// With minimum 1, maximum 10 and 4 coins, a bet of 4 plus 1 becomes 4 again, and the
			// up button turns off because the bet equals the coins held.
			int coin = bet_coin_ + dcoin ;

			GameMainData game_data = Singleton<GameMainData>.Instance ;

			if ( coin < game_data.MinBetCoin ) {
				coin = game_data.MinBetCoin ;
			} else if ( coin > game_data.MaxBetCoin ) {
				coin = game_data.MaxBetCoin ;
			} else if ( total_coin_ < coin ) {
				coin = total_coin_ ;
			}
			bet_coin_ = coin ;
			
			// Down is disabled at the minimum or below one coin; up is disabled at the maximum or
			// when the whole total is bet.
			bool btn_up   = true ;
			bool btn_down = true ;
			if ( coin == game_data.MinBetCoin ) {
				btn_down = false ;
			} else if ( coin < 1 ) {
				btn_down = false ;
			}

			if ( coin == game_data.MaxBetCoin ) {
				btn_up = false ;
			} else if ( coin == total_coin_ ) {
				btn_up = false ;
			}

			View.UI.SetUpButtonInteractable( btn_up ) ;
			View.UI.SetDownButtonInteractable( btn_down ) ;
			View.Odds.SetBetCoin( bet_coin_ ) ;
			View.UI.SelectBetCoin = bet_coin_ ;
		}

		// state

		private FSMBase.Signal trBet( FSMBase.Signal signal ) {
			switch ( signal ) {
			case FSMBase.Signal.Enter :
			{
				GameMainData game_data = Singleton<GameMainData>.Instance ;
				total_coin_ = game_data.TotalCoin ;
				if ( game_data.BetCoin > 0 ) {
					if ( game_data.BetCoin < total_coin_ ) {
						bet_coin_ = game_data.BetCoin ;
					} else {
						bet_coin_ = total_coin_ ;
					}
				} else {
					bet_coin_ = game_data.MinBetCoin ;
				}
				
				View.UI.SetBetButtonActive( true ) ;
				UpdateBetButton( 0 ) ;

				View.UI.SetDealButtonActive( true ) ;
				View.UI.SetDealButtonInteractable( true ) ;
				
				break ;
			}
			case FSMBase.Signal.Execute :
				break ;
			case FSMBase.Signal.Exit :
				View.UI.SetBetButtonActive( false ) ;
				View.UI.SetDealButtonInteractable( false ) ;
				break ;
			}
			return signal ;
		}

		public override void OnBetUp() {
			PlaySe( SoundSe.Id.bet_button_up ) ;
			UpdateBetButton( 1 ) ;
		}
		
		public override void OnBetDown() {
			PlaySe( SoundSe.Id.bet_button_down ) ;
			UpdateBetButton( -1 ) ;
		}

		public override void OnDeal() {
			GameMainData game_data = Singleton<GameMainData>.Instance ;

			// Coins are deducted only here, so moving the bet up and down never touches the stored
			// total.
			total_coin_			-= bet_coin_ ;
			game_data.TotalCoin	 = total_coin_ ;
			game_data.BetCoin	 = bet_coin_ ;
			View.UI.TotalCoin	 = total_coin_ ;
			
			Notify.NotifyGameEvent( NotifyEvent.E_EVENT.PLAY_START ) ;

			PlaySe( SoundSe.Id.button_on_1 ) ;
			Controller.changeMode( GameMainController.Mode.PokerDealCard ) ;
		}

		public override void OnExit() {
		}
	}
}
