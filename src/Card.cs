/*
 * Wraps one card-table data record and reads its name, suit, rank and id straight from it through
 * read-only properties.
 */
using UnityEngine;

public class Card {

	CardTableAccessor.Data data_ = null;

	public Card( CardTableAccessor.Data data ) {
		data_ = data;
	}

	public string IdName {
		get{ 
			return data_.Name;
		}
	}

	public CardTableAccessor.E_SUIT Suit {
		get{ return data_.Suit; }
	}

	public CardTableAccessor.E_RANK Rank {
		get{ return data_.Rank; }
	}

	public CardTableAccessor.ID Id {
		get{ return data_.Id; }
	}
}
