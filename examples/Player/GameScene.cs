/*
 * Builds the game's whole UI tree in code under one root GameObject and returns the pieces a host
 * needs to drive it. Build keeps the root inactive while each helper creates child nodes, adds
 * components and fills their private serialized fields through Set, so no component's Awake runs
 * until every reference is in place and the root is activated. Sprites are blank textures whose
 * names say what they would show, so a text dump of the tree reads like the screen. The public
 * Button fields and CharaButtons are the tap targets a host invokes directly.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using GameMain;

/// <summary>
/// シーンが持つもの(Canvas, GameMainController, GameMainView と各ビュー)をコードで組み立てる。
/// [SerializeField] は Unity のローダーと同じくリフレクションで埋め、スプライトは表示内容の名前を付けた空のもの
/// </summary>
public class GameScene
{
	public GameObject Root;
	public Canvas Canvas;
	public GameMainController Controller;
	public GameMainView View;

	// タップできるボタン
	public Button StartButton;
	public Button BetUp;
	public Button BetDown;
	public Button Deal;
	public Button[] Cards;
	public Button Yes;
	public Button No;
	public Button High;
	public Button Low;
	public Button Continue;
	/// <summary>
	/// Filled by BuildChara with four buttons at index display * 2 + image, so the bottom image of
	/// display 1 is entry 3.
	/// </summary>
	public CharaButton[] CharaButtons;

	/// <summary>
	/// Counts of player cards, double-up cards and odds plates; the hold marks and high/low marks
	/// are positioned to match the first two.
	/// </summary>
	const int card_num_g = 5;
	const int dup_card_num_g = 9;
	const int odds_num_g = 10;

	/// <summary>
	/// Each call makes a new root with new components, independent of earlier calls.
	/// </summary>
	public static GameScene Build()
	{
		GameScene scene = new GameScene();
		GameObject root = new GameObject( "GameMain" );
		// Inactive before any child is added, so Awake on every added component waits for the
		// SetActive(true) at the end, after Set has filled the fields it may read.
		root.SetActive( false );
		scene.Root = root;

		// The controller and the canvas are siblings under the root; the controller reaches the
		// view only through its view_ field.
		GameObject controller = Node( root.transform, "GameMainController", typeof( GameMainController ) );
		GameObject canvas = Node( root.transform, "Canvas", typeof( Canvas ), typeof( CanvasScaler ), typeof( GameMainView ) );
		( (RectTransform)canvas.transform ).sizeDelta = new Vector2( 1360, 768 );
		scene.Canvas = canvas.GetComponent<Canvas>();
		scene.Controller = controller.GetComponent<GameMainController>();
		scene.View = canvas.GetComponent<GameMainView>();
		Set( scene.Controller, "view_", scene.View );

		// The helpers run in this order, which becomes the sibling order of the canvas children
		// and so both the draw order and the order Player.Screen lists them in.
		GameMainView view = scene.View;
		Set( view, "canvas_", scene.Canvas );
		Set( view, "canvas_scaler_", canvas.GetComponent<CanvasScaler>() );
		Set( view, "background_", Picture( canvas.transform, "background" ) );
		// BuildChara, BuildDeck, BuildUI, BuildMessageDialog, BuildTitle and BuildGameOver are
		// instance methods because they also fill the public button fields of scene.
		Set( view, "chara_", scene.BuildChara( canvas.transform ) );
		Set( view, "odds_", BuildOdds( canvas.transform ) );
		Set( view, "deck_", scene.BuildDeck( canvas.transform ) );
		Set( view, "double_up_", BuildDoubleUp( canvas.transform ) );
		Set( view, "ui_", scene.BuildUI( canvas.transform ) );
		Set( view, "message_dialog_", scene.BuildMessageDialog( canvas.transform ) );
		Set( view, "title_", scene.BuildTitle( canvas.transform ) );
		Set( view, "game_over_", scene.BuildGameOver( canvas.transform ) );
		// AdMob requests its ad in Start, which runs only once the root is active.
		Set( view, "admob_", Node( canvas.transform, "admob", typeof( AdMob ) ).GetComponent<AdMob>() );
		Set( view, "bottom_mask_", Picture( canvas.transform, "bottom_mask" ) );

		// Activation runs the deferred Awake of every component in the tree, now that all
		// serialized fields are set.
		root.SetActive( true );
		return scene;
	}

	GMViewChara BuildChara( Transform parent )
	{
		GMViewChara chara = Node( parent, "chara", typeof( GMViewChara ) ).GetComponent<GMViewChara>();
		// One pose sprite per E_CHARA_IMAGE name, in enum order, and the same array is shared by
		// all four images.
		Sprite[] poses = Sprites( Enum.GetNames( typeof( CharaImage.E_CHARA_IMAGE ) ) );
		CharaDisplay[] displays = new CharaDisplay[2];
		CharaButtons = new CharaButton[4];
		for ( int i = 0; i < displays.Length; i++ ) {
			displays[i] = Node( chara.transform, "display" + i, typeof( CanvasGroup ), typeof( CharaDisplay ) ).GetComponent<CharaDisplay>();
			CharaImage[] images = new CharaImage[2];
			string[] names = { "top", "bottom" };
			for ( int j = 0; j < images.Length; j++ ) {
				// Each image object carries Image, CharaImage and CharaButton together, so the tap
				// target is the picture itself.
				GameObject gm = Node( displays[i].transform, names[j], typeof( Image ), typeof( CharaImage ), typeof( CharaButton ) );
				( (RectTransform)gm.transform ).sizeDelta = new Vector2( 128, 128 );
				images[j] = gm.GetComponent<CharaImage>();
				Set( images[j], "IconsArray_", poses );
				CharaDisplay disp = displays[i];
				CharaButton button = gm.GetComponent<CharaButton>();
				// A tap on either image of a display goes to that display's OnCharaTap.
				button.onClick.AddListener( disp.OnCharaTap );
				// Example: i = 1, j = 0 gives slot 2, the top image of the second display.
				CharaButtons[i * 2 + j] = button;
			}
			Set( displays[i], "canvas_group_", displays[i].GetComponent<CanvasGroup>() );
			Set( displays[i], "chara_image_", images );
		}
		Set( chara, "chara_display_", displays );
		return chara;
	}

	static GMViewOdds BuildOdds( Transform parent )
	{
		GMViewOdds odds = Node( parent, "odds", typeof( GMViewOdds ) ).GetComponent<GMViewOdds>();
		Sprite normal = Blank( "plate" );
		Sprite highlight = Blank( "plate_highlight" );
		GMViewOddsPlate[] plates = new GMViewOddsPlate[odds_num_g];
		for ( int i = 0; i < plates.Length; i++ ) {
			plates[i] = Node( odds.transform, "plate" + i, typeof( GMViewOddsPlate ) ).GetComponent<GMViewOddsPlate>();
			// plate0 sits at y = 300 and each next plate 40 lower, down to plate9 at y = -60.
			plates[i].transform.localPosition = new Vector3( 0, 300 - i * 40, 0 );
			// plate_ holds the normal image at index 0 and the highlight at index 1; every plate
			// shares the same two sprites.
			Set( plates[i], "plate_", new Image[] { Picture( plates[i].transform, "normal", normal ), Picture( plates[i].transform, "highlight", highlight ) } );
			// Name and odds labels start empty, so Player.Screen skips them until the view writes
			// text.
			Set( plates[i], "name_", Label( plates[i].transform, "name", "" ) );
			Set( plates[i], "odds_", Label( plates[i].transform, "odds", "" ) );
		}
		Set( odds, "odds_plate_", plates );
		return odds;
	}

	GMViewDeck BuildDeck( Transform parent )
	{
		GMViewDeck deck = Node( parent, "deck", typeof( GMViewDeck ) ).GetComponent<GMViewDeck>();
		// One 54-entry sprite array serves every card, player and double-up alike.
		Sprite[] cards = CardSprites();

		GameObject card_root = Node( deck.transform, "cards", typeof( Layouter ) );
		// With five children the layouter puts cards at (i - 2) * 200, the same x values the hold
		// marks get below.
		Set( card_root.GetComponent<Layouter>(), "spacing_", 200.0f );
		CardImage[] card = new CardImage[card_num_g];
		Cards = new Button[card_num_g];
		for ( int i = 0; i < card.Length; i++ ) {
			card[i] = Card( card_root.transform, "card" + i, cards );
			Cards[i] = card[i].gameObject.AddComponent<Button>();
			// Copy of i for the lambda: a for-loop variable is one variable for the whole loop, so
			// capturing i directly would make every card report 5.
			int no = i;
			Cards[i].onClick.AddListener( () => deck.OnCard( no ) );
		}

		GameObject holds = Node( deck.transform, "holds" );
		Sprite hold_sprite = Blank( "hold" );
		GameObject[] hold = new GameObject[card_num_g];
		for ( int i = 0; i < hold.Length; i++ ) {
			hold[i] = Picture( holds.transform, "hold" + i, hold_sprite ).gameObject;
			// x = (i - 2) * 200 gives -400, -200, 0, 200, 400, placing each hold mark 150 below
			// its card.
			hold[i].transform.localPosition = new Vector3( ( i - 2 ) * 200.0f, -150, 0 );
		}

		GameObject dup_card_root = Node( deck.transform, "dup_cards", typeof( Layouter ) );
		// Nine double-up cards at spacing 130, which the layouter puts at (i - 4) * 130.
		Set( dup_card_root.GetComponent<Layouter>(), "spacing_", 130.0f );
		CardImage[] dup_card = new CardImage[dup_card_num_g];
		for ( int i = 0; i < dup_card.Length; i++ ) {
			dup_card[i] = Card( dup_card_root.transform, "dup_card" + i, cards );
			dup_card[i].gameObject.AddComponent<Button>();
		}

		GameObject highlow_root = Node( deck.transform, "highlows" );
		// One mark sprite per E_SELECT name, shared by all nine markers.
		Sprite[] marks = Sprites( Enum.GetNames( typeof( HighLowSelectImage.E_SELECT ) ) );
		HighLowSelectImage[] highlow = new HighLowSelectImage[dup_card_num_g];
		for ( int i = 0; i < highlow.Length; i++ ) {
			highlow[i] = Node( highlow_root.transform, "highlow" + i, typeof( HighLowSelectImage ) ).GetComponent<HighLowSelectImage>();
			// (i - 4) * 130 runs from -520 to 520, lining each marker up under its double-up card.
			highlow[i].transform.localPosition = new Vector3( ( i - 4 ) * 130.0f, -150, 0 );
			Set( highlow[i], "IconsArray_", marks );
		}

		// Each row is handed over as its root object, its item array and its layouter.
		Set( deck, "card_root_", card_root );
		Set( deck, "card_", card );
		Set( deck, "card_layouter_", card_root.GetComponent<Layouter>() );
		Set( deck, "holds_", holds );
		Set( deck, "hold_", hold );
		Set( deck, "dup_card_root_", dup_card_root );
		Set( deck, "dup_card_", dup_card );
		Set( deck, "dup_card_layouter_", dup_card_root.GetComponent<Layouter>() );
		Set( deck, "highlow_root_", highlow_root );
		Set( deck, "highlow_", highlow );
		return deck;
	}

	static GMViewDoubleUp BuildDoubleUp( Transform parent )
	{
		GMViewDoubleUp double_up = Node( parent, "double_up", typeof( GMViewDoubleUp ) ).GetComponent<GMViewDoubleUp>();
		// 数字 1 文字の prefab (シーン外、非アクティブ)
		GameObject digit = new GameObject( "digit" );
		// The template is inactive, so its NumberImage gets no Awake, and the clones SpriteString
		// makes from it start inactive until SpriteString activates them.
		digit.SetActive( false );
		NumberImage number = digit.AddComponent<NumberImage>();
		Sprite[] digits = new Sprite[10];
		for ( int i = 0; i < digits.Length; i++ ) {
			// Digit sprites are 51 x 64 and named "0" to "9", so index n is the sprite for digit
			// n.
			digits[i] = Blank( i.ToString(), 51, 64 );
		}
		Set( number, "IconsArray_", digits );
		// Set directly, since the inactive template gets no Awake to apply its icon.
		number.Image.sprite = digits[0];

		string[] names = { "won_number", "dup_number" };
		foreach ( string name in names ) {
			GameObject gm = Node( double_up.transform, name, typeof( NumberString ) );
			Set( gm.GetComponent<NumberString>(), "prefab_", digit );
			// The field name is the node name plus "_", giving won_number_ and dup_number_; both
			// strings clone the same template.
			Set( double_up, name + "_", gm.GetComponent<NumberString>() );
		}
		return double_up;
	}

	GMViewUI BuildUI( Transform parent )
	{
		GMViewUI ui = Node( parent, "ui", typeof( GMViewUI ) ).GetComponent<GMViewUI>();
		GameObject bet = Node( ui.transform, "bet" );
		Set( ui, "bet_", bet );
		// The bet amount label starts empty and appears in Player.Screen only once the view writes
		// text.
		Set( ui, "bet_coin_", Label( bet.transform, "bet_coin", "" ) );
		// 押している間の処理は Player が OnBet…PointerDown / PointerUp で行う
		BetUp = Tappable( bet.transform, "up", null );
		BetDown = Tappable( bet.transform, "down", null );
		Set( ui, "bet_up_button_", BetUp );
		Set( ui, "bet_down_button_", BetDown );
		Deal = Tappable( ui.transform, "deal", ui.OnDeal );
		Set( ui, "bet_deal_", Deal );

		GameObject result = Node( ui.transform, "result" );
		string[] names = { "win", "lose", "tie" };
		// results_ follows the names order: win, lose, tie.
		GameObject[] results = new GameObject[names.Length];
		for ( int i = 0; i < results.Length; i++ ) {
			results[i] = Picture( result.transform, names[i] ).gameObject;
		}
		Set( ui, "result_root_", result );
		Set( ui, "results_", results );
		Set( ui, "info_coin_", Label( ui.transform, "credit", "" ) );
		return ui;
	}

	GMViewMessageDialog BuildMessageDialog( Transform parent )
	{
		GMViewMessageDialog dialog = Node( parent, "message_dialog", typeof( GMViewMessageDialog ) ).GetComponent<GMViewMessageDialog>();
		// mask_ and board_ are stored as GameObjects, not as Images.
		Set( dialog, "mask_", Picture( dialog.transform, "mask" ).gameObject );
		GameObject board = Picture( dialog.transform, "board" ).gameObject;
		Set( dialog, "board_", board );
		Set( dialog, "message_text_", Label( board.transform, "message", "" ) );

		// Each button pair has its own group object under the board, and the dialog receives the
		// groups rather than the buttons.
		GameObject yes_no = Node( board.transform, "yes_no" );
		Yes = Tappable( yes_no.transform, "yes", dialog.OnYes );
		No = Tappable( yes_no.transform, "no", dialog.OnNo );
		Set( dialog, "yes_no_", yes_no );

		GameObject high_low = Node( board.transform, "high_low" );
		High = Tappable( high_low.transform, "high", dialog.OnHigh );
		Low = Tappable( high_low.transform, "low", dialog.OnLow );
		Set( dialog, "high_low_", high_low );
		return dialog;
	}

	GMViewTitle BuildTitle( Transform parent )
	{
		GMViewTitle title = Node( parent, "title", typeof( GMViewTitle ) ).GetComponent<GMViewTitle>();
		// The title mask is a RawImage with no texture, so Player.Content finds no Image on it and
		// it prints no line of its own.
		Set( title, "mask_", Node( title.transform, "mask", typeof( RawImage ) ).GetComponent<RawImage>() );
		Set( title, "chara_", Picture( title.transform, "title_chara" ) );
		Set( title, "logo_", Picture( title.transform, "logo" ) );
		StartButton = Tappable( title.transform, "start", title.OnTitleStart );
		// start_button_ takes the Image that Tappable created, not the Button.
		Set( title, "start_button_", StartButton.GetComponent<Image>() );
		// The only label created with non-empty text, so it is the one label in the first screen
		// dump.
		Set( title, "copyright_", Label( title.transform, "copyright", "(c) copyright" ) );
		return title;
	}

	GMViewGameOver BuildGameOver( Transform parent )
	{
		// The game-over node is itself an Image showing the blank game_over sprite, with the
		// continue button as its child.
		GMViewGameOver game_over = Node( parent, "game_over", typeof( Image ), typeof( GMViewGameOver ) ).GetComponent<GMViewGameOver>();
		game_over.GetComponent<Image>().sprite = Blank( "game_over" );
		Continue = Tappable( game_over.transform, "continue", game_over.OnContinue );
		return game_over;
	}

	//----------------------------------------------------------
	// 親の下に作ってから部品を付ける(非アクティブな親の下なので Awake は起動時)
	static GameObject Node( Transform parent, string name, params Type[] components )
	{
		GameObject gm = new GameObject( name );
		// worldPositionStays false keeps the new node's default local position, rotation and scale
		// relative to its parent.
		gm.transform.SetParent( parent, false );
		foreach ( Type type in components ) {
			// AddComponent also adds components the type requires; an Image, for instance, brings
			// a RectTransform.
			gm.AddComponent( type );
		}
		return gm;
	}

	static Image Picture( Transform parent, string name, Sprite sprite = null )
	{
		Image image = Node( parent, name, typeof( Image ) ).GetComponent<Image>();
		// With no sprite given, the blank is named after the node, so the screen dump prints a
		// line such as "logo: logo".
		image.sprite = sprite != null ? sprite : Blank( name );
		return image;
	}

	static Text Label( Transform parent, string name, string text )
	{
		Text label = Node( parent, name, typeof( Text ) ).GetComponent<Text>();
		label.text = text;
		return label;
	}

	static Button Tappable( Transform parent, string name, UnityAction on_click )
	{
		// The Button sits on the picture object, so its node prints with its sprite name in
		// Player.Screen.
		Button button = Picture( parent, name ).gameObject.AddComponent<Button>();
		// A null action adds no listener, leaving the button to other handlers such as the bet
		// pointer callbacks.
		if ( on_click != null ) {
			button.onClick.AddListener( on_click );
		}
		return button;
	}

	static CardImage Card( Transform parent, string name, Sprite[] cards )
	{
		CardImage card = Node( parent, name, typeof( CardImage ) ).GetComponent<CardImage>();
		Set( card, "IconsArray_", cards );
		// Every card starts showing the Back entry.
		Set( card, "kind_", CardTableAccessor.ID.Back );
		return card;
	}

	// CardTableAccessor.ID の順(1 から): S, H, D, C の 01-13, J_00, Back
	static Sprite[] CardSprites()
	{
		// 52 suited names plus J_00 and Back make 54 entries.
		string[] names = new string[54];
		string[] suits = { "S", "H", "D", "C" };
		for ( int i = 0; i < 52; i++ ) {
			// i / 13 picks the suit and i % 13 + 1 the rank: i = 14 gives "H_02", i = 51 gives
			// "C_13".
			names[i] = suits[i / 13] + "_" + ( i % 13 + 1 ).ToString( "00" );
		}
		names[52] = "J_00";
		names[53] = "Back";
		return Sprites( names );
	}

	static Sprite[] Sprites( string[] names )
	{
		Sprite[] sprites = new Sprite[names.Length];
		for ( int i = 0; i < names.Length; i++ ) {
			sprites[i] = Blank( names[i] );
		}
		return sprites;
	}

	// 表示内容の名前を付けた空のスプライト
	static Sprite Blank( string name, int width = 4, int height = 4 )
	{
		// Each call makes its own width x height texture with the pivot at the centre.
		Sprite sprite = Sprite.Create( new Texture2D( width, height ), new Rect( 0, 0, width, height ), new Vector2( 0.5f, 0.5f ) );
		sprite.name = name;
		return sprite;
	}

	// Unity のローダーと同じく、非公開のフィールド(基底クラスのものも)を埋める
	static void Set( object target, string field, object value )
	{
		Type type = target.GetType();
		FieldInfo info;
		// DeclaredOnly looks at one class per step, and the loop climbs BaseType until the field
		// is found, because private fields of a base class are invisible from the derived Type. A
		// name found nowhere leaves type null, and the next GetField throws
		// NullReferenceException.
		while ( ( info = type.GetField( field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly ) ) == null ) {
			type = type.BaseType;
		}
		// value must be assignable to the field's type, or SetValue throws ArgumentException;
		// spacing_ is given a float for this reason.
		info.SetValue( target, value );
	}
}
