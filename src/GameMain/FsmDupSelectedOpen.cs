/*
 * Reveals the player's double-up card and decides the round. After a short pause it flips hand
 * slot 1 at view slot DupCount, waits for the flip, and then judges that card against slot 0 using
 * the stored high or low guess. The result goes to the UI and to GameMainData.DupResult, and a win
 * plays a sound. After two seconds the mode changes to DupResult.
 */
using System.Collections;
using UnityEngine;
using static TableAccessor;

namespace GameMain
{
	public class FsmDupSelectedOpen : GameMainController.GameMainFSMBase
	{
		private int count_;

		public FsmDupSelectedOpen( GameMainController controller ) : base( controller )
		{
			Transition( new FSMBase.State( trSelectedOpen ) );
		}
		
		public static GameMainController.GameMainFSMBase create( GameMainController controller )
		{
			return new FsmDupSelectedOpen( controller );
		}

		//
		// 初期状態
		//
		private FSMBase.Signal trSelectedOpen( FSMBase.Signal signal )
		{
			switch ( signal )
			{
				case FSMBase.Signal.Enter:
				{
					Controller.StartCoroutine( _SelectedOpen(
						delegate()
						{
							Controller.changeMode( GameMainController.Mode.DupResult );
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

		private IEnumerator _SelectedOpen( Callback callback )
		{
			// 選択カードアニメ
			yield return new WaitForSeconds( 0.3f );

			GameMainData gdata = Singleton<GameMainData>.Instance;
			DupChecker dup_checker = new DupChecker();
			CardControl cctrl = Singleton<CardControl>.Instance;

			Card player_card = cctrl.HandCard( 1 );
			int block_cnt = 0;

			View.Deck.AnimOpenCard( gdata.DupCount, player_card.Id, delegate(){ block_cnt--; } );
			block_cnt++;
			// Judging waits until the flip animation has finished.
			while ( 0 < block_cnt )
			{
				yield return null;
			}
			
			DupChecker.E_RESULT result;
			GMViewUI.E_RESULT ui_result;
			// A J_00 card wins outright, whatever the guess, without asking DupChecker.
			if ( player_card.Id == CardTableAccessor.ID.J_00 )
			{
				result = DupChecker.E_RESULT.WIN;
				ui_result = GMViewUI.E_RESULT.WIN;
			}
			else
			{
				// The card to beat is added first and the new card second; CheckDoubleUp then
				// judges them with the stored guess.
				dup_checker.AddCard( cctrl.HandCard( 0 ) );
				dup_checker.AddCard( player_card );

				result = dup_checker.CheckDoubleUp( gdata.IsDupSelectHigh );
				switch ( result )
				{
					case DupChecker.E_RESULT.LOSE:
					{
						ui_result = GMViewUI.E_RESULT.LOSE;
					}
					break;

					case DupChecker.E_RESULT.WIN:
					{
						ui_result = GMViewUI.E_RESULT.WIN;
					}
					break;

					// Any other result is shown as a tie.
					case DupChecker.E_RESULT.TIE:
					default:
					{
						ui_result = GMViewUI.E_RESULT.TIE;
					}
					break;
				}
			}
			View.UI.SetResult( ui_result );
			// FsmDupResult and FsmDupChallenge read this value later.
			Singleton<GameMainData>.Instance.DupResult = result;

			// 引き分けは効果音なし
			switch ( result )
			{
				case DupChecker.E_RESULT.WIN:
				{
					PlaySe( SoundSe.Id.win2 );
				}
				break;
				
				case DupChecker.E_RESULT.LOSE:
				{
				}
				break;
				
				case DupChecker.E_RESULT.TIE:
				{
				}
				break;
			}

			yield return new WaitForSeconds( 2.0f );

			callback();
		}
		
	}
}
