/*
 * Game-state handler for the double-up prompt. On entry it shows the current winnings in the
 * double-up panel and plays the character's prompt situation. OnYes starts or continues the
 * double-up, increments DupCount and moves to DupDealCard once the dialog has closed. OnNo adds
 * DupBetCoin to TotalCoin and returns to Init. All of this state lives in the GameMainData
 * singleton, where DupCount decides both the character line and whether a new deck is prepared.
 */
using System.Collections;
using UnityEngine;
using static TableAccessor;

namespace GameMain
{
	public class FsmDupChallenge : GameMainController.GameMainFSMBase
	{
		public FsmDupChallenge( GameMainController controller ) : base( controller )
		{
			Transition( new FSMBase.State( trDupChallenge ) );
		}
		
		public static GameMainController.GameMainFSMBase create( GameMainController controller )
		{
			return new FsmDupChallenge( controller );
		}

		private IEnumerator SituationDoubleUp()
		{
			CharaControl.E_SITUATION situation;
			// DupCount is still 0 on the first prompt after a poker win, so that prompt gets its
			// own situation.
			if ( Singleton<GameMainData>.Instance.DupCount == 0 )
			{
				situation = CharaControl.E_SITUATION.SelectFirstDoubleUp;
			}
			else
			{
				situation = CharaControl.E_SITUATION.SelectDoubleUp;
			}

			// The request is retried every frame until SetSituation accepts it by returning true.
			while ( false == CharaCtrl.SetSituation( situation, delegate(){} ) )
			{
				yield return null;
			}
			
			yield return null;
		}

		//
		// 初期状態
		//
		private FSMBase.Signal trDupChallenge( FSMBase.Signal signal )
		{
			switch ( signal )
			{
				case FSMBase.Signal.Enter:
				{
					View.DoubleUp.SetWonCoin( Singleton<GameMainData>.Instance.DupBetCoin );
					View.SetActiveDoubleUp( true );
					
					Controller.StartCoroutine( SituationDoubleUp() );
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

		private void CloseDialog( Callback callback )
		{
			View.SetActiveDoubleUp( false );
			View.UI.SetResultActive( false );
			
			View.MessageDialog.Close(
				delegate()
				{
					callback();
				} );
		}

		public override void OnYes()
		{
			GameMainData data = Singleton<GameMainData>.Instance;

			// First round only: the deck is reset and reshuffled until WatchDraw no longer returns
			// J_00. The deck view then switches to double-up mode with its card buttons disabled.
			if ( data.DupCount == 0 )
			{
				CardControl cctrl = Singleton<CardControl>.Instance;

				// 表が出るまでシャッフル
				do
				{
					cctrl.ResetRound();
					cctrl.Shuffle();
				}
				while ( cctrl.WatchDraw().Id == CardTableAccessor.ID.J_00 );

				Notify.NotifyGameEvent( NotifyEvent.E_EVENT.DUP_PLAY_START );
				Notify.NotifyGameEvent( NotifyEvent.E_EVENT.DUP_COUNT );

				View.Deck.SetDeckMode( GMViewDeck.DeckMode.Dup );
				View.Deck.SetAllCardButtonInteractable( false );
			}
			else if ( Singleton<GameMainData>.Instance.DupResult != DupChecker.E_RESULT.TIE )
			{
				Notify.NotifyGameEvent( NotifyEvent.E_EVENT.DUP_COUNT );
			}

			data.DupCount++;

			CloseDialog(
				delegate()
				{
					Controller.changeMode( GameMainController.Mode.DupDealCard );
				} );
		}

		public override void OnNo()
		{
			GameMainData data = Singleton<GameMainData>.Instance;
			data.TotalCoin += data.DupBetCoin;

			// おかね取得
			Notify.NotifyGetCoin( (uint)data.DupBetCoin );

			Notify.NotifyGameEvent( NotifyEvent.E_EVENT.DUP_PLAY_END );
			Notify.NotifyGameEvent( NotifyEvent.E_EVENT.PLAY_END );

			CloseDialog(
				delegate()
				{
					Controller.changeMode( GameMainController.Mode.Init );
				} );
		}
		
		
		public override void OnCharaTap()
		{
		}

	}
}
