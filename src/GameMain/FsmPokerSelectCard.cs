/*
 * Lets the player choose which cards to hold before the draw. Entry clears every hold mark and
 * enables the deal button once the character's NoHold situation calls back. OnCard toggles one
 * slot and picks a character reaction. OnDeal puts CardControl.UndefineCard in each slot that is
 * not held, then switches to PokerChangeCard.
 */
using System.Collections;
using UnityEngine;
using static TableAccessor;

namespace GameMain
{
	public class FsmPokerSelectCard : GameMainController.GameMainFSMBase
	{
		private bool[] hold_card_ = new bool[ CardControl.HandNum_g ];

		public FsmPokerSelectCard( GameMainController controller ) : base( controller )
		{
			Transition( new FSMBase.State( trPokerSelectCard ) );
		}

		public static GameMainController.GameMainFSMBase create( GameMainController controller )
		{
			return new FsmPokerSelectCard( controller );
		}

		private IEnumerator SituationNoHold()
		{
			while ( false == CharaCtrl.SetSituation( CharaControl.E_SITUATION.NoHold, delegate(){ View.UI.SetDealButtonInteractable( true ); } ) )
			{
				yield return null;
			}
			
			yield return null;
		}

		private FSMBase.Signal trPokerSelectCard( FSMBase.Signal signal )
		{
			switch ( signal )
			{
				case FSMBase.Signal.Enter:
				{
					for ( int i = 0; i < CardControl.HandNum_g; i++ )
					{
						hold_card_[ i ] = false;
					}

					View.Deck.SetAllHoldActive( false );
					
					Controller.StartCoroutine( SituationNoHold() );
				}
				break;

				case FSMBase.Signal.Execute:
				{
				}
				break;

				case FSMBase.Signal.Exit:
				{
					View.UI.SetDealButtonInteractable( false );
				}
				break;
			}
			return signal;
		}
		
		public override void OnCard( int no )
		{
			// Toggles the tapped slot; no must lie in 0..HandNum_g - 1.
			bool hold = hold_card_[ no ] ? false : true;
			hold_card_[ no ] = hold;

			int holdCount = 0;
			for ( int i = 0; i < CardControl.HandNum_g; i++ )
			{
				if ( true == hold_card_[i] )
				{
					holdCount++;
				}
			}

			// ホールドのフリップをオン/オフ
			View.Deck.SetHoldActive( (uint)no, hold );

			// 状況別アクション
			CharaControl.E_SITUATION situation;
			// Holding any card gives Hold, and releasing the last held card gives NoHold.
			// Releasing a card while others stay held gives no reaction. holdCount is always
			// positive after a hold, so only hold decides the first branch.
			if ( hold && 0 < holdCount )
			{
				situation = CharaControl.E_SITUATION.Hold;
			}
			else if ( false == hold && holdCount == 0 )
			{
				situation = CharaControl.E_SITUATION.NoHold;
			}
			else
			{
				situation = CharaControl.E_SITUATION.None;
			}
			// Skipped while the character is changing, and with a null callback and no retry loop
			// a refused request is simply dropped.
			if ( ( false == CharaCtrl.IsChange ) && ( situation != CharaControl.E_SITUATION.None ) )
			{
				CharaCtrl.SetSituation( situation, null );
			}

			// SE
			PlaySe( SoundSe.Id.card_on );
		}
		
		public override void OnDeal()
		{
			for ( uint i = 0; i < CardControl.HandNum_g; i++ )
			{
				if ( ! hold_card_[i] )
				{
					Singleton<CardControl>.Instance.ChangeHandCard( i, CardControl.UndefineCard );
				}
			}
			PlaySe( SoundSe.Id.button_on_1 );
			Controller.changeMode( GameMainController.Mode.PokerChangeCard );
		}

	}
}
