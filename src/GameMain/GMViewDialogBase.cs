/*
 * Base for dialogs whose board pops open and shut with an iTween scale animation. OpenBoard
 * activates the object and scales the board from 0 to 1, and CloseBoard scales it to 0. Each
 * stores one callback and routes completion to OnCloseComplete. OnCloseComplete deactivates the
 * object only after a close, then runs the stored callback.
 */
using UnityEngine;

namespace GameMain {
	public class GMViewDialogBase : MonoBehaviour {
		[SerializeField]
		private GameObject board_ = null;
		private bool is_close_;
		private Callback callback_;

		protected void OpenBoard(Callback callback)
		{
			// Opening an already active dialog does nothing and keeps the earlier callback.
			if(gameObject.activeSelf == false) {
				gameObject.SetActive(true);
				board_.transform.localScale = Vector3.zero;
				is_close_ = false;
				callback_ = callback;
				// Both directions use OnCloseComplete as the completion message, and is_close_
				// tells it which animation finished.
				iTween.ScaleTo(board_.gameObject, iTween.Hash("isLocal", true, "x", 1.0f, "y", 1.0f, "z", 1.0f, "time", 0.5f, "easetype", iTween.EaseType.easeOutBack, "oncomplete", "OnCloseComplete", "oncompletetarget", this.gameObject));
			}
		}

		protected void CloseBoard(Callback callback)
		{
			if(gameObject.activeSelf == true) {
				board_.transform.localScale = Vector3.one;
				is_close_ = true;
				callback_ = callback;
				iTween.ScaleTo(board_.gameObject, iTween.Hash("isLocal", true, "x", 0.0f, "y", 0.0f, "z", 0.0f, "time", 0.3f, "easetype", iTween.EaseType.easeOutExpo, "oncomplete", "OnCloseComplete", "oncompletetarget", this.gameObject));
			}
			else {
				// If the dialog is already hidden, the callback runs at once without any
				// animation.
				callback();
			}
		}

		protected GameObject Board {
			get { return board_; }
		}

		public void OnCloseComplete()
		{
			if(is_close_ == true) {
				gameObject.SetActive(false);
			}
			callback_();
		}
	}
}
