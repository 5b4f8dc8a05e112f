/*
 * Starts a poker hand. The constructor sends POKER_PLAY_START and waits in trBeforeDealCard while
 * the character plays a deal situation. When that situation's callback fires, trDealCard shuffles,
 * draws HandNum_g cards into the hand, hides the result UI and starts the deal animation. When the
 * animation is done, the mode switches to PokerSelectCard.
 */
using System.Collections;
using UnityEngine;
using static TableAccessor;

namespace GameMain
{
	public class FsmPokerDealCard : GameMainController.GameMainFSMBase
	{
		private int count_;

		public FsmPokerDealCard( GameMainController controller ) : base( controller )
		{
			Notify.NotifyGameEvent( NotifyEvent.E_EVENT.POKER_PLAY_START );

			Transition( new FSMBase.State( trBeforeDealCard ) );
		}

		public static GameMainController.GameMainFSMBase create( GameMainController controller )
		{
			return new FsmPokerDealCard( controller );
		}

		//
		// カードを配る状態にする
		//
		private FSMBase.Signal trDealCard( FSMBase.Signal signal )
		{
			switch ( signal )
			{
				case FSMBase.Signal.Enter:
				{
					// はじめからカードがあるとすれば本来ここでカードを捨てる
					CardControl cctrl = Singleton<CardControl>.Instance;
					cctrl.Shuffle();
					
					for ( int i = 0; i < CardControl.HandNum_g; i++ )
					{
						cctrl.AddHandCard( cctrl.Draw() );
					}

					View.UI.SetResultActive( false );
					
					Controller.StartCoroutine( _DealCard(
						delegate()
						{
							Controller.changeMode( GameMainController.Mode.PokerSelectCard );
						} ) );
				}
				break;

				case FSMBase.Signal.Execute:
				{
				}
				break;

				case FSMBase.Signal.Exit:
				{
				}
				break;
			}
			return signal;
		}
		
		//
		// シャッフルしているようなカード配り
		//
		private IEnumerator _DealCard( Callback callback )
		{
			// Cards slide in face down, one every fifth of a second. Deal callbacks are not
			// counted, so a fixed half-second wait below covers their movement.
			for ( uint i = 0; i < CardControl.HandNum_g; i++ )
			{
				View.Deck.SetCardKind( i, CardTableAccessor.ID.Back );
				View.Deck.SetCardActive( i, true );
				PlaySe( SoundSe.Id.card_deal3 );
				View.Deck.AnimDealCard( i, delegate(){} );

				yield return new WaitForSeconds( 1.0f / 5.0f );
			}

			// 移動終わりを待つ
			yield return new WaitForSeconds( 1.0f / 2.0f );

			int block_cnt = 0;
			CardControl cctrl = Singleton<CardControl>.Instance;
			// All slots flip at once, and the counter waits for every flip before the mode
			// changes.
			for ( uint i = 0; i < CardControl.HandNum_g; i++ )
			{
				View.Deck.AnimOpenCard( i, cctrl.HandCard( i ).Id, delegate(){ block_cnt--; } );
				block_cnt++;
			}

			while ( 0 < block_cnt )
			{
				yield return null;
			}

			callback();
		}

		private FSMBase.Signal trBeforeDealCard( FSMBase.Signal signal )
		{
			switch ( signal )
			{
				case FSMBase.Signal.Enter:
				{
					Controller.StartCoroutine( SituationDeal() );
				}
				break;

				case FSMBase.Signal.Execute:
				{
				}
				break;

				case FSMBase.Signal.Exit:
				{
				}
				break;
			}
			return signal;
		}
		
		private IEnumerator SituationDeal()
		{
			CharaControl.E_SITUATION situation;
			// A PlayCount of 1 marks the first hand, which gets its own deal situation.
			if ( Singleton<GameMainData>.Instance.PlayCount == 1 )
			{
				situation = CharaControl.E_SITUATION.DealFirst;
			}
			else
			{
				situation = CharaControl.E_SITUATION.Deal;
			}
			
			// The callback moves to trDealCard, so dealing starts only when SetSituation invokes
			// it.
			while ( false == CharaCtrl.SetSituation( situation, delegate(){ Transition( new FSMBase.State( trDealCard ) ); } ) )
			{
				yield return null;
			}
			
			yield return null;
		}

	}
}
