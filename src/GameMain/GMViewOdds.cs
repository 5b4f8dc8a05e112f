/*
 * Row of payout plates. SetYakuInfo gives a plate its name and base odds, and SetBetCoin rescales
 * every plate to the bet. At most one plate is highlighted at a time, tracked by index, where -1
 * means none.
 */
using UnityEngine;

namespace GameMain {
	public class GMViewOdds : MonoBehaviour {
		[SerializeField]
		private GMViewOddsPlate[] odds_plate_;
		private int highlight_index_ = -1;

		public void SetBetCoin(int coin)
		{
			foreach(GMViewOddsPlate plate in odds_plate_) {
				plate.SetBetCoin(coin);
			}
		}

		public void SetHighlightOdds(int idx, bool b_highlight)
		{
			// Clears the previous plate first, so switching from plate 2 to plate 4 leaves only
			// plate 4 lit.
			ResetHighlightOdds();
			odds_plate_[idx].SetHighlightOdds(b_highlight);
			highlight_index_ = idx;
		}

		public void ResetHighlightOdds()
		{
			if(highlight_index_ >= 0) {
                odds_plate_[highlight_index_].SetHighlightOdds(false);
				highlight_index_ = -1;
			}
		}

		public void SetYakuInfo(int idx, string name, int base_odds)
		{
			SetYakuData(idx, name, base_odds);
		}

		private void SetYakuData(int idx, string name, int base_odds)
		{
			// Indices at or beyond the plate count are ignored.
			if(idx < odds_plate_.Length) {
				GMViewOddsPlate plate = odds_plate_[idx];
				plate.Setup(name, base_odds);
			}
		}

		void Awake()
		{
			highlight_index_ = -1;
		}
	}
}
