/*
 * Builds one deck with a Card per copy listed in the card table, deals from it in order through a
 * draw index, and keeps a five-slot hand. Shuffle reorders the deck in place and rewinds the
 * index. ResetRound fills the hand with the shared undefined card, and the constructor runs it
 * too.
 */
using UnityEngine;

public class CardControl {

	public const int HandNum_g = 5;
	public const CardTableAccessor.ID PokerCardKind_g = CardTableAccessor.ID.Back;
	public const CardTableAccessor.ID DupCardKind_g = CardTableAccessor.ID.Back;
	static private Card undefinedCard_g = null;
	
	public static Card UndefineCard { get { return undefinedCard_g; } }
	private Card[] cards_;
	private uint draw_index_;
	private Card[] hand_ = new Card[HandNum_g];
	public uint HandNum { get; private set; }
	
	public enum DupIndex : uint {
		Dealer  = 0,
		HighLow = 1
	};
	
	public CardControl() {
		CardTableAccessor inst = Singleton<CardTableAccessor>.Instance;

		// This is static, so each new instance replaces the undefined card that all instances
		// share.
		undefinedCard_g = new Card(inst.GetData((CardTableAccessor.ID)TableAccessor.LineData.UnDefineCode));
		int card_size = 0;
		// This first pass only counts the cards, so the array is sized before it is filled. For
		// example, entries with Num 4 and 2 give 6 slots.
		for (int i = (int)CardTableAccessor.ID.Start; i < (int)CardTableAccessor.ID.Num; ++i) {
			CardTableAccessor.ID id = (CardTableAccessor.ID)i;
			CardTableAccessor.Data card_data = inst.GetData(id);
			card_size += card_data.Num;
		}
		cards_ = new Card[card_size];

		Debug.Log ("cards_.Length = " + cards_.Length);

		int make_idx = 0;
		for (int i = (int)CardTableAccessor.ID.Start; i < (int)CardTableAccessor.ID.Num; ++i) {
			CardTableAccessor.ID id = (CardTableAccessor.ID)i;
			CardTableAccessor.Data card_data = inst.GetData(id);
			for (int j = 0; j < card_data.Num; ++j) {
				cards_[make_idx] = new Card(card_data);
				++make_idx;
			}
		}

		if (card_size != make_idx) {
			Debug.LogError("Invalid Card Inital Length = " + card_size + "   idx = " + make_idx);
		}

		ResetRound();
	}

	~CardControl() {
	}
	
	/// <summary>
	/// An index of 5 or more returns the undefined card instead of throwing.
	/// </summary>
	public Card HandCard(uint idx) {
		Card ret;
		if (idx < hand_.Length) {
			ret = hand_[idx];
		} else {
			ret = undefinedCard_g;
		}
		return ret;
	}
	
	public bool AddHandCard(Card card) {
		bool ret = IsDrawToHand;
		if (ret) {
			// The card goes into slot HandNum, and then the count grows. IsDrawToHand keeps the
			// count at 5 or below.
			hand_[HandNum++] = card;
		} else {
			Debug.LogError("Hand Card Is Over.");
		}
		return ret;
	}

	public bool IsDrawToHand {
		get { return HandNum < HandNum_g; }
	}
	
	/// <summary>
	/// This overwrites the slot directly, with no bounds check and no change to HandNum.
	/// </summary>
	public void ChangeHandCard(uint handidx, Card card) {
		hand_[handidx] = card;
	}
	
	public void ResetRound() {
		for (uint i = 0; i < hand_.Length; ++i) {
			hand_[i] = undefinedCard_g;
		}
		HandNum = 0;
	}
	
	/// <summary>
	/// Returns null once every card has been drawn. WatchDraw returns the same card without
	/// advancing.
	/// </summary>
	public Card Draw() {
		Card ret;
		if (IsDraw) {
			ret = cards_[draw_index_];
			++draw_index_;
		} else {
			ret = null;
		}
		return ret;
	}
	
	public Card WatchDraw() {
		Card ret;
		if (IsDraw) {
			ret = cards_[draw_index_];
		} else {
			ret = null;
		}
		return ret;
	}
	
	public bool IsDraw {
		get { return draw_index_ < cards_.Length; }
	}
	
	public void Shuffle() {
		for (int i = 0; i < cards_.Length; ++i) {
			// Random.Range with int arguments excludes the maximum, so each slot swaps with itself
			// or a later card.
			int n = Random.Range(i, cards_.Length);
			Card tmp = cards_[i];
			cards_[i] = cards_[n];
			cards_[n] = tmp;
		}
		draw_index_ = 0;
	}
}
