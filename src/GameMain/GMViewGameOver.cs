/*
 * Game-over panel that Open and Close show and hide by toggling its own object. It passes the
 * continue press to the INotify listener if one is set.
 */
using UnityEngine;

namespace GameMain {
	public class GMViewGameOver : MonoBehaviour {
		public interface INotify {
			void OnContinue();
		}

		private INotify notify_ = null;

		public void Open()
		{
			if(gameObject.activeSelf == false) {
				gameObject.SetActive(true);
			}
		}

		public void Close()
		{
			if(gameObject.activeSelf == true) {
				gameObject.SetActive(false);
			}
		}

		public void SetNotify(INotify notify) { notify_ = notify; }

		public void OnContinue()
		{
			if(notify_ != null) {
				notify_.OnContinue();
			}
		}
	}
}
