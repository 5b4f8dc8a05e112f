/*
 * Settles one double-up round from GameMainData.DupResult. A win doubles DupBetCoin, a loss clears
 * it and a tie keeps it, each with its own event and character reaction. After a one-second pause,
 * a win or tie either offers another challenge or, once DupMaxCount_g rounds are reached, moves to
 * a payout state that adds the stake to TotalCoin. A loss ends play. InitGame sends the end
 * events, then goes to Init while coins remain and to GameOver otherwise.
 */
using System.Collections;
using UnityEngine;
using static TableAccessor;

namespace GameMain
{
	public class FsmDupResult : GameMainController.GameMainFSMBase
	{
		private int count_;

		public FsmDupResult( GameMainController controller ) : base( controller )
		{
			Transition( new FSMBase.State( trDupResult ) );
		}
		
		public static GameMainController.GameMainFSMBase create( GameMainController controller )
		{
			return new FsmDupResult( controller );
		}
		
		
		private void StartResult()
		{
			Transition( new FSMBase.State( trDupResultDialog ) );
		}

		private void NextGame()
		{
			GameMainData gdata = Singleton<GameMainData>.Instance;

			//  8回(円)目でリザルト画面に移る
	 		if ( gdata.DupCount < GameMainData.DupMaxCount_g )
			{
			// ダブルアップチャレンジを選択させる
				Controller.changeMode( GameMainController.Mode.DupChallenge );
			}
			else
			{
				StartResult();
			}
		}

		private IEnumerator _DupResult( Callback callback )
		{
			GameMainData gdata = Singleton<GameMainData>.Instance;

			yield return null;

			// Cleared by the reaction's callback, or at once for a tie, which has no reaction to
			// wait for.
			bool block = true;
			
			// リアクション
			switch ( gdata.DupResult )
			{
				case DupChecker.E_RESULT.WIN:
				{
					// For example, a stake of 40 becomes 80; coins only reach TotalCoin on payout
					// or when the player declines.
					gdata.DupBetCoin *= 2;

					Notify.NotifyGameEvent( NotifyEvent.E_EVENT.DUP_WIN );

					while ( false == CharaCtrl.SetSituation(
						CharaControl.E_SITUATION.DupSuccess,
						delegate()
						{
							block = false;
						} ) )
					{
						yield return null;
					}
				}
				break;
				
				case DupChecker.E_RESULT.LOSE:
				{
					// The stake is lost, and InitGame later chooses Init or GameOver from
					// TotalCoin alone.
					gdata.DupBetCoin = 0;
					
					Notify.NotifyGameEvent( NotifyEvent.E_EVENT.DUP_LOSE );

					while ( false == CharaCtrl.SetSituation(
						CharaControl.E_SITUATION.DupFail,
						delegate()
						{
							block = false;
						} ) )
					{
						yield return null;
					}
				}
				break;

				case DupChecker.E_RESULT.TIE:
				default:
				{
					Notify.NotifyGameEvent( NotifyEvent.E_EVENT.DUP_EVEN );

					block = false;
				}
				break;				
			}
			
			while ( block )
			{
				yield return null;
			}

			yield return new WaitForSeconds( 1.0f );

			switch ( gdata.DupResult )
			{
				case DupChecker.E_RESULT.WIN:
				{
					// 次の試行
					NextGame();
				}
				break;
				
				case DupChecker.E_RESULT.LOSE:
				{
					// ゲーム終了
					InitGame();
				}
				break;

				case DupChecker.E_RESULT.TIE:
				default:
				{
					NextGame();
				}
				break;
			}
		}

		private IEnumerator _DupResultDialog()
		{
			GameMainData gdata = Singleton<GameMainData>.Instance;

			// Pays out the accumulated double-up stake after the last allowed round.
			gdata.TotalCoin += gdata.DupBetCoin;

			// おかね取得
			Notify.NotifyGetCoin( (uint)gdata.DupBetCoin );

			yield return new WaitForSeconds( 1.0f );

			InitGame();
		}

		private void InitGame()
		{
			Notify.NotifyGameEvent( NotifyEvent.E_EVENT.DUP_PLAY_END );
			Notify.NotifyGameEvent( NotifyEvent.E_EVENT.PLAY_END );
			
			// A TotalCoin of zero or less leaves nothing to bet, so the game ends.
			if ( 0 < Singleton<GameMainData>.Instance.TotalCoin )
			{
				View.UI.SetResultActive( false );
				Controller.changeMode( GameMainController.Mode.Init );
			}
			else
			{
				Controller.changeMode( GameMainController.Mode.GameOver );
			}
		}
		
		//
		// 停止状態
		//
		private FSMBase.Signal trDupResult( FSMBase.Signal signal )
		{
			switch ( signal )
			{
				case FSMBase.Signal.Enter:
				{
					Controller.StartCoroutine( _DupResult(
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

		private FSMBase.Signal trDupResultDialog( FSMBase.Signal signal )
		{
			switch ( signal )
			{
				case FSMBase.Signal.Enter:
				{
					Controller.StartCoroutine( _DupResultDialog() );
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
	}
}
