/*
 * Runs the game as a state machine: each Mode value maps to a factory in a table, and exactly one
 * state object is current at a time. Unity's Start, Update and OnGUI call start, update and
 * updateGUI, which drive that state. Every view event the controller receives is passed straight
 * to the current state, whose base class ignores it unless the state overrides it. States reach
 * the view, character control, notifier and sound through the controller, and switch by calling
 * changeMode, which exits the old state before building the new one.
 */
using UnityEngine;
using System.Reflection;
using GameMain;

public class GameMainController : MonoBehaviour, GameMainView.Notify, GMViewDeck.INotify, GMViewUI.INotify, GMViewTitle.INotify, GMViewGameOver.INotify, GMViewMessageDialog.INotify, GMViewChara.INotify, CharaDisplay.INotify
{
	public enum Mode {
		Idle,

		Setup,
		Title,
		Init,

		Bet,
		PokerDealCard,
		PokerSelectCard,
		PokerChangeCard,
		PokerResult,
		DupChallenge,
		DupDealCard,
		DupSelectHighLow,
		DupSelectedOpen,
		DupResult,

		GameOver,

		AdMob,

		Num
	};

	public GameMainFSMBase CurrentState {
		get {
			return currentState_;
		}	
	}

	/// <summary>
	/// Requires start to have run, since currentState_ is used without a null check. Exit runs
	/// while CurrentMode still names the old mode, and the new state's constructor already sees the
	/// updated CurrentMode and LastMode.
	/// </summary>
	public void changeMode( Mode mode )
	{
		currentState_.Exit();
		LastMode = CurrentMode;
		CurrentMode = mode;

		Debug.Log ("mode = " + mode);

		currentState_ = create( mode );
	}

	public void start()
	{
		// No Exit call here because no state exists yet; LastMode keeps its default, Idle, the
		// first enum member.
		CurrentMode = Mode.Setup;
		currentState_ = create(Mode.Setup);
	}

	public void end()
	{
		// Always reports false to the callback registered through SetEndNotify; with none
		// registered nothing happens.
		if (cbEndCallback_ != null) {
			cbEndCallback_ (false);
		}
	}

	public void update() {

		// The null check covers frames that run before start has created a state.
		if( currentState_ != null ) {
			currentState_.Update();
		}
	}

	public void updateGUI() {


		if( currentState_ != null ) {
			currentState_.updateGUI();
		}
	}

	public Mode LastMode {get; private set;}
	public Mode CurrentMode{ get; private set;}

	public void Replay()
	{
		// Coins and bet limits go back to their starting values before the AdMob state begins.
		Singleton<GameMainData>.Instance.Reset();
		changeMode(Mode.AdMob);
	}

	[SerializeField]
	GameMainView view_;

	CharaControl chara_control_ = null;
	/// <summary>
	/// Base type of every state the factory table builds; each event has an empty default so a
	/// state overrides only what it handles, and view, sound and mode changes go through the owning
	/// controller.
	/// </summary>
	public class GameMainFSMBase : FSMBase, GameMainView.Notify, GMViewDeck.INotify, GMViewUI.INotify, GMViewTitle.INotify, GMViewGameOver.INotify, GMViewMessageDialog.INotify, GMViewChara.INotify, CharaDisplay.INotify
	{
		public GameMainFSMBase(GameMainController controller) {
			Controller = controller;
		}

		public virtual void updateGUI( )
		{
		}

		protected GameMainController Controller {get; private set;}

		//---------------------------------
		/// 何もしない状態
		//---------------------------------
		protected int trIdle( int signal )
		{
			return 0;
		}

		protected GameMainView View {
			get {
				return Controller.View;
			}
		}

		protected CharaControl CharaCtrl {
			get {
				return Controller.CharaCtrl;
			}
		}

		protected NotifyEvent Notify {
			get {
				return Controller.Notify;
			}
		}

		protected void PlaySe(SoundSe.Id se_id)
		{
			Controller.PlaySe (se_id);
		}

		protected void PlayBgm(SoundSe.Id bgm_id)
		{
			Controller.PlayBgm (bgm_id);
		}

		protected void FadeOutBgm(float second)
		{
			Controller.FadeOutBgm (second);
		}

		protected void changeMode( Mode mode ) {
			Controller.changeMode (mode);
		}

		//---------------------------------
		/// 状態遷移処理
		//---------------------------------
		protected FSMBase.Signal trWait( FSMBase.Signal signal )
		{
			return signal;
		}

		protected void cbBlank()
		{
		}

		protected override State Transition( State state )
		{
			return base.Transition( state );
		}

		//---------------------------------
		/// イベント処理
		//---------------------------------
		public virtual void OnCard( int no  )
		{
		}

		public virtual void OnEnterCard( int no )
		{
		}

		public virtual void OnExitCard( int no )
		{
		}

		public virtual void OnDoubleUpYes() {
		}

		public virtual void OnDoubleUpNo() {
		}

		public virtual void OnBetUp() {
		}

		public virtual void OnBetDown() {
		}

		public virtual void OnDeal(){
		}

		public virtual void OnExit(){
		}


		public virtual void OnTitleStart() {
		}

		public virtual void OnContinue() {
		}

		/// <summary>
		/// OnYes, OnNo, OnHigh and OnLow log their method name when not overridden, while the other
		/// defaults stay silent.
		/// </summary>
		public virtual void OnYes() {
			Debug.Log ("No Implement. " + MethodBase.GetCurrentMethod().Name);
		}

		public virtual void OnNo() {
			Debug.Log ("No Implement. " + MethodBase.GetCurrentMethod().Name);
		}

		public virtual void OnHigh() {
			Debug.Log ("No Implement. " + MethodBase.GetCurrentMethod().Name);
		}

