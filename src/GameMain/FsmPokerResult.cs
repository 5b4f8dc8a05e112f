/*
 * Scores the final poker hand on entry and then routes the game. YakuChecker judges all HandNum_g
 * cards. When a hand rank is found, the double-up stake becomes BetCoin times its Point, the rank
 * event is sent, its odds row is highlighted and the result UI shows a win. The coroutine then
 * plays the matching reaction. After its callback and a one-second pause, it changes to
 * DupChallenge, Init or GameOver.
 */
using System.Collections;
using UnityEngine;
using static TableAccessor;

namespace GameMain
{
	public class FsmPokerResult : GameMainController.GameMainFSMBase
	{
		private YakuChecker.Yaku yaku_;

		public FsmPokerResult( GameMainController controller ) : base( controller )
		{
			Transition( new FSMBase.State( trPokerResult ) );
		}
		
		public static GameMainController.GameMainFSMBase create( GameMainController controller )
		{
			return new FsmPokerResult( controller );
		}

		//
		// 役が成立
		//
		private FSMBase.Signal trPokerResult( FSMBase.Signal signal )
		{
			GameMainData gdata = Singleton<GameMainData>.Instance;

			switch ( signal )
			{
				case FSMBase.Signal.Enter:
				{
					// 判定
					YakuChecker checker = new YakuChecker();
					checker.Reset();

					CardControl cctrl = Singleton<CardControl>.Instance;
					for ( uint i = 0; i < CardControl.HandNum_g; i++ )
					{
						checker.AddCard( cctrl.HandCard( i ) );
					}
					yaku_ = checker.CheckYaku();

					GMViewUI.E_RESULT ui_result;
					if ( yaku_.Data != null )
					{
						// For example, a bet of 10 with a Point of 5 gives a stake of 50; nothing
						// is added to TotalCoin here.
						gdata.DupBetCoin = gdata.BetCoin * yaku_.Data.Point;
						Notify.NotifyPokerYaku( (YakuTableAccessor.E_YAKU)yaku_.Data.Id );
						// Yaku Id n highlights odds row n - 1.
						View.Odds.SetHighlightOdds( yaku_.Data.Id - 1, true );

						ui_result = GMViewUI.E_RESULT.WIN;
					}
					else
					{
						ui_result = GMViewUI.E_RESULT.LOSE;
					}
					View.UI.SetResult( ui_result );

					Controller.StartCoroutine( _PokerResult(
						delegate()
						{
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

		private IEnumerator _PokerResult( Callback callback )
		{
			Notify.NotifyGameEvent( NotifyEvent.E_EVENT.POKER_PLAY_END );

			GameMainData gdata = Singleton<GameMainData>.Instance;

			// Idle means undecided. Each SetSituation callback sets the next mode, and the loop
			// below waits until one of them has.
			GameMainController.Mode mode = GameMainController.Mode.Idle;
			if ( yaku_.Data != null )
			{
				// 未判定WIN、リアクションして確認ダイアログ出す
				PlaySe( SoundSe.Id.win1 );
				yield return new WaitForSeconds( 2.0f );
				
				while ( false == CharaCtrl.SetSituation(
					CharaControl.E_SITUATION.YakuSuccess,
					delegate()
					{
						mode = GameMainController.Mode.DupChallenge;
					} ) )
				{
					yield return null;
				}
			}
			else
			{
				// With no rank, the remaining coins decide between a new hand and game over. The
				// pause before PLAY_END is 0.3 s for a new hand and 1 s for game over.
				if ( 0 < gdata.TotalCoin )
				{
					yield return new WaitForSeconds( 0.3f );
					Notify.NotifyGameEvent( NotifyEvent.E_EVENT.PLAY_END );
					
					while ( false == CharaCtrl.SetSituation(
						CharaControl.E_SITUATION.YakuFail,
						delegate()
						{
							mode = GameMainController.Mode.Init;
						} ) )
					{
						yield return null;
					}
				}
				else
				{
					yield return new WaitForSeconds( 1.0f );
					Notify.NotifyGameEvent( NotifyEvent.E_EVENT.PLAY_END );
					
					while ( false == CharaCtrl.SetSituation(
						CharaControl.E_SITUATION.YakuFail,
						delegate()
						{
							mode = GameMainController.Mode.GameOver;
						} ) )
					{
						yield return null;
					}
				}
			}

			while ( GameMainController.Mode.Idle == mode )
			{
				yield return null;
			}
			
			// 少し時間を開ける
			yield return new WaitForSeconds( 1.0f );

			// もう一度チャレンジしますか
			Controller.changeMode( mode );

			callback();
		}
	}
}
