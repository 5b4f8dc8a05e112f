/*
 * Waits for the player's high or low guess in a double-up round. On entry the character plays the
 * HighOrLow situation. The first OnHigh or OnLow stores the guess in GameMainData, shows it on
 * deck slot DupCount and moves to the empty trDupSelected state. The Exit handler of
 * trDupSelectHighLow closes the message dialog and then changes the mode to DupSelectedOpen.
 */
using System.Collections;
using UnityEngine;
using static TableAccessor;

namespace GameMain
{
	public class FsmDupSelectHighLow : GameMainController.GameMainFSMBase
	{
		private bool is_selected_;

		public FsmDupSelectHighLow( GameMainController controller ) : base( controller )
		{
			Transition( new FSMBase.State( trDupSelectHighLow ) );
		}
		
		public static GameMainController.GameMainFSMBase create( GameMainController controller )
		{
			return new FsmDupSelectHighLow( controller );
		}

		private IEnumerator SituationHighOrLow()
		{
			while ( false == CharaCtrl.SetSituation( CharaControl.E_SITUATION.HighOrLow, delegate(){} ) )
			{
				yield return null;
			}
			
			yield return null;
		}

		//
		// HighorLow選択
		//
		private FSMBase.Signal trDupSelectHighLow( FSMBase.Signal signal )
		{
			switch ( signal )
			{
				case FSMBase.Signal.Enter:
				{
					Controller.StartCoroutine( SituationHighOrLow() );
					// Reset on each entry, so exactly one guess is taken per round.
					is_selected_ = false;
				}
				break;

				case FSMBase.Signal.Execute:
				{
				}
				break;

				case FSMBase.Signal.Exit:
				{
					View.MessageDialog.Close(
						delegate()
						{
							Controller.changeMode( GameMainController.Mode.DupSelectedOpen );
						} );
				}
				break;
			}
			return signal;		
		}

		private FSMBase.Signal trDupSelected( FSMBase.Signal signal )
		{
			return signal;		
		}

		private void DecideHighLow( bool is_high )
		{
			// Taps after the first guess are ignored, so the choice cannot be changed.
			if ( false == is_selected_ )
			{
				Transition( new FSMBase.State( trDupSelected ) );

				GameMainData gdata = Singleton<GameMainData>.Instance;
				gdata.IsDupSelectHigh = is_high;
				View.Deck.SetHighLowKind( gdata.DupCount, (is_high) ? HighLowSelectImage.E_SELECT.HIGH : HighLowSelectImage.E_SELECT.LOW );
				
				is_selected_ = true;
			}
		}
		
		public override void OnHigh()
		{
			DecideHighLow( true );
		}

		public override void OnLow()
		{
			DecideHighLow( false );
		}

		public override void OnCharaTap()
		{
		}

	}
}
