/*
 * Message dialog built on the base board animation. It types the text one character per frame, and
 * for YES_NO and HIGH_LOW it then fades in a dimming mask and the matching button group.
 * OpenMessage opens the board, or reuses it when it is already open with the same type, or closes
 * and reopens it when the type differs. One pending callback is kept, and storing a new one first
 * runs the old one. The callback fires once the text and any buttons are fully shown, or when
 * Close finishes. While a choice is pending, further OpenMessage calls only run their callback.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

namespace GameMain {
	public class GMViewMessageDialog : GMViewDialogBase {
		public enum DialogType {
			NONE,
			MESSAGE,
			YES_NO,
			HIGH_LOW,
		}

		public interface INotify {
			void OnYes();
			void OnNo();
			void OnHigh();
			void OnLow();
		}

		[SerializeField]
		private Text message_text_ = null;
		[SerializeField]
		private GameObject mask_ = null;
		[SerializeField]
		private GameObject yes_no_ = null;
		[SerializeField]
		private GameObject high_low_ = null;
		private INotify notify_ = null;
		private DialogType type_;
		private const float mask_alpha_g = 0.5f;
		private string message_ = null;
		private Coroutine message_flow_ = null;
		private Callback callback_ = null;
		/// <summary>
		/// True while a YES_NO or HIGH_LOW dialog waits for a choice. Only Close or CloseOnly clear
		/// it.
		/// </summary>
		private bool is_select_;

		//public
		public void OpenMessage(DialogType type, string message, Callback callback)
		{
			if(!is_select_) {
				// Runs any callback still pending from the previous message before storing this
				// one.
				SetCallback(callback);
				if(IsOpen) {
					// Stops the old typing so two coroutines never write the text at once.
					if(message_flow_ != null) {
						StopCoroutine(message_flow_);
						message_flow_ = null;
					}
					if(type_ != type) {
						// A different type needs other buttons, so the board closes (hiding the
						// old buttons) and opens again.
						CloseOnly(() => {
							OpenWindow(type, message);
						});
					}
					else {
						message_ = message;
						message_text_.text = string.Empty;
						// With the same type, only the text is retyped; Message skips the button
						// step.
						message_flow_ = StartCoroutine(Message());
					}
				}
				else {
					OpenWindow(type, message);
				}

				if(type == DialogType.YES_NO || type == DialogType.HIGH_LOW) {
					is_select_ = true;
				}
				else {
					is_select_ = false;
				}
			}
			else {
				if(callback != null) {
					callback();
				}
			}
		}

		public void Close(Callback callback)
		{
			is_select_ = false;
			SetCallback(callback);
			CloseOnly(() => {
				RunCallback();
			});
		}

		/// <summary>
		/// Reads false whenever the board or any of its parents is inactive.
		/// </summary>
		public bool IsOpen { get { return Board.activeInHierarchy; } }
		public bool IsSelect { get { return is_select_; } }

		public void SetNotify(INotify notify) { notify_ = notify; }

		//private
		//クローズのみ
		private void CloseOnly(Callback callback)
		{
			is_select_ = false;
			message_text_.text = string.Empty;
			//ボタンを下げる
			SetButtonActive(false, ()=>{
				// type_ is reset only after the buttons are hidden, because SetButtonActive reads
				// it to choose which group to hide.
				type_ = DialogType.NONE;
				CloseBoard(callback);
			});
		}

		private void RunCallback()
		{
			if(callback_ != null) {
				callback_();
				callback_ = null;
			}
		}

		private void SetCallback(Callback callback)
		{
			// A replaced callback is never dropped; it runs before the new one is stored.
			RunCallback();
			callback_ = callback;
		}

		private void OpenWindow(DialogType type, string message)
		{
			message_ = message;
			type_ = type;
			message_text_.text = string.Empty;
			yes_no_.SetActive(false);
			mask_.SetActive(false);
			high_low_.SetActive(false);
			//ボードのオープン
			OpenBoard(()=>{
				// Typing starts only after the opening scale tween has completed.
				message_flow_ = StartCoroutine(OpenedWindow());
			});
		}


		//ダイアログタイプに応じたボタンアクティブ
		private void SetButtonActive(bool b_active, Callback callback)
		{
			switch(type_){
			// MESSAGE, NONE and any other type have no buttons, so the callback runs at once.
			case DialogType.MESSAGE:
			default:
				callback();
				break;
			case DialogType.YES_NO:
				//表示なら表示してから
				if(b_active) {
					mask_.SetActive(true);
					// The mask fades to 0.5 over 0.2 s, then the buttons fade in over 0.4 s. The
					// callback runs only when the buttons are fully shown.
					TweenUtil.SetCanvasGroupAlphaTween(mask_, 0.0f, mask_alpha_g, 0.0f, 0.2f, iTween.EaseType.linear, ()=>{
						yes_no_.SetActive(true);
						TweenUtil.SetCanvasGroupAlphaTween(yes_no_, 0.0f, 1.0f, 0.0f, 0.4f, iTween.EaseType.linear, callback);
					});
				}
				//非表示ならフェードアウトしてから
				else {
					// The buttons disappear at once, the mask fades out over 0.2 s, and the
					// callback runs just before the mask is deactivated.
					yes_no_.SetActive(false);
					TweenUtil.SetCanvasGroupAlphaTween(mask_, mask_alpha_g, 0.0f, 0.0f, 0.2f, iTween.EaseType.linear, ()=>{
						callback();
						mask_.SetActive(false);
					});
				}
				break;
			case DialogType.HIGH_LOW:
				//表示なら表示してから
				if(b_active) {
					mask_.SetActive(true);
					TweenUtil.SetCanvasGroupAlphaTween(mask_, 0.0f, mask_alpha_g, 0.0f, 0.2f, iTween.EaseType.linear, ()=>{
						high_low_.SetActive(true);
						TweenUtil.SetCanvasGroupAlphaTween(high_low_, 0.0f, 1.0f, 0.0f, 0.4f, iTween.EaseType.linear, callback);
					});
				}
				//非表示ならフェードアウトしてから
				else {
					high_low_.SetActive(false);
					TweenUtil.SetCanvasGroupAlphaTween(mask_, mask_alpha_g, 0.0f, 0.0f, 0.2f, iTween.EaseType.linear, ()=>{
						callback();
						mask_.SetActive(false);
					});
				}
				break;
			}
		}

		//beginフレームからメッセージ開始する
		private IEnumerator Message()
		{
			int mes_idx = 0;
			// Adds one character per frame, so a 10-character message is fully shown after 10
			// frames.
			while(mes_idx < message_.Length) {
				yield return null;
				mes_idx++;
				message_text_.text = message_.Substring(0, mes_idx);
			}
			message_text_.text = message_;
			message_flow_ = null;
			RunCallback();
            
        }
		private IEnumerator OpenedWindow()
		{
			//1フレーム待たないと開く前にStartCoroutineして
			//OpenBoardのiTweenタイミングがずれる
			yield return null;
			int mes_idx = 0;
			while(mes_idx < message_.Length) {
				yield return null;
				mes_idx++;
				message_text_.text = message_.Substring(0, mes_idx);
			}
			message_text_.text = message_;
			bool blocked = true;
			// Holds the pending callback until the button fade-in finishes, so the choice buttons
			// are ready when it fires.
			SetButtonActive(true, ()=>{
				blocked = false;
			});
			while(blocked) {
				yield return null;
			}
            message_flow_ = null;
			RunCallback();
		}

		//UI用
		public void OnYes()
		{
			if(notify_ != null) {
				notify_.OnYes();
			}
		}

		public void OnNo()
		{
			if(notify_ != null) {
				notify_.OnNo();
			}
		}

		public void OnHigh()
		{
			if(notify_ != null) {
				notify_.OnHigh();
			}
		}

		public void OnLow()
		{
			if(notify_ != null) {
				notify_.OnLow();
			}
		}
	}
}
