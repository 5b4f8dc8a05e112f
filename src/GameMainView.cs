/*
 * Holds the scene's UI parts assigned in the inspector, with a getter and a show/hide method for
 * each. On Awake it makes itself the event receiver for the deck, UI, title, game-over and dialog
 * parts, and sizes a bottom mask for screens narrower than 1360 by 768. SetNotify then points
 * those parts and the character part at the given receiver, and the view's own event methods
 * forward anything still reaching it to that receiver.
 */
using UnityEngine;

public class GameMainView : MonoBehaviour , GameMain.GMViewDeck.INotify, GameMain.GMViewUI.INotify, GameMain.GMViewTitle.INotify, GameMain.GMViewGameOver.INotify, GameMain.GMViewMessageDialog.INotify {
	/// <summary>
	/// Joins all the part callback interfaces into one contract; GameMainController implements it
	/// and passes itself in from its own Awake.
	/// </summary>
	public interface Notify : GameMain.GMViewDeck.INotify, GameMain.GMViewUI.INotify, GameMain.GMViewTitle.INotify, GameMain.GMViewGameOver.INotify, GameMain.GMViewMessageDialog.INotify, GameMain.GMViewChara.INotify, GameMain.CharaDisplay.INotify {
		void OnCard( int no );
		void OnEnterCard( int no );
		void OnExitCard( int no );
		void OnBetUp();
		void OnBetDown();
		void OnDeal();
		void OnTitleStart();
		void OnContinue();
		void OnYes();
		void OnNo();
		void OnHigh();
		void OnLow();
		void OnCharaTap();
	}

	/// <summary>
	/// The forwarding methods below need SetNotify to have run, since they call this without a
	/// check.
	/// </summary>
	Notify notify_ = null;

	[SerializeField]
	Canvas canvas_;
	public Canvas Canvas{
		get { return canvas_; }
	}

	[SerializeField]
	UnityEngine.UI.CanvasScaler canvas_scaler_;
	public UnityEngine.UI.CanvasScaler CanvasScaler {
		get{ return canvas_scaler_; }
	}

	[SerializeField]
	UnityEngine.UI.Image background_;
	public void SetActiveBackground( bool b_active )
	{
		background_.gameObject.SetActive (b_active);
	}

	[SerializeField]
	GameMain.GMViewChara chara_;
	public GameMain.GMViewChara Chara {
		get{ return chara_; }
	}
	public void SetActiveChara( bool b_active )
	{
		chara_.gameObject.SetActive (b_active);
	}

	[SerializeField]
	GameMain.GMViewDeck deck_;
	public GameMain.GMViewDeck Deck {
		get{ return deck_; }
	}
	public void SetActiveDeck( bool b_active )
	{
		deck_.gameObject.SetActive (b_active);
	}

	[SerializeField]
	GameMain.GMViewMessageDialog message_dialog_;
	public GameMain.GMViewMessageDialog MessageDialog {
		get{ return message_dialog_; }
	}
	public void SetActiveMessageDialog( bool b_active )
	{
		message_dialog_.gameObject.SetActive (b_active);
	}

	[SerializeField]
	GameMain.GMViewTitle title_;
	public GameMain.GMViewTitle Title {
		get{ return title_; }
	}
	public void SetActiveTitle( bool b_active )
	{
		title_.gameObject.SetActive (b_active);
	}

	[SerializeField]
	GameMain.GMViewOdds odds_;
	public GameMain.GMViewOdds Odds {
		get {
			return odds_;
		}
	}
	public void SetActiveOdds( bool b_active )
	{
		odds_.gameObject.SetActive (b_active);
	}

	[SerializeField]
	GameMain.GMViewDoubleUp double_up_;
	public GameMain.GMViewDoubleUp DoubleUp {
		get {
			return double_up_;
		}
	}
	public void SetActiveDoubleUp( bool b_active )
	{
		double_up_.gameObject.SetActive (b_active);
	}

	[SerializeField]
	AdMob admob_;
	public AdMob Admob {
		get{ return admob_; }
	}

	[SerializeField]
	GameMain.GMViewGameOver game_over_;
	public GameMain.GMViewGameOver GameOver {
		get {
			return game_over_;
		}
	}
	public void SetActiveGameOver( bool b_active )
	{
		game_over_.gameObject.SetActive (b_active);
	}

	[SerializeField]
	GameMain.GMViewUI ui_;
	public GameMain.GMViewUI UI {
		get {
			return ui_;
		}
	}
	public void SetActiveUI( bool b_active )
	{
		ui_.gameObject.SetActive (b_active);
	}

	[SerializeField]
	UnityEngine.UI.Image bottom_mask_;

	/// <summary>
	/// Hands the receiver to each part directly, replacing this view. If the view's Awake runs
	/// afterwards, InitNotify points the parts back at this view, whose forwarders still reach the
	/// same receiver, so either Awake order delivers events.
	/// </summary>
	public void SetNotify( Notify notify )
	{
		notify_ = notify;
		deck_.SetNotify (notify);
		ui_.SetNotify (notify);
		title_.SetNotify (notify);
		game_over_.SetNotify (notify);
		message_dialog_.SetNotify (notify);
		chara_.SetNotify (notify);
	}

	void InitNotify()
	{
		// The character part is not set here; it gets a receiver only through SetNotify.
		deck_.SetNotify (this);
		ui_.SetNotify (this);
		title_.SetNotify (this);
		game_over_.SetNotify (this);
		message_dialog_.SetNotify (this);
	}

	void InitLayout()
	{
		float aspect = (float)Screen.width / (float)Screen.height;

		const float def_width = 1360;
		const float def_height = 768;

		const float def_aspect = def_width / def_height;


		// On a screen narrower than 1360/768, the height that width 1360 needs exceeds 768; the
		// mask covers half that excess plus one, truncated. Example: 1024x768 gives 1360/1.333 =
		// 1020, (1020 - 768) / 2 + 1 = 127.
		if ( aspect < def_aspect ) {

			bottom_mask_.GetComponent<RectTransform>().sizeDelta = new Vector2 ( def_width, (int)( (def_width / aspect - def_height ) / 2 + 1 ) );
			bottom_mask_.gameObject.SetActive( true );
		}
		else {
			bottom_mask_.gameObject.SetActive( false );
		}
	}

	// GameMainView.Notify
	public void OnCard( int no ) {
		notify_.OnCard (no);
	}
	public void OnEnterCard( int no ) {
		notify_.OnEnterCard (no);
	}
	public void OnExitCard( int no ) {
		notify_.OnExitCard (no);
	}
	public void OnBetUp() {
		notify_.OnBetUp ();
	}
	public void OnBetDown() {
		notify_.OnBetDown ();
	}
	public void OnDeal() {
		notify_.OnDeal ();
	}
	public void OnTitleStart() {
		notify_.OnTitleStart();
	}
	public void OnContinue() {
		notify_.OnContinue();
	}
	public void OnYes() {
		notify_.OnYes();
	}
	public void OnNo() {
		notify_.OnNo();
	}
	public void OnHigh() {
		notify_.OnHigh();
	}
	public void OnLow() {
		notify_.OnLow();
	}

	//------------------------
	void Awake() {
		InitNotify ();
		InitLayout ();
	}
};
