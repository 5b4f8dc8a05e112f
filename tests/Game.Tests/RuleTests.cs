/*
 * Checks the game's rules outside any scene: hand ranking with and without the joker, the
 * double-up comparison, the deck and hand limits of CardControl, and how table cells are read as
 * weights.
 */
using System;
using System.Collections.Generic;
using Xunit;

// 役判定、ダブルアップ判定、山札、表の読み込み: ジョブが頼る規則
public class RuleTests
{
	/// <summary>
	/// xUnit builds a new instance for each test, so each test starts from a fresh world.
	/// </summary>
	public RuleTests() { World.Fresh(); }

	[Theory]
	[InlineData( "S_10 S_11 S_12 S_13 S_01", "ROYAL_STRAIGHT_FLUSH" )]
	[InlineData( "S_05 H_05 D_05 C_05 J_00", "FIVE_CARD" )]
	[InlineData( "H_05 H_06 H_07 H_08 H_09", "STRAIGHT_FLUSH" )]
	[InlineData( "S_09 H_09 D_09 C_09 S_02", "FOUR_CARD" )]
	[InlineData( "S_03 H_03 D_03 C_07 S_07", "FULL_HOUSE" )]
	[InlineData( "D_02 D_05 D_09 D_11 D_13", "FLUSH" )]
	[InlineData( "S_05 H_06 D_07 C_08 S_09", "STRAIGHT" )]
	[InlineData( "S_04 H_04 D_04 C_08 S_12", "THREE_CARD" )]
	[InlineData( "S_04 H_04 D_08 C_08 S_12", "TWO_PAIR" )]
	[InlineData( "S_11 H_11 D_03 C_05 S_08", "HIGHT_PAIR" )]
	// ジョーカー入り
	[InlineData( "S_10 S_11 S_12 S_13 J_00", "ROYAL_STRAIGHT_FLUSH" )]
	[InlineData( "S_04 H_04 D_08 C_08 J_00", "FULL_HOUSE" )]
	[InlineData( "S_04 H_04 J_00 C_08 S_12", "THREE_CARD" )]
	[InlineData( "D_02 D_05 D_09 D_11 J_00", "FLUSH" )]
	[InlineData( "S_01 H_02 D_03 C_04 J_00", "STRAIGHT" )]
	[InlineData( "S_12 H_02 D_05 C_07 J_00", "HIGHT_PAIR" )]
	// 配当なし
	[InlineData( "S_02 H_02 D_05 C_09 S_12", null )]
	[InlineData( "S_02 H_05 D_07 C_09 S_12", null )]
	[InlineData( "S_02 H_04 D_07 C_09 J_00", null )]
	public void YakuCheckerRanksEachHand( string hand, string yaku )
	{
		YakuChecker checker = new YakuChecker();
		foreach ( string id in hand.Split( ' ' ) ) {
			checker.AddCard( World.Card( id ) );
		}
		YakuTableAccessor.Data data = checker.CheckYaku().Data;
		// A hand with no payout yields null Data, which the theory writes as a null yaku. A pair
		// of 2s pays nothing, while a joker beside a queen counts as a high pair.
		Assert.Equal( yaku, data == null ? null : ( (YakuTableAccessor.E_YAKU)data.Id ).ToString() );
	}

	[Theory]
	[InlineData( "S_05", "H_09", true, DupChecker.E_RESULT.WIN )]
	[InlineData( "S_05", "H_09", false, DupChecker.E_RESULT.LOSE )]
	[InlineData( "S_01", "H_13", true, DupChecker.E_RESULT.LOSE )]
	[InlineData( "S_07", "D_07", true, DupChecker.E_RESULT.TIE )]
	public void DupCheckerComparesRanks( string dealer, string player, bool high, DupChecker.E_RESULT result )
	{
		DupChecker checker = new DupChecker();
		checker.AddCard( World.Card( dealer ) );
		checker.AddCard( World.Card( player ) );
		// Rank alone decides. Ace against king with high loses, so the ace counts low here, and
		// equal ranks tie whatever the suits.
		Assert.Equal( result, checker.CheckDoubleUp( high ) );
	}

	[Fact]
	public void CardControlHoldsA53CardDeckAndAFiveCardHand()
	{
		CardControl cctrl = new CardControl();
		cctrl.Shuffle();
		HashSet<CardTableAccessor.ID> ids = new HashSet<CardTableAccessor.ID>();
		// Draw returns null once the deck is empty, and the set's Add fails on any repeated id.
		for ( Card card = cctrl.Draw(); card != null; card = cctrl.Draw() ) {
			Assert.True( ids.Add( card.Id ) );
		}
		Assert.Equal( 53, ids.Count );
		Assert.Contains( CardTableAccessor.ID.J_00, ids );
		Assert.DoesNotContain( CardTableAccessor.ID.Back, ids );

		cctrl.Shuffle();
		for ( int i = 0; i < 5; i++ ) {
			Assert.True( cctrl.AddHandCard( cctrl.Draw() ) );
		}
		// A sixth card is refused, a slot past the hand gives UndefineCard, and ResetRound turns
		// the hand back to it.
		Assert.False( cctrl.AddHandCard( cctrl.Draw() ) );
		Assert.Same( CardControl.UndefineCard, cctrl.HandCard( 5 ) );
		cctrl.ResetRound();
		Assert.Same( CardControl.UndefineCard, cctrl.HandCard( 0 ) );
	}

	[Fact]
	public void TablesReadEmptyCellsAsZeroWeights()
	{
		List<int> weights = Singleton<CondTableAccessor>.Instance.GetData( (int)CharaControl.E_SITUATION.YakuFail ).SerifList;
		int total = 0;
		foreach ( int w in weights ) {
			total += w;
		}
		// The YakuFail weights sum to 4, with 3 of them at index 5 and an empty first cell read as
		// 0.
		Assert.Equal( 4, total );
		Assert.Equal( 3, weights[5] );
		Assert.Equal( 0, weights[0] );
	}
}
