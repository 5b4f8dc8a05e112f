/*
 * One payout plate. Setup stores the name and base odds and resets the plate to its normal look.
 * SetBetCoin shows base odds times the bet, so odds 5 with a bet of 10 coins displays 50.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GameMain {
	public class GMViewOddsPlate : MonoBehaviour {
		[SerializeField]
		private Text name_ = null;
		[SerializeField]
		private Text odds_ = null;
		[SerializeField]
		private Image[] plate_ = null;
		private int base_odds_;

		public void SetBetCoin(int coin)
		{
			odds_.text = (base_odds_ * coin).ToString();
		}

		public void SetHighlightOdds(bool b_highlight)
		{
			// Highlighted text is white and normal text is gray. Only one of the two plate images
			// is shown.
			Color col = b_highlight ? Color.white : Color.gray;
			name_.color = odds_.color = col;
			//0がnormal,1がhighlight
			plate_[0].gameObject.SetActive(!b_highlight);
			plate_[1].gameObject.SetActive(b_highlight);
		}

		public void Setup(string name, int odds)
		{
			name_.text = name;
			base_odds_ = odds;
			SetHighlightOdds(false);
		}
	}
}
