/*
 * Plays the game through its scene and asserts what the screen text, game data and sound channels
 * show at each step, from the title through betting, dealing, payouts, the double up and game
 * over, plus the character and some view details. Boot builds a fresh world and scene, PlayHand
 * forces and draws a hand, WinFullHouse uses both to reach the double-up offer, and Guess forces
 * the double-up cards. A false result from p_.Do is read as the action being refused in that
 * state.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Mode = GameMainController.Mode;

// Player のシーンで、利用者と同じくタップとフレームで遊ぶ
public class GameTests
{
	Player p_;

	GameMainData Data { get { return Singleton<GameMainData>.Instance; } }
	CardControl Cards { get { return Singleton<CardControl>.Instance; } }
	SoundSe Sound { get { return DaemonLocator<SoundSe>.Instance; } }
	Mode Current { get { return p_.Scene.Controller.CurrentMode; } }
	string Screen { get { return p_.Screen(); } }

	/// <summary>
	/// The seed goes to World.Fresh before the scene is built, and RunUntilIdle lets the boot
	/// finish before any assertion.
	/// </summary>
	void Boot( int seed = 1 )
	{
		World.Fresh( seed );
		p_ = new Player( GameScene.Build() );
		p_.RunUntilIdle();
	}

	void Until( Mode mode )
	{
		// Gives up after 3600 frames of 1/60 s, one minute of game time, and then the assert
		// reports the mode actually reached.
		for ( int i = 0; i < 3600 && Current != mode; i++ ) {
			Host.RunFrame( 1.0f / 60 );
		}
		Assert.Equal( mode, Current );
	}

	// 手札を決めて 5 枚とも残し、引き直す
	void PlayHand( string hand )
	{
		// The string needs at least five space-separated ids, or ids[i] throws. Each card is
		// tapped after it is forced, so all five are held and the draw leaves the forced hand in
		// place.
		string[] ids = hand.Split( ' ' );
		for ( uint i = 0; i < 5; i++ ) {
			Cards.ChangeHandCard( i, World.Card( ids[i] ) );
			Assert.True( p_.Do( "card " + i ) );
		}
		Assert.True( p_.Do( "deal" ) );
	}

	// 役ができて、ダブルアップの誘いまで
	void WinFullHouse()
	{
		Boot();
		p_.Do( "start" );
		p_.Do( "deal" );
		// Three 3s and two 7s make a full house at the default bet of 1, which offers the double
		// up with a stake of 10.
		PlayHand( "S_03 H_03 D_03 C_07 S_07" );
		Assert.Equal( Mode.DupChallenge, Current );
	}

	// ダブルアップ: ディーラーと伏せ札を決めて選ぶ
	void Guess( string dealer, string player, string choice )
	{
		Assert.True( p_.Do( "yes" ) );
		Assert.Equal( Mode.DupSelectHighLow, Current );
		// Slot 0 is the dealer's open card and slot 1 the player's face-down card; overwriting
		// both after accepting fixes the outcome of the guess.
		Cards.ChangeHandCard( 0, World.Card( dealer ) );
		Cards.ChangeHandCard( 1, World.Card( player ) );
		Assert.True( p_.Do( choice ) );
	}

	AudioSource Channel( int ch ) { return Sound.GetComponents<AudioSource>()[ch]; }

	/// <summary>
	/// Joins the sprite names of the active digit images in child order, so digits drawn with
	/// sprites 1 and 0 read "10"; hidden digits are left out.
	/// </summary>
	static string Digits( Component number )
	{
		string s = "";
		foreach ( Transform digit in number.transform ) {
			Image image = digit.GetComponent<Image>();
			if ( digit.gameObject.activeSelf && image != null ) {
				s += image.sprite.name;
			}
		}
		return s;
	}

	[Fact]
	public void BootShowsTheTitle()
	{
		Boot();
		Assert.Equal( Mode.Title, Current );
		Assert.Contains( "logo: logo", Screen );
		Assert.Contains( "copyright: (c) copyright", Screen );
		Assert.DoesNotContain( "Royal Straight Flush", Screen );
		// The odds board holds its text but is hidden on the title, so the Text is found only by
		// including inactive children.
		Assert.Equal( "Royal Straight Flush", p_.Scene.View.Odds.GetComponentInChildren<Text>( true ).text );
		Assert.True( p_.Scene.StartButton.interactable );
		Assert.Equal( "bgm_title", Channel( SoundSe.bgm_ch_g ).clip.name );
	}

	[Fact]
	public void StartReachesTheBetScreen()
	{
		Boot();
		Assert.True( p_.Do( "start" ) );
		Assert.Equal( Mode.Bet, Current );
		Assert.Contains( "credit: 25", Screen );
		Assert.Contains( "bet_coin: 1", Screen );
		Assert.Contains( "Welcome!", Screen );
		Assert.DoesNotContain( "logo", Screen );
		Assert.Equal( "bgm_game", Channel( SoundSe.bgm_ch_g ).clip.name );
		Assert.False( p_.Do( "start" ) );
	}

	[Fact]
	public void BetMovesWithinItsLimitsAndDealTakesIt()
	{
		Boot();
		p_.Do( "start" );
		Assert.False( p_.Do( "down" ) );
		Assert.True( p_.Do( "up" ) );
		Assert.Contains( "bet_coin: 2", Screen );
		Assert.True( p_.Do( "down" ) );
		Assert.Contains( "bet_coin: 1", Screen );
		// The bet starts at 1, so lowering it is refused at first. Holding up for one second steps
		// it from 1 to 9, and holding again stops at the cap of 10.
		Assert.True( p_.Do( "hold up 1" ) );
		Assert.Contains( "bet_coin: 9", Screen );
		p_.Do( "hold up 1" );
		Assert.Contains( "bet_coin: 10", Screen );
		Assert.False( p_.Do( "up" ) );
		Assert.True( p_.Do( "deal" ) );
		// Dealing takes the bet from the credits: 25 - 10 = 15.
		Assert.Contains( "credit: 15", Screen );
		Assert.Equal( 10, Data.BetCoin );
	}

	[Fact]
	public void BetNeverExceedsTheCredits()
	{
		Boot();
		Data.TotalCoin = 3;
		p_.Do( "start" );
		// With 3 credits the held button stops at 3 and the up button turns non-interactable.
		p_.Do( "hold up 1" );
		Assert.Contains( "bet_coin: 3", Screen );
		Assert.False( p_.Scene.BetUp.interactable );
		Assert.True( p_.Do( "down" ) );
		Assert.Contains( "bet_coin: 2", Screen );
	}

	[Fact]
	public void DealShufflesAndOpensFiveCards()
	{
		Boot();
		p_.Do( "start" );
		// Clicking directly rather than through Do leaves frames unrun, so the deal message can be
		// caught partway through the 1.5 s of dealing.
		p_.Scene.Deal.onClick.Invoke();
		World.Frames( 1.5f );
		Assert.Contains( "Your first hand.", Screen );
		Until( Mode.PokerSelectCard );
		p_.RunUntilIdle();
		Assert.Equal( -400.0f, p_.Scene.Cards[0].transform.localPosition.x );
		Assert.Equal( 400.0f, p_.Scene.Cards[4].transform.localPosition.x );
		for ( uint i = 0; i < 5; i++ ) {
			string id = Cards.HandCard( i ).IdName;
			Assert.NotEqual( "Back", id );
			Assert.Contains( "card" + i + ": " + id, Screen );
		}
	}

	[Fact]
	public void HoldKeepsACardAndDrawReplacesTheRest()
	{
		Boot();
		p_.Do( "start" );
		p_.Do( "deal" );
		Card[] before = new Card[5];
		for ( uint i = 0; i < 5; i++ ) {
			before[i] = Cards.HandCard( i );
		}
		Assert.True( p_.Do( "card 1" ) );
		Assert.Contains( "hold1: hold", Screen );
		Assert.Contains( "Good choice.", Screen );
		Assert.True( p_.Do( "card 1" ) );
		Assert.DoesNotContain( "hold1: hold", Screen );
		Assert.Contains( "Tap the cards you want to hold.", Screen );
		p_.Do( "card 1" );
		p_.Scene.Deal.onClick.Invoke();
		Until( Mode.PokerResult );
		Assert.Same( before[1], Cards.HandCard( 1 ) );
		for ( uint i = 0; i < 5; i++ ) {
			if ( i != 1 ) {
				Assert.DoesNotContain( Cards.HandCard( i ), before );
				Assert.Contains( "card" + i + ": " + Cards.HandCard( i ).IdName, Screen );
			}
		}
	}

	[Fact]
	public void HandResultPaysOrStartsANewRound()
	{
		WinFullHouse();
		Assert.Equal( 10, Data.DupBetCoin );
		Assert.Contains( "highlight: plate_highlight", Screen );
		Assert.Contains( "win: win", Screen );
		Assert.Contains( "Try the double up?", Screen );

		p_.Do( "no" );
		Assert.Equal( Mode.Bet, Current );
		// Declining collects the stake: 24 credits after the bet of 1, plus 10, gives 34. The next
		// losing hand takes the bet again, leaving 33.
		Assert.Contains( "credit: 34", Screen );
		p_.Do( "deal" );
		PlayHand( "S_02 H_02 D_05 C_09 S_12" );
		Assert.Equal( Mode.Bet, Current );
		Assert.Contains( "credit: 33", Screen );
		Assert.DoesNotContain( "highlight: plate_highlight", Screen );
	}

	[Fact]
	public void OddsBoardFollowsTheBet()
	{
		Boot();
		p_.Do( "start" );
		// The odds shown scale with the bet: the royal straight flush goes from 500 at a bet of 1
		// to 1000 at a bet of 2.
		Assert.Contains( "name: Royal Straight Flush\n      odds: 500\n", Screen );
		Assert.Contains( "name: Jacks or Better\n      odds: 1\n", Screen );
		p_.Do( "up" );
		Assert.Contains( "name: Royal Straight Flush\n      odds: 1000\n", Screen );
		Assert.Contains( "name: Two Pair\n      odds: 4\n", Screen );
	}

	[Fact]
	public void DoubleUpDoublesTheStakeAndNoCollectsIt()
	{
		WinFullHouse();
		Assert.Equal( "10", Digits( p_.Scene.View.DoubleUp.transform.GetChild( 0 ) ) );
		Assert.Equal( "20", Digits( p_.Scene.View.DoubleUp.transform.GetChild( 1 ) ) );
		Assert.True( p_.Do( "yes" ) );
		Assert.Contains( "High or low?", Screen );
		Assert.Contains( "dup_card0: " + Cards.HandCard( 0 ).IdName, Screen );
		Assert.NotEqual( CardTableAccessor.ID.J_00, Cards.HandCard( 0 ).Id );
		Assert.Contains( "dup_card1: Back", Screen );

		Cards.ChangeHandCard( 0, World.Card( "S_05" ) );
		Cards.ChangeHandCard( 1, World.Card( "H_09" ) );
		// Choosing high with 9 over 5 wins: the stake doubles to 20, the next offer shows 40, and
		// declining adds 20 to the 24 credits, giving 44.
		Assert.True( p_.Do( "high" ) );
		Assert.Equal( Mode.DupChallenge, Current );
		Assert.Equal( 20, Data.DupBetCoin );
		Assert.Contains( "dup_card1: H_09", Screen );
		Assert.Contains( "Double up again?", Screen );
		Assert.Equal( "40", Digits( p_.Scene.View.DoubleUp.transform.GetChild( 1 ) ) );

		Assert.True( p_.Do( "no" ) );
		Assert.Equal( Mode.Bet, Current );
		Assert.Contains( "credit: 44", Screen );
	}

	[Fact]
	public void DoubleUpLossEndsTheRoundWithoutPay()
	{
		WinFullHouse();
		Guess( "S_05", "H_09", "low" );
		// Choosing low with 5 against 9 loses the stake, leaving the 24 credits held after the
		// bet.
		Assert.Equal( 0, Data.DupBetCoin );
		Assert.Equal( Mode.Bet, Current );
		Assert.Contains( "credit: 24", Screen );
	}

	[Fact]
	public void DoubleUpTieRepeatsJokerWinsAndEightRoundsPay()
	{
		WinFullHouse();
		Guess( "S_07", "D_07", "high" );
		Assert.Equal( Mode.DupChallenge, Current );
		Assert.Equal( 10, Data.DupBetCoin );

		// Equal ranks tie and keep the stake at 10. With seven rounds counted, the joker's win on
		// the eighth pays at once: the stake doubles to 20 and 24 + 20 = 44, with no new offer.
		Data.DupCount = 7;
		Guess( "S_02", "J_00", "low" );
		Assert.Equal( Mode.Bet, Current );
		Assert.Contains( "credit: 44", Screen );
	}

	[Theory]
	[InlineData( "yes" )]
	[InlineData( "no" )]
	public void GameOverAsksToPlayAgain( string answer )
	{
		Boot();
		// The bet takes the only credit, so the losing hand below leaves nothing and ends the
		// game.
		Data.TotalCoin = 1;
		p_.Do( "start" );
		p_.Do( "deal" );
		StringWriter log = new StringWriter();
		TextWriter err = Console.Error;
		// Console.Error is captured to read the log and restored in finally, so a failed assert
		// doesn't leave it redirected for later tests.
		Console.SetError( log );
		try {
			PlayHand( "S_02 H_04 D_07 C_09 S_12" );
			Assert.Equal( Mode.GameOver, Current );
			Assert.Contains( "Play again?", Screen );
			Assert.True( p_.Do( answer ) );
		} finally {
			Console.SetError( err );
		}
		if ( answer == "yes" ) {
			Assert.Contains( "mode = AdMob", log.ToString() );
			Assert.Equal( Mode.Bet, Current );
			Assert.Contains( "credit: 25", Screen );
		} else {
			Assert.True( Application.QuitRequested );
			Assert.DoesNotContain( "display", Screen );
		}
	}

	[Fact]
	public void CharacterTalksOnTapAndOnCreditMilestones()
	{
		Boot();
		p_.Do( "start" );
		Assert.True( p_.Do( "chara" ) );
		Assert.Matches( "Hey! That tickles.|What is it?", Screen );

		CharaData chara = Singleton<CharaData>.Instance;
		// 1200 passes the 1000 mark and 12000 the 10000 mark. 20000 passes no new mark, so the
		// 10000 line stays while CreditMax still rises to 20000.
		chara.OnCredit( 1200 );
		p_.RunUntilIdle();
		Assert.Contains( "1000 credits!", Screen );
		Assert.Contains( "top: front_smile", Screen );
		chara.OnCredit( 12000 );
		p_.RunUntilIdle();
		Assert.Contains( "10000 credits!", Screen );
		chara.OnCredit( 20000 );
		p_.RunUntilIdle();
		Assert.Contains( "10000 credits!", Screen );
		Assert.Equal( 20000u, chara.CreditMax );
	}

	[Fact]
	public void CharacterGoesOnPastALineMissingFromTheSerifTable()
	{
		Boot();
		p_.Do( "start" );
		var serifs = (System.Collections.Generic.Dictionary<string, object>)typeof( CsvToDictionary )
			.GetField( "CSVDictionary", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic )
			.GetValue( Singleton<SerifTableAccessor>.Instance );
		try {
			// Tap の台詞 (cond 20: s20, s22) を表から外す
			serifs.Remove( "20" );
			serifs.Remove( "22" );
			p_.Do( "chara" );
		} finally {
			World.Clear<SerifTableAccessor>();
		}
		Assert.True( p_.Do( "deal" ) );
		Assert.Equal( Mode.PokerSelectCard, Current );
	}

	[Fact]
	public void ClosingTheClosedMessageDialogStillCallsBack()
	{
		Boot();
		Assert.False( p_.Scene.View.MessageDialog.IsOpen );
		bool closed = false;
		p_.Scene.View.MessageDialog.Close( () => { closed = true; } );
		p_.RunUntilIdle();
		Assert.True( closed );
	}

	[Fact]
	public void SoundPlaysEffectsFadesTheBgmAndMutes()
	{
		Boot();
		p_.Scene.StartButton.onClick.Invoke();
		// A quarter second after start, the title music is still on with its volume partway down,
		// between 0.1 and 0.9.
		World.Frames( 0.25f );
		Assert.Equal( "bgm_title", Channel( SoundSe.bgm_ch_g ).clip.name );
		Assert.InRange( Channel( SoundSe.bgm_ch_g ).volume, 0.1f, 0.9f );
		p_.RunUntilIdle();
		Assert.Equal( "bgm_game", Channel( SoundSe.bgm_ch_g ).clip.name );
		Assert.True( Channel( SoundSe.bgm_ch_g ).isPlaying );

		p_.Scene.View.UI.OnBetUpPointerDown();
		p_.Scene.View.UI.OnBetUpPointerUp();
		Assert.Contains( Sound.GetComponents<AudioSource>(), s => s.isPlaying && s.clip.name == "bet_button_up" );

		Data.IsSoundMute = true;
		Assert.All( Sound.GetComponents<AudioSource>(), s => Assert.True( s.mute ) );
		Data.IsSoundMute = false;
		Assert.All( Sound.GetComponents<AudioSource>(), s => Assert.False( s.mute ) );
	}

	[Theory]
	[InlineData( 1024, true )]
	[InlineData( 1360, false )]
	public void BottomMaskShowsOnANarrowScreen( int width, bool shown )
	{
		World.Fresh();
		// This is fully qualified because the test's Screen property hides UnityEngine.Screen.
		// 1024 by 768 is the narrower 4:3 case that shows the mask; 1360 by 768 hides it.
		UnityEngine.Screen.SetResolution( width, 768, false );
		p_ = new Player( GameScene.Build() );
		p_.RunUntilIdle();
		Assert.Equal( shown, Screen.Contains( "bottom_mask" ) );
		if ( shown ) {
			Image mask = p_.Scene.Canvas.transform.GetChild( p_.Scene.Canvas.transform.childCount - 1 ).GetComponent<Image>();
			Assert.Equal( 127, mask.rectTransform.sizeDelta.y );
		}
	}

	[Fact]
	public void CharacterTakesTapsOnlyInsideItsMask()
	{
		Boot();
		Assert.False( p_.Do( "chara" ) );
		p_.Do( "start" );
		CharaButton shown = Array.Find( p_.Scene.CharaButtons, b => b.gameObject.activeInHierarchy );
		Vector3 centre = shown.transform.position;
		Assert.True( shown.IsRaycastLocationValid( new Vector2( centre.x, centre.y ), null ) );
		Assert.False( shown.IsRaycastLocationValid( new Vector2( centre.x + 100, centre.y ), null ) );
		Assert.True( p_.Do( "chara" ) );
	}

	[Fact]
	public void PointerOverACardIsTracked()
	{
		Boot();
		p_.Do( "start" );
		GameMain.GMViewDeck deck = p_.Scene.View.Deck;
		deck.OnEnterCard( 2 );
		Assert.True( deck.IsCardOver( 2 ) );
		Assert.False( deck.IsCardOver( 1 ) );
		deck.OnExitCard( 2 );
		Assert.False( deck.IsCardOver( 2 ) );
	}
}
