/*
 * Replaces the cards the player did not hold, then switches to PokerResult. A slot counts as
 * discarded when its card Id equals LineData.UnDefineCode; FsmPokerSelectCard stores
 * CardControl.UndefineCard in every slot that was not held. The coroutine runs four waves over the
 * marked slots: turn them face down, drop them off screen, deal them back, then draw and reveal
 * the new cards. Every animation in one wave finishes before the next wave starts.
 */
using System.Collections;
using UnityEngine;
using static TableAccessor;

namespace GameMain
{
	public class FsmPokerChangeCard : GameMainController.GameMainFSMBase
	{
		private int count_;
		/// <summary>
		/// Filled in the first wave and read by the later waves, because the hand slots are only
		/// overwritten in the last wave.
		/// </summary>
		private bool[] discard_card_ = new bool[ CardControl.HandNum_g ];

		public FsmPokerChangeCard( GameMainController controller ) : base( controller )
		{
			Transition( new FSMBase.State( trChangeCard ) );
		}

		public static GameMainController.GameMainFSMBase create( GameMainController controller )
		{
			return new FsmPokerChangeCard( controller );
		}

		private FSMBase.Signal trChangeCard( FSMBase.Signal signal )
		{
			switch ( signal )
			{
				case FSMBase.Signal.Enter:
				{
					Controller.StartCoroutine( _ChangeCard(
						delegate()
						{
							Controller.changeMode( GameMainController.Mode.PokerResult );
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
		
		private IEnumerator _ChangeCard( Callback callback )
		{
			int block_cnt = 0;
			CardControl cctrl = Singleton<CardControl>.Instance;

			// 裏にして
			for ( uint i = 0; i < CardControl.HandNum_g; i++ )
			{
				Card card = cctrl.HandCard( i );
				bool discard = ( (int)card.Id == LineData.UnDefineCode );
				discard_card_[ i ] = discard;

				if ( discard )
				{
					View.Deck.AnimOpenCard( i, CardTableAccessor.ID.Back, delegate(){ block_cnt--; } );
					block_cnt++;

					yield return new WaitForSeconds( 1.0f / 5.0f );
				}
			}
			while ( 0 < block_cnt )
			{
				yield return null;
			}

			// 切り札以外をUIの枠外へ
			for ( uint i = 0; i < CardControl.HandNum_g; i++ )
			{
				if ( true == discard_card_[ i ] )
				{
					uint idx = i;
					// idx copies the loop variable so that each callback hides its own slot and
					// not the final index.
					View.Deck.AnimDropCard( i, delegate(){ View.Deck.SetCardActive( idx, false ); block_cnt--; } );
					block_cnt++;
				}
			}
			yield return new WaitForSeconds( 1.0f / 2.0f );

			while ( 0 < block_cnt )
			{
				yield return null;
			}

			// 切り札以外を浮かせながら裏表示にして元の位置へ
			for ( uint i = 0; i < CardControl.HandNum_g; i++ )
			{
				if ( true == discard_card_[ i ] )
				{
					View.Deck.SetCardActive( i, true );
					PlaySe( SoundSe.Id.card_deal3 );
					View.Deck.AnimDealCard( i, delegate(){ block_cnt--; } );
					block_cnt++;

					yield return new WaitForSeconds( 1.0f / 5.0f );
				}
			}

			while ( 0 < block_cnt )
			{
				yield return null;
			}

			// 切り札以外を浮かせながら表
			for ( uint i = 0; i < CardControl.HandNum_g; i++ )
			{
				if ( true == discard_card_[ i ] )
				{
					// The draw happens here, just before the reveal, so each new card is fetched
					// as its slot turns face up.
					cctrl.ChangeHandCard( i, cctrl.Draw() );
					View.Deck.AnimOpenCard( i, cctrl.HandCard( i ).Id, delegate(){ block_cnt--; } );
					block_cnt++;
				}
			}

			while ( 0 < block_cnt )
			{
				yield return null;
			}

			callback();
		}
	}
}
