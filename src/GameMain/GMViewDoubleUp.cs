/*
 * Shows the winnings and double that amount, so 30 coins displays 30 and 60.
 */
using UnityEngine;

namespace GameMain {
	public class GMViewDoubleUp : MonoBehaviour {
		[SerializeField]
		private NumberString won_number_ = null;
		[SerializeField]
		private NumberString dup_number_ = null;
		
		public void SetWonCoin(int coin)
		{
			won_number_.Number = coin;
			dup_number_.Number = coin * 2;
		}
	}
}
