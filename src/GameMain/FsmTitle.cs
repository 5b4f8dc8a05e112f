/*
 * Title mode. Enter shows only the title panel and runs TitleTimeLine, which fades the title parts
 * in stage by stage and then enables the start button. A start press after that plays a sound and
 * moves to trToInit, whose TitleEndTimeLine slides and fades the title out while fading the odds,
 * deck and UI in, then switches to Init. Each timeline counts pending tweens and yields frames
 * until every counted tween's callback has run.
 */
using UnityEngine ;
using System.Collections ;

namespace GameMain
{
	public class FsmTitle : GameMainController.GameMainFSMBase
	{
		private bool	b_title_timeline_end_ ;

		public FsmTitle( GameMainController controller ) : base( controller ) {
			Transition( trTitle ) ;
		}

		public static GameMainController.GameMainFSMBase create( GameMainController controller ) {
			return new FsmTitle( controller ) ;
		}
		
		/// <summary>
		/// Remembers the object's local position and puts it back when the tween ends, so the
		/// caller's callback sees it at its start again and the next title run begins from the same
		/// place.
		/// </summary>
		private void SetToPosTween( GameObject gm, Vector3 to_pos,
		                            float delay, float time, iTween.EaseType etype,
		                            Callback callback ) {
			var start_pos = gm.transform.localPosition ;
			TweenUtil.SetToPosTween( gm, to_pos, delay, time, etype, () => {
				gm.transform.localPosition = start_pos ;
				callback() ;
			} ) ;
		}
		
		private void SetAlphaTween( GameObject gm,
		                            float from_alpha, float to_alpha,
		                            float delay, float time, iTween.EaseType etype,
		                            Callback callback ) {
			TweenUtil.SetCanvasGroupAlphaTween( gm, from_alpha, to_alpha,
		                                        delay, time, etype, callback ) ;
		}

		private IEnumerator TitleEndTimeLine( Callback callback ) {
			int effect_block_count = 0 ;

			View.UI.TotalCoin = 0 ;
			View.UI.SetResultActive( false ) ;
			View.Odds.ResetHighlightOdds() ;
			View.Deck.SetDeckMode( GMViewDeck.DeckMode.Poker ) ;
			FadeOutBgm( 0.5f ) ;
			View.SetActiveBackground( true ) ;
			
			var title = View.Title ;
			title.Mask.gameObject.SetActive( false ) ;
			
			var gm = title.StartButton.gameObject ;
			var lpos = gm.transform.localPosition ;
			gm.SetActive(true) ;
			++effect_block_count ; 
			// Slides the start button 100 units down with a back ease and then hides it.
			SetToPosTween( gm, new Vector3( lpos.x, lpos.y - 100, lpos.z ),
					   0.0f, 0.5f, iTween.EaseType.easeInBack,
					   () => {
				title.StartButton.gameObject.SetActive(false) ;
				--effect_block_count ;
			} ) ;
			
			gm = title.Logo.gameObject ;
			lpos = gm.transform.localPosition ;
			gm.SetActive(true) ;
			++effect_block_count ;
			// The logo and character move to fixed x positions of -1200 and 1200, keeping their
			// own y and z.
			SetToPosTween( gm, new Vector3( -1200, lpos.y, lpos.z ),
					   0.0f, 0.5f, iTween.EaseType.easeInBack,
					   () => {
				title.Logo.gameObject.SetActive(false) ;
				--effect_block_count ;
			} ) ;
			
			gm = title.Chara.gameObject ;
			lpos = gm.transform.localPosition ;
			gm.SetActive(true) ;
			++effect_block_count ;
			SetToPosTween( gm, new Vector3( 1200, lpos.y, lpos.z ),
					   0.1f, 0.5f, iTween.EaseType.easeInQuart,
					   () => {
				title.Chara.gameObject.SetActive(false) ;
				--effect_block_count ;
			} ) ;
			// This fade shares the slide's 0.1 s delay and ends at 0.5 s, before the counted slide
			// ends at 0.6 s, so the slide's count covers it.
			SetAlphaTween( gm, 1.0f, 0.0f, 0.1f,
						   0.4f, iTween.EaseType.linear,
						   () => {} ) ;
			
			gm = title.Copyright.gameObject ;
			gm.SetActive(true) ;
			SetAlphaTween( gm, 1.0f, 0.0f, 0.0f,
						   0.4f, iTween.EaseType.linear,
						   () => {} ) ;
		
			gm = View.Odds.gameObject ;
			View.SetActiveOdds( true ) ;
			++effect_block_count ;
			// The odds, deck and UI panels each fade from alpha 0 to 1 over 0.5 s, and each then
			// has its CanvasGroup component destroyed.
			SetAlphaTween( gm, 0.0f, 1.0f, 0.0f,
						   0.5f, iTween.EaseType.linear,
						   () => {
				Object.Destroy( View.Odds.gameObject.GetComponent<CanvasGroup>() ) ;
				--effect_block_count ;
			} ) ;
			
			gm = View.Deck.gameObject ;
			View.SetActiveDeck( true ) ;
			++effect_block_count ;
			SetAlphaTween( gm, 0.0f, 1.0f, 0.0f,
						   0.5f, iTween.EaseType.linear,
						   () => {
				Object.Destroy( View.Deck.gameObject.GetComponent<CanvasGroup>() ) ;
				--effect_block_count ;
			} ) ;
		
			gm = View.UI.gameObject ;
			View.SetActiveUI( true ) ;
			++effect_block_count ;
			SetAlphaTween( gm, 0.0f, 1.0f, 0.0f,
						   0.5f, iTween.EaseType.linear,
						   () => {
				Object.Destroy( View.UI.gameObject.GetComponent<CanvasGroup>() ) ;
				--effect_block_count ;
			} ) ;

			while ( effect_block_count > 0 ) {
				yield return null ;
			}

			// One more frame after the tweens, then the character view is shown and the game music
			// starts before the callback.
			yield return null ;

			View.SetActiveChara( true ) ;
			
			PlayBgm( SoundSe.Id.bgm_game ) ;
			
			callback() ;
		}

