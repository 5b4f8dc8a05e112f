/*
 * Game-over mode: Enter asks the character to show the game-over line, and then the first Yes or
 * No answer decides. Yes waits a short delay in Execute and then replays; No fades the character,
 * closes the dialog, then goes idle and quits.
 */
using UnityEngine ;
using System.Collections ;

namespace GameMain
{
	public class FsmGameOver : GameMainController.GameMainFSMBase
	{
		private bool	is_continue_ ;
		private bool	is_input_ ;
		private float	delta_time_ ;

		private const float delay_time_g = 0.5f ;

		public FsmGameOver( GameMainController controller ) : base( controller ) {
			Transition( trGameOver ) ;
		}

		public static GameMainController.GameMainFSMBase create( GameMainController controller ) {
			return new FsmGameOver( controller ) ;
		}

		/// <summary>
		/// SetSituation refuses while another line is still showing, so this retries once per frame
		/// until it is accepted.
		/// </summary>
		private IEnumerator SituationGameOver() {
			while ( ! CharaCtrl.SetSituation(
				  CharaControl.E_SITUATION.GameOver,
				  () => {
				} ) ) {
				yield return null ;
			}
			yield return null ;
		}

		// state

		private FSMBase.Signal trGameOver( FSMBase.Signal signal ) {
			switch ( signal ) {
			case FSMBase.Signal.Enter :
				is_continue_ = false ;
				is_input_    = false ;
				Controller.StartCoroutine( SituationGameOver() ) ;
				break ;
			case FSMBase.Signal.Execute :
				if ( is_continue_ ) {
					delta_time_ += Time.deltaTime ;
					// delta_time_ counts from the Yes press; once it passes delay_time_g seconds
					// Replay runs a single time, because is_continue_ is cleared right after.
					if ( delta_time_ > delay_time_g ) {
						Controller.Replay() ;
						is_continue_ = false ;
						View.MessageDialog.Close( null ) ;
					}
				}
				break ;
			case FSMBase.Signal.Exit :
				break ;
			}
			return signal ;
		}

		public override void OnYes() {
			// is_input_ lets only the first answer through.
			if ( ! is_input_ ) {
				is_input_    = true ;
				is_continue_ = true ;
				delta_time_  = 0.0f ;
			}
		}

		public override void OnNo() {
			if ( ! is_input_ ) {
				is_input_ = true ;
				View.Chara.FadeOut( 0.5f ) ;
				View.MessageDialog.Close( () => {
					Controller.changeMode( GameMainController.Mode.Idle ) ;
					AppWrapper.Quit() ;
				} ) ;
			}
		}

		public override void OnCharaTap() {
			
		}
	}
}
