/*
 * Deals the cards for one double-up round in a coroutine started on entry, then switches to
 * DupSelectHighLow. Hand slot 0 holds the card to beat and slot 1 holds the new card. On the first
 * round, slot 0 is drawn and revealed; on later rounds, the previous slot 1 moves into slot 0. The
 * view slot for the new card is DupCount, so each round deals one position further along the deck
 * row.
 */
using System.Collections;
using UnityEngine;
using static TableAccessor;

namespace GameMain
{
	public class FsmDupDealCard : GameMainController.GameMainFSMBase
	{
		private int count_;

		public FsmDupDealCard( GameMainController controller ) : base( controller )
		{
			Transition( new FSMBase.State( trInit ) );
		}

		public static GameMainController.GameMainFSMBase create( GameMainController controller )
		{
			return new FsmDupDealCard( controller );
		}

		private FSMBase.Signal trInit( FSMBase.Signal signal )
		{
			switch ( signal )
			{
				case FSMBase.Signal.Enter:
				{
					Controller.StartCoroutine( _DealCard(
						delegate()
						{
							Controller.changeMode( GameMainController.Mode.DupSelectHighLow );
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
		

		private IEnumerator _DealCard( Callback callback )
		{
			GameMainData gdata = Singleton<GameMainData>.Instance;
			uint dup_count = gdata.DupCount;
			// Counts unfinished animations: each animation start adds one, each finish callback
			// subtracts one, and the wait loops block until the count is zero.
			int block_cnt = 0;
			CardControl cctrl = Singleton<CardControl>.Instance;

			// 前回のHighLowAnimを非表示に
			for ( uint i = 0; i < dup_count; i++ )
			{
				View.Deck.SetHighLowActive( i, false );
			}

			// 後2枚のHighLowAnimを非表示に
			for ( uint i = 0; i < 2; i++ )
			{
				// Hides slots DupCount - 1 and DupCount; for example, DupCount 3 hides slots 2 and
				// 3. DupCount is at least 1 here because FsmDupChallenge increments it before
				// switching to this mode.
				uint idx = dup_count - 1 + i;
				View.Deck.SetHighLowActive( idx, false );
			}

			if ( dup_count == 1 )
			{
				cctrl.ChangeHandCard( 0, cctrl.Draw() );
				View.Deck.SetCardKind( 0, CardTableAccessor.ID.Back );
				View.Deck.SetCardActive( 0, true );
				PlaySe( SoundSe.Id.card_deal3 );
				View.Deck.AnimDealCard( 0, delegate(){ block_cnt--; } );
				block_cnt++;

				yield return new WaitForSeconds( 1.0f / 5.0f );
				
				while ( 0 < block_cnt )
				{
					yield return null;
				}
				View.Deck.AnimOpenCard( 0, cctrl.HandCard( 0 ).Id, delegate(){ block_cnt--; } );
				block_cnt++;
				
				yield return new WaitForSeconds( 1.0f / 2.0f );
				
				while ( 0 < block_cnt )
				{
					yield return null;
				}
			}
			else
			{
				cctrl.ChangeHandCard( 0, cctrl.HandCard( 1 ) );
			}
			cctrl.ChangeHandCard( 1, cctrl.Draw() );
			View.Deck.SetCardKind( dup_count, CardTableAccessor.ID.Back );
			View.Deck.SetCardActive( dup_count, true );
			PlaySe( SoundSe.Id.card_deal3 );
			View.Deck.AnimDealCard( dup_count, delegate(){ block_cnt--; } );
			block_cnt++;

			yield return new WaitForSeconds( 1.0f / 5.0f );

			while ( 0 < block_cnt )
			{
				yield return null;
			}
			callback();
		}
	}
}