		private IEnumerator TitleTimeLine( Callback callback ) {
			int effect_block_count = 0 ;

			var title = View.Title ;

			View.SetActiveBackground( true ) ;

			title.Mask.gameObject.SetActive( false ) ;
			title.Logo.gameObject.SetActive( false ) ;
			title.Chara.gameObject.SetActive( false ) ;
			title.StartButton.gameObject.SetActive( false ) ;
			title.Copyright.gameObject.SetActive( false ) ;
			
			PlayBgm( SoundSe.Id.bgm_title ) ;

			var gm = title.Mask.gameObject ;
			gm.SetActive( true ) ;
			++effect_block_count ;
			// The mask fades out first, and the wait below holds the next stage until it is
			// hidden.
			SetAlphaTween( gm, 1.0f, 0.0f, 0.0f,
			               0.5f, iTween.EaseType.linear,
			               () => {
				// gm is captured by reference and reassigned further down; this still hides the
				// mask because the wait below keeps that reassignment from happening until this
				// callback has run.
				gm.SetActive( false ) ;
				--effect_block_count ;
			} ) ;
			while ( effect_block_count > 0 ) {
				yield return null ;
			}
			
			gm = title.Chara.gameObject ;
			gm.SetActive( true ) ;
			++effect_block_count ;
			SetAlphaTween( gm, 0.0f, 1.0f, 0.0f,
			               0.5f, iTween.EaseType.linear,
			               () => {
				--effect_block_count ;
			} ) ;
			
			gm = title.Logo.gameObject ;
			gm.SetActive( true ) ;
			++effect_block_count ;
			// The logo starts 0.4 s after the character, so this stage lasts 0.9 s.
			SetAlphaTween( gm, 0.0f, 1.0f, 0.4f,
			               0.5f, iTween.EaseType.linear,
			               () => {
				--effect_block_count ;
			} ) ;
			while ( effect_block_count > 0 ) {
				yield return null ;
			}
			
			gm = title.StartButton.gameObject ;
			gm.SetActive( true ) ;
			++effect_block_count ;
			SetAlphaTween( gm, 0.0f, 1.0f, 0.0f,
			               0.3f, iTween.EaseType.linear,
			               () => {
				--effect_block_count ;
			} ) ;
			while ( effect_block_count > 0 ) {
				yield return null ;
			}
			
			title.Copyright.gameObject.SetActive( true ) ;
			
			yield return null ;

			callback() ;
		}

		// state

		private FSMBase.Signal trTitle( FSMBase.Signal signal ) {
			switch ( signal ) {
			case FSMBase.Signal.Enter :
				b_title_timeline_end_ = false ;
				
				View.SetActiveDeck( false ) ;
				View.SetActiveMessageDialog( false ) ;
				View.SetActiveOdds( false ) ;
				View.SetActiveDoubleUp( false ) ;
				View.SetActiveGameOver( false ) ;
				View.SetActiveUI( false ) ;
				View.SetActiveTitle( true ) ;
				View.SetActiveChara( false ) ;
				
				View.Title.SetStartButtonInteractable( false ) ;
				
				// The start button stays non-interactable, and OnTitleStart ignores presses, until
				// this callback sets the flag.
				Controller.StartCoroutine( TitleTimeLine( () => {
					b_title_timeline_end_ = true ;
					View.Title.SetStartButtonInteractable( true ) ;
				} ) ) ;
				break ;
			case FSMBase.Signal.Execute :
				break ;
			case FSMBase.Signal.Exit :
				View.Title.SetStartButtonInteractable( false ) ;
				break ;
			}
			return signal ;
		}
		
		
		private FSMBase.Signal trToInit( FSMBase.Signal signal ) {
			switch ( signal ) {
			case FSMBase.Signal.Enter :
				View.SetActiveTitle( true ) ;
				Controller.StartCoroutine( TitleEndTimeLine( () => {
					Controller.changeMode( GameMainController.Mode.Init ) ;
				} ) ) ;
				break ;
			case FSMBase.Signal.Execute :
				break ;
			case FSMBase.Signal.Exit :
				View.SetActiveTitle( false ) ;
				break ;
			}
			return signal ;
		}

		public override void OnTitleStart() {
			if ( b_title_timeline_end_ ) {
				PlaySe( SoundSe.Id.button_on_2 ) ;
				Transition( trToInit ) ;
			}
		}
	}
}
