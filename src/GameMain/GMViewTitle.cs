using UnityEngine;
using UnityEngine.UI;

namespace GameMain {
	public class GMViewTitle : MonoBehaviour {
		public interface INotify {
			void OnTitleStart();
		}

		private INotify notify_;

		[SerializeField]
		private RawImage mask_ = null;
		[SerializeField]
		private Image logo_ = null;
		[SerializeField]
		private Image start_button_ = null;
		[SerializeField]
		private Image chara_ = null;
		[SerializeField]
		private Text copyright_ = null;

		//getter
		public RawImage Mask { get { return mask_; } }
		public Image Logo { get { return logo_; } }
		public Image Chara { get { return chara_; } }
		public Image StartButton { get { return start_button_; } }
		public void SetStartButtonInteractable(bool bInteractable)
		{
			// Fetches the Button component on every call, so the start button image must have one.
			start_button_.GetComponent<Button>().interactable = bInteractable;
		}
		public Text Copyright { get { return copyright_; } }
		//setter
		public void SetNotify(INotify notify) { notify_ = notify; }

		//UI
		public void OnTitleStart()
		{
			if(notify_ != null) {
				notify_.OnTitleStart();
			}
		}
	}
}