		public virtual void OnLow() {
			Debug.Log ("No Implement. " + MethodBase.GetCurrentMethod().Name);
		}

		public virtual void OnCharaTap() {
			// Taps are ignored while the character is mid-change or the message dialog is waiting
			// for a selection.
			if (!CharaCtrl.IsChange && !View.MessageDialog.IsSelect) {
				CharaCtrl.SetSituation (CharaControl.E_SITUATION.Tap, null);	
			}
		}
	};

	//---------------------------------
	/// 待機状態
	//---------------------------------
	private class Idle : GameMainFSMBase {

		// コンストラクタ
		public Idle (GameMainController controller) : base(controller) {}

		// 生成関数
		public static GameMainFSMBase create( GameMainController controller ) {
			return new Idle(controller);
		}
	};

	private delegate GameMainFSMBase CreateInstance( GameMainController controller );

	//----------------------------
	// 状態テーブル定義
	//----------------------------
	private readonly CreateInstance[] factoryState_ = new CreateInstance[] {
		Idle.create,
		GameMain.FsmSetup.create,
		GameMain.FsmTitle.create,
		GameMain.FsmInit.create,
		GameMain.FsmBet.create,
		GameMain.FsmPokerDealCard.create,
		GameMain.FsmPokerSelectCard.create,
		GameMain.FsmPokerChangeCard.create,
		GameMain.FsmPokerResult.create,
		GameMain.FsmDupChallenge.create,
		GameMain.FsmDupDealCard.create,
		GameMain.FsmDupSelectHighLow.create,
		GameMain.FsmDupSelectedOpen.create,
		GameMain.FsmDupResult.create,
		GameMain.FsmGameOver.create,
		GameMain.FsmAdmob.create
	};

	//---------------------------------
	/// 状態保持変数
	//---------------------------------
	private GameMainFSMBase currentState_;
	private Callback<bool> cbEndCallback_;
	private NotifyEvent notify_event_;

	//---------------------------------
	/// 生成メソッド
	//---------------------------------
	GameMainFSMBase create( Mode mode )
	{
		// For example Mode.Bet is 4 and selects FsmBet.create.
		return factoryState_ [(int)mode](this);
	}
	protected GameMainView View {
		get {
			return view_;
		}
	}

	protected CharaControl CharaCtrl {
		get {
			return chara_control_;
		}
	}

	protected NotifyEvent Notify {
		get {
			return notify_event_;
		}
	}

	private void SetEndNotify( Callback<bool> cbEnd )
	{
		// A later call replaces the earlier callback.
		cbEndCallback_ = cbEnd;
	}

	protected void PlaySe(SoundSe.Id se_id)
	{
		DaemonLocator<SoundSe>.Instance.Play (se_id);		
	}

	protected void PlayBgm(SoundSe.Id bgm_id)
	{
		// BGM play and fade both target channel SoundSe.bgm_ch_g, while sound effects use Play's
		// default channel.
		DaemonLocator<SoundSe>.Instance.Play (bgm_id, SoundSe.bgm_ch_g);		
	}

	protected void FadeOutBgm(float second)
	{
		DaemonLocator<SoundSe>.Instance.Stop (second, SoundSe.bgm_ch_g);
	}

	private void Awake()
	{
		// Unity runs Awake before Start, so the view routes events here and the character control,
		// notifier and character data exist before start creates the first state. The character
		// data is registered as a listener and reset before it receives the character control.
		view_.SetNotify (this);
		chara_control_ = new CharaControl ();
		chara_control_.SetNotify (View.Chara, View.MessageDialog);
		notify_event_ = new NotifyEvent ();
		CharaData chara_data = Singleton<CharaData>.Instance;
		Notify.AddNotify( chara_data );
		chara_data.Reset ();
		chara_data.SetCharaControl ( chara_control_ );
	}

	private void Start() {
		start ();
	}

	private void Update () {
		update ();
	}

	private void OnGUI()
	{
		Matrix4x4 oldMatrix = AppWrapper.SetupGUIMatrix(); // 関数終了時に戻す用

		// State drawing runs under the app's GUI matrix, which is put back afterwards for any
		// later OnGUI code.
		updateGUI();

		AppWrapper.ResumeGUIMatrix(oldMatrix);
	}

	// GameMainView.Notify
	public void OnCard( int no ) {
		// These forwarders hand each event to whichever state is current when it arrives, so the
		// same input can mean different things per mode.
		CurrentState.OnCard (no);
	}
	public void OnEnterCard( int no ) {
		CurrentState.OnEnterCard (no);
	}
	public void OnExitCard( int no ) {
		CurrentState.OnExitCard (no);
	}
	public void OnDoubleUpYes() {
		CurrentState.OnDoubleUpYes ();
	}
	public void OnDoubleUpNo() {
		CurrentState.OnDoubleUpNo ();
	}
	public void OnBetUp() {
		CurrentState.OnBetUp ();
	}
	public void OnBetDown() {
		CurrentState.OnBetDown ();
	}
	public void OnDeal() {
		CurrentState.OnDeal ();
	}
	public void OnExit() {
		CurrentState.OnExit ();
	}
	public void OnTitleStart() {
		CurrentState.OnTitleStart();
	}
	public void OnContinue() {
		CurrentState.OnContinue();
	}
	public void OnYes() {
		CurrentState.OnYes();
	}
	public void OnNo() {
		CurrentState.OnNo();
	}
	public void OnHigh() {
		CurrentState.OnHigh();
	}
	public void OnLow() {
		CurrentState.OnLow();
	}
	public void OnCharaTap() {
		CurrentState.OnCharaTap ();
	}
}
