/*
 * Betting display that shows the selected bet and the total coins, and controls the bet, deal and
 * result objects. It passes button presses to the INotify listener. Bet up and bet down also
 * repeat while held: pointer-down fires once and starts a timer. Update then fires again after 0.4
 * s and every 0.1 s until pointer-up, or until the button is no longer interactable.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GameMain {
	public class GMViewUI : MonoBehaviour {


		public interface INotify {
			void OnBetUp();
			void OnBetDown();
			void OnDeal();
		}

		public enum E_RESULT {
			WIN,
			LOSE,
			TIE,
			NUM
		}

		private INotify notify_;

		[SerializeField]
		private GameObject bet_;
		[SerializeField]
		private Button bet_up_button_ = null;
		[SerializeField]
		private Button bet_down_button_ = null;
		[SerializeField]
		private Button bet_deal_ = null;
		[SerializeField]
		private Text bet_coin_ = null;
		[SerializeField]
		private GameObject result_root_ = null;
		[SerializeField]
		private GameObject[] results_ = null;
		[SerializeField]
		private Text info_coin_ = null;

		//情報表示
		public int SelectBetCoin { set { bet_coin_.text = value.ToString(); } }
		/// <summary>
		/// The format "{0:#,0}" adds group separators, so 1234567 shows as 1,234,567 with the
		/// current culture's separator.
		/// </summary>
		public int TotalCoin { set { info_coin_.text = string.Format("{0:#,0}", value); } }

		//ボタン操作
		public void SetUpButtonInteractable(bool bInteractable)
		{
			bet_up_button_.interactable = bInteractable;
		}
		public void SetDownButtonInteractable(bool bInteractable)
		{
			bet_down_button_.interactable = bInteractable;
		}
		//	ベット箇所
		public void SetBetActive(bool b_active)
		{
			bet_.gameObject.SetActive(b_active);
		}
		public void SetBetButtonActive(bool b_active)
		{
			bet_up_button_.gameObject.SetActive(b_active);
			bet_down_button_.gameObject.SetActive(b_active);
		}
		public void SetDealButtonInteractable(bool bInteractable)
		{
			bet_deal_.interactable = bInteractable;
			// Disabling and re-enabling the component re-runs its enable handling after
			// interactable changes.
			bet_deal_.enabled = false;
			bet_deal_.enabled = true;
		}
		public void SetDealButtonActive(bool b_active)
		{
			bet_deal_.gameObject.SetActive(b_active);
		}

		//リザルト系
		public void SetResult(E_RESULT result)
		{
			for(int i = 0; i < results_.Length; i++) {
				// Shows only the entry at the result's index; for example, LOSE shows results_[1].
				results_[i].SetActive(i == (int)result);
			}
			SetResultActive(true);
		}
		public void SetResultActive(bool b_active)
		{
			result_root_.SetActive(b_active);
		}

		//setter
		public void SetNotify(INotify notify) { notify_ = notify; }

		//UI
		public void OnBetUp()
		{
			if(notify_ != null) {
				notify_.OnBetUp();
			}
		}

		public void OnBetDown()
		{
			if(notify_ != null) {
				notify_.OnBetDown();
			}
		}

		private bool b_press_up_;
		private float press_time_up_;
		private bool b_press_down_;
		private float press_time_down_;
		private const float first_repeat_time_g = 0.4f;
		private const float repeat_time_g = 0.1f;
		public void OnBetUpPointerUp()
		{
			b_press_up_ = false;
		}
		public void OnBetUpPointerDown()
		{
			// Presses on a non-interactable button are ignored, so no repeat starts.
			if(bet_up_button_.interactable) {
				b_press_up_ = true;
				press_time_up_ = 0.0f;
                OnBetUp();
			}
		}
		public void OnBetDownPointerUp()
		{
			b_press_down_ = false;
		}
		public void OnBetDownPointerDown()
		{
			if(bet_down_button_.interactable) {
				b_press_down_ = true;
				press_time_down_ = 0.0f;
                OnBetDown();
			}
		}

		public void OnDeal()
		{
			if(notify_ != null) {
				notify_.OnDeal();
			}
		}

		void Awake()
		{
			SetResultActive(false);
			// Both labels show 0 until they are first set.
			SelectBetCoin = 0;
			TotalCoin = 0;
		}
		void Start()
		{
			press_time_up_ = 0.0f;
			b_press_up_ = false;
			press_time_down_ = 0.0f;
			b_press_down_ = false;
		}
		void Update()
		{
			//Up
			if(bet_up_button_.interactable) {
				if(b_press_up_) {
					press_time_up_ += Time.deltaTime;
                    // Once the button has been held for more than 0.4 s, each fire subtracts 0.1
                    // s, so it fires again every 0.1 s. At 60 fps that is about every sixth frame.
                    if(press_time_up_ > first_repeat_time_g) {
						press_time_up_ -= repeat_time_g;
						OnBetUp();
					}
				}
			}
			else {
				// Losing interactability cancels the hold, so enabling the button again does not
				// resume repeating.
				press_time_up_ = 0.0f;
				b_press_up_ = false;
			}

			//Down
			if(bet_down_button_.interactable) {
				if(b_press_down_) {
					press_time_down_ += Time.deltaTime;
					if(press_time_down_ > first_repeat_time_g) {
						press_time_down_ -= repeat_time_g;
						OnBetDown();
					}
				}
			}
			else {
				press_time_down_ = 0.0f;
				b_press_down_ = false;
			}
		}
	}
}
