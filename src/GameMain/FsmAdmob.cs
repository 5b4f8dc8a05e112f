/*
 * Game mode that shows an interstitial ad: Enter registers an end callback and displays the ad,
 * and each Execute polls the flag that callback sets, switching to Init mode once it is set.
 */
using UnityEngine ;

namespace GameMain
{
	public class FsmAdmob : GameMainController.GameMainFSMBase
	{
		private bool	is_end_ ;

		public FsmAdmob( GameMainController controller ) : base( controller ) {
			Transition( trAdmob ) ;
		}

		public static GameMainController.GameMainFSMBase create( GameMainController controller ) {
			return new FsmAdmob( controller ) ;
		}

		// state

		private FSMBase.Signal trAdmob( FSMBase.Signal signal ) {
			switch ( signal ) {
			case FSMBase.Signal.Enter :
				// Cleared on each entry so a flag left from an earlier ad cannot skip this one.
				is_end_ = false ;
				View.Admob.SetEndCallback( () => {
					is_end_ = true ;
				} ) ;
				View.Admob.displayInterstitial() ;
				
				break ;
			case FSMBase.Signal.Execute :
				if ( is_end_ ) {
					Controller.changeMode( GameMainController.Mode.Init ) ;
				}
				break ;
			case FSMBase.Signal.Exit :
				break ;
			}
			return signal ;
		}
	}
}
