/*
 * Collects cards in the order they are added and, once exactly two are held, compares their ranks
 * to settle a high/low double-up guess; Reset empties the list for the next round.
 */
using UnityEngine;
using System.Collections.Generic;

public class DupChecker {

	public enum E_RESULT {
		WIN,
		LOSE,
		TIE
	};

	List<Card> card_list_ = new List<Card>();

	public E_RESULT CheckDoubleUp( bool is_high ) {

		E_RESULT result = E_RESULT.TIE;

		// Index 0 is read as the dealer card and index 1 as the player card, so AddCard order
		// matters; e.g. dealer rank below player with is_high true gives WIN. Any other count logs
		// an error and returns TIE.
		if (card_list_.Count == 2) {
			CardTableAccessor.E_RANK dealer_rank = card_list_[0].Rank;
			CardTableAccessor.E_RANK player_rank = card_list_[1].Rank;

			if(dealer_rank < player_rank) {
				result = is_high ? E_RESULT.WIN : E_RESULT.LOSE;
			}
			else if(dealer_rank > player_rank ) {
				result = is_high ? E_RESULT.LOSE : E_RESULT.WIN;
			}
			else {
				result = E_RESULT.TIE;
			}
		} else {
			Debug.LogError ("Number of Card Require 2.(Set = " + card_list_.Count + ")");
		}

		return result;
	}

	public void AddCard( Card card )
	{
		card_list_.Add (card);
	}

	public void Reset()
	{
		card_list_.Clear ();
	}
}
