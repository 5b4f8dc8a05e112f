/// <summary>
/// 状態関数(State)に Enter / Execute / Exit を送る状態遷移の基底
/// </summary>
public class FSMBase
{
	public enum Signal {
		Enter,
		Execute,
		Exit,
	}

	/// <summary>
	/// One function handles all three signals; its return value is ignored here.
	/// </summary>
	public delegate Signal State( Signal signal );

	State state_ = null;

	// 現在の状態に Exit、新しい状態に Enter を送り、前の状態を返す
	protected virtual State Transition( State state )
	{
		State old_state = state_;
		if ( old_state != null ) {
			// The old state gets Exit before state_ changes.
			old_state( Signal.Exit );
		}
		state_ = state;
		state_( Signal.Enter );
		return old_state;
	}

	public void Update()
	{
		if ( state_ != null ) {
			state_( Signal.Execute );
		}
	}

	public void Exit()
	{
		// state_ stays set, so a later Update still sends Execute.
		if ( state_ != null ) {
			state_( Signal.Exit );
		}
	}
}
