/*
 * Displays the card row in one of two modes. Poker mode shows a hand with hold markers, and Dup
 * mode shows a row with high/low markers; each mode has its own card array, root object and
 * layouter. The DeckMode chosen by SetDeckMode decides which array the dispatching methods use.
 * SetDeckMode shows only the current mode's roots, hides every card and marker, and re-lays out
 * the visible row. Card animations are iTween tweens on the card's object that finish by calling
 * the caller's callback. Pointer enter and exit record per-slot hover flags in one array shared by
 * both modes, and are then passed to the INotify listener.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GameMain {
	public class GMViewDeck : MonoBehaviour {
		public interface INotify {
			void OnCard(int no);
			void OnEnterCard(int no);
			void OnExitCard(int no);
		}

		public enum DeckMode {
			Poker,
			Dup,
			Num,
		}

		[SerializeField]
		private GameObject card_root_ = null;
		[SerializeField]
		private CardImage[] card_ = null;
		[SerializeField]
		private Layouter card_layouter_ = null;
		/// <summary>
		/// Hover flags per slot, shared by both modes. Awake sizes it to the longer card array.
		/// </summary>
		private bool[] b_card_over_ = null;
		[SerializeField]
		private GameObject holds_ = null;
		[SerializeField]
		private GameObject[] hold_ = null;
		[SerializeField]
		private GameObject dup_card_root_ = null;
		[SerializeField]
		private CardImage[] dup_card_ = null;
		[SerializeField]
		private Layouter dup_card_layouter_ = null;
		[SerializeField]
		private GameObject highlow_root_ = null;
		[SerializeField]
		private HighLowSelectImage[] highlow_;

		private INotify notify_ = null;

		private DeckMode deck_mode_;
		
		//GETTER/SETTER
		public void AnimDealCard(uint idx, Callback callback)
		{
			GameObject gm = GetCardObject(idx);

			// Slides the card in from 50 units above its position while fading it from 0 to 1 over
			// 0.4 s. Only the move tween carries the callback.
			TweenUtil.SetFromPosTween(gm, gm.transform.localPosition + new Vector3(0.0f, 50.0f, 0.0f), 0.0f, 0.4f, iTween.EaseType.easeOutQuart, callback);
			TweenUtil.SetCanvasGroupAlphaTween(gm, 0.0f, 1.0f, 0.0f, 0.4f, iTween.EaseType.linear);
		}

		public void AnimOpenCard(uint idx, CardTableAccessor.ID card, Callback callback)
		{
			GameObject gm = GetCardObject(idx);
			bool bOpen = false;
			// Flips the card over 0.3 s. X scale shrinks from 1 to 0 while value goes to 0.5, the
			// face is swapped once value passes 0.5, and the scale then grows back to 1. For
			// example, value 0.25 gives scale 0.5 with the old face, and 0.75 gives scale 0.5 with
			// the new face.
			TweenUtil.SetValueTween(gm, 0.0f, 1.0f, 0.0f, 0.3f, iTween.EaseType.easeInOutQuart,
				(float value) => {
					if(bOpen == false && value > 0.5f) {
						SetCardKind(idx, card);
						bOpen = true;
					}
					gm.transform.localScale = new Vector3(bOpen ? ((value - 0.5f) * 2.0f) : ((0.5f - value) * 2.0f), 1f, 1f);
				},
				() => {
					// Forces scale back to exactly one, whatever the last tween value was, before
					// calling back.
					gm.transform.localScale = Vector3.one;
					if(callback != null) {
						callback();
					}
				});
		}

		public void AnimDropCard(uint idx, Callback callback)
		{
			GameObject gm = GetCardObject(idx);
			Vector3 start_pos = gm.transform.localPosition;
			Vector3 to_pos = new Vector3(500.0f, start_pos.y, start_pos.z);
			// Travel time is distance divided by 1000 units per second. A card at x = -100 moves
			// 600 units in 0.6 s, and its fade ends after two thirds of that, at 0.4 s.
			float speed = Vector3.Distance(start_pos, to_pos) / 1000.0f;
			TweenUtil.SetToPosTween(gm, to_pos, 0.0f, speed, iTween.EaseType.easeInQuart,
				() => {
					// After the move, the card returns to its start position but stays faded out.
					gm.transform.localPosition = start_pos;
					if(callback != null) {
						callback();
					}
				});
			TweenUtil.SetCanvasGroupAlphaTween(gm, 1.0f, 0.0f, 0.0f, speed * 2.0f / 3.0f, iTween.EaseType.linear);
		}

		public void SetHighLowKind(uint idx, HighLowSelectImage.E_SELECT kind)
		{
			// idx must be below highlow_.Length, because the index is used directly.
			highlow_[idx].Icon = kind;
		}

		public void SetHighLowActive(uint idx, bool bActive)
		{
			if(idx < highlow_.Length) {
				highlow_[idx].gameObject.SetActive(bActive);
			}
		}

		public void SetAllHighLowActive(bool bActive)
		{
			for(uint i = 0; i < highlow_.Length; i++) {
				SetHighLowActive(i, bActive);
			}
		}

		public void SetHoldActive(uint idx, bool bActive)
		{
			if(idx < hold_.Length) {
				hold_[idx].SetActive(bActive);
			}
		}

		public void SetAllHoldActive(bool bActive)
		{
			for(uint i = 0; i < hold_.Length; i++) {
				SetHoldActive(i, bActive);
			}
		}

		public void SetCardActive(uint idx, bool bActive)
		{
			// Any mode other than Poker or Dup does nothing here and in the other dispatchers.
			switch(deck_mode_) {
			case DeckMode.Poker:
				SetPokerCardActive(idx, bActive);
				break;
			case DeckMode.Dup:
				SetDupCardActive(idx, bActive);
				break;
			};
		}

		public void SetCardKind(uint idx, CardTableAccessor.ID card)
		{
			switch(deck_mode_) {
			case DeckMode.Poker:
				SetPokerCardKind(idx, card);
				break;
			case DeckMode.Dup:
				SetDupCardKind(idx, card);
				break;
			};
		}

		public GameObject GetCardObject(uint idx)
		{
			GameObject gm = null;
			// Returns null for a mode other than Poker or Dup. idx must be within the current
			// mode's array.
			switch(deck_mode_) {
			case DeckMode.Poker:
				gm = card_[idx].gameObject;
				break;
			case DeckMode.Dup:
				gm = dup_card_[idx].gameObject;
				break;
			}
			return gm;
		}

		public void SetAllCardActive(bool bActive)
		{
			switch(deck_mode_) {
			case DeckMode.Poker:
				SetAllPokerCardActive(bActive);
				break;
			case DeckMode.Dup:
				SetAllDupCardActive(bActive);
				break;
			};
		}
		public void SetCardButtonInteractable(uint idx, bool bInteractable)
		{
			switch(deck_mode_) {
			case DeckMode.Poker:
				SetPokerCardButtonInteractable(idx, bInteractable);
				break;
			case DeckMode.Dup:
				SetDupCardButtonInteractable(idx, bInteractable);
				break;
			};
		}
		public void SetAllCardButtonInteractable(bool bInteractable)
		{
			uint num = 0;
			switch(deck_mode_) {
			case DeckMode.Poker:
				num = (uint)(card_.Length);
				break;
			case DeckMode.Dup:
				num = (uint)(dup_card_.Length);
				break;
			}
			// Counts down, so indices from length-1 to 0 are visited. A zero-length array visits
			// none.
			while(num-- > 0) {
				SetCardButtonInteractable(num, bInteractable);
			}
		}

		public bool IsCardOver(uint idx)
		{
			bool bOver = false;
			// An idx at or beyond card_.Length returns false.
			if(idx < card_.Length) {
				bOver = b_card_over_[idx];
			}
			return bOver;
		}
		
		public void SetDeckMode(DeckMode mode)
		{
			// Set first, because both root setters below compare each mode against deck_mode_.
			deck_mode_ = mode;

			// Shows the current mode's roots and hides the other mode's roots. Every card and
			// marker ends up hidden either way, so callers must reveal them afterwards.
			SetCardRootActive(true);
			SetGuideRootActive(true);
		}

		//public
		public void SetNotify(INotify notify) { notify_ = notify; }
		
		//private
		private void SetHighLowRootActive(bool bActive)
		{
			highlow_root_.SetActive(bActive);
			// Switching the root on or off always hides each high/low marker.
			SetAllHighLowActive(false);
		}

		private void SetHoldRootActive(bool bActive)
		{
			holds_.SetActive(bActive);
			SetAllHoldActive(false);
		}

		private void SetGuideRootActive(bool bActive)
		{
			// Walks the modes from Num-1 down to 0, passing bActive to the current mode and false
			// to the other.
			for(int mode = (int)DeckMode.Num; mode-- > 0; ) {
				bool bFlg = (mode == (int)deck_mode_) ? bActive : false;
				switch((DeckMode)mode) {
				case DeckMode.Poker:
					SetHoldRootActive(bFlg);
					break;
				case DeckMode.Dup:
					SetHighLowRootActive(bFlg);
					break;
				}
			}
		}

		private void SetCardRootActive(bool bActive)
		{
			for(int mode = (int)DeckMode.Num; mode-- > 0; ) {
				bool bFlg = (mode == (int)deck_mode_) ? bActive : false;
				switch((DeckMode)mode) {
				case DeckMode.Poker:
					SetPokerCardRootActive(bFlg);
					break;
				case DeckMode.Dup:
					SetDupCardRootActive(bFlg);
					break;
				}
			}
		}

		public void SetPokerCardActive(uint idx, bool bActive)
		{
			if(idx < card_.Length) {
				card_[idx].gameObject.SetActive(bActive);
				// Showing or hiding a card also clears its hover flag, so no pointer-over state is
				// left over.
				b_card_over_[idx] = false;
			}
		}
		
		public void SetPokerCardKind(uint idx, CardTableAccessor.ID card)
		{
			if(idx < card_.Length) {
				card_[idx].Card = card;
			}
		}

		public void SetAllPokerCardActive(bool bActive)
		{
			for(uint i = 0; i < card_.Length; i++) {
				SetPokerCardActive(i, bActive);
			}
		}
		public void SetPokerCardButtonInteractable(uint idx, bool bInteractable)
		{
			if(idx < card_.Length) {
				card_[idx].GetComponent<Button>().interactable = bInteractable;
			}
		}

		public void SetPokerCardRootActive(bool bActive)
		{
			card_root_.SetActive(bActive);
			SetAllPokerCardActive(false);
			
			if(bActive) {
				// Layout runs only when the root is shown, after all its cards have been hidden.
				card_layouter_.DoLayout();
			}
		}

		public void SetDupCardActive(uint idx, bool bActive)
		{
			if(idx < dup_card_.Length) {
				dup_card_[idx].gameObject.SetActive(bActive);
				// Dup cards use the same hover array as poker cards.
				b_card_over_[idx] = false;
			}
		}

		public void SetDupCardKind(uint idx, CardTableAccessor.ID card)
		{
			if(idx < dup_card_.Length) {
				dup_card_[idx].Card = card;
			}
		}

		public void SetAllDupCardActive(bool bActive)
		{
			for(uint i = 0; i < dup_card_.Length; i++) {
				SetDupCardActive(i, bActive);
			}
		}
		public void SetDupCardButtonInteractable(uint idx, bool bInteractable)
		{
			if(idx < dup_card_.Length) {
				dup_card_[idx].GetComponent<Button>().interactable = bInteractable;
			}
		}

		public void SetDupCardRootActive(bool bActive)
		{
			dup_card_root_.SetActive(bActive);
			SetAllDupCardActive(false);
			
			if(bActive) {
				dup_card_layouter_.DoLayout();
			}
		}

		//UI
		public void OnCard(int no)
		{
			if(notify_ != null) {
				notify_.OnCard(no);
			}
		}

		public void OnEnterCard(int no)
		{
			if(notify_ != null) {
				// The flag is recorded only while a listener is set. Without one, enter and exit
				// leave it unchanged.
				b_card_over_[no] = true;
				notify_.OnEnterCard(no);
			}
		}

		public void OnExitCard(int no)
		{
			if(notify_ != null) {
				b_card_over_[no] = false;
				notify_.OnExitCard(no);
			}
		}

		private void Awake()
		{
			// Takes the longer of the two lengths. For example, 5 poker cards and 2 dup cards give
			// 5 flags.
			b_card_over_ = new bool[(card_.Length < dup_card_.Length) ? dup_card_.Length : card_.Length];
		}
	}
}
