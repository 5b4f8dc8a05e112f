/*
 * Scores a poker hand held as a card list. CheckYaku tallies cards by rank and suit and reduces
 * the hand to a pair count, the largest same-rank count, and high-pair, straight, flush and royal
 * facts, with jokers folded in. It then picks the highest-priority row of the hand table whose
 * requirements those facts meet. AddCard fills the list and Reset clears it; CheckYaku reads the
 * list as it is. The returned Yaku is one object reused by every call, so a later call overwrites
 * an earlier result.
 */
using UnityEngine;
using System.Collections.Generic;

public class YakuChecker
{
	private YakuTableAccessor	table_ ;
	private Yaku				yaku_ ;

	private List<Card>			card_list_ = new List<Card>() ;

	public YakuChecker() {
		table_ = Singleton<YakuTableAccessor>.Instance ;

		yaku_ = new Yaku() ;
	}
	
	public Yaku CheckYaku() {
		yaku_.Reset() ;

		int[] rank = new int[ ( int )CardTableAccessor.E_RANK.Num ] ;
		int[] suit = new int[ ( int )CardTableAccessor.E_SUIT.Num ] ;
		CollectRank( rank ) ;
		CollectSuit( suit ) ;

		int  n_pair		=  0 ;
		bool b_high		= false ;
		int  n_kind		=  0 ;
		bool b_straight	= false ;
		bool b_flush	= false ;
		bool b_royal	= false ;
		
		// Any rank held twice or more takes this branch, where straights and flushes are never
		// checked. With a joker, two pairs score as one pair plus three of a kind, and otherwise
		// the jokers join the largest group and the pair is dropped, so a pair plus one joker
		// becomes three of a kind.
		if ( IsPair( rank ) ) {
			n_pair = CountPair( rank, ref b_high ) ;
			n_kind = CountKind( rank ) ;

			if ( suit[ ( int )CardTableAccessor.E_SUIT.Joker ] > 0 ) {
				if ( n_pair == 2 ) {
					n_pair  = 1 ;
					n_kind  = 3 ;
				} else if ( n_kind >= 2 ) {
					n_kind += suit[ ( int )CardTableAccessor.E_SUIT.Joker ] ;
					n_pair  =  0 ;
				}
			}
		} else {
			b_straight	= IsStraight( rank, ref b_royal ) ;
			b_flush		= IsFlush( suit ) ;
			if ( ! b_straight && ! b_flush ) {
				// With no pair, straight or flush, one joker counts as a pair, high when any
				// single card lies from R11 to R01; two jokers give three of a kind.
				switch ( suit[ ( int )CardTableAccessor.E_SUIT.Joker ] ) {
				case 0 :
					break ;
				case 1 :
					n_pair	= 1 ;
					b_high	= IsHighPair( rank, 1 ) ;
					break ;
				default :  // 2
					n_kind	= 1 + suit[ ( int )CardTableAccessor.E_SUIT.Joker ] ;
					break ;
				}
			}
		}

		int target_id   = -1 ;
		int target_prio = -1 ;
		foreach ( string id in table_.Dictionary.Keys ) {
			YakuTableAccessor.Data data = table_.GetData(
				CastUtil.GetInt( id ) ) ;
			// A row passes only when every flag it sets and every count it asks for is met, so a
			// row asking for nothing always passes. A one-pair row also needs a high pair or a
			// larger group, so the joker form of one pair plus three of a kind still matches it.
			bool b_valid = true ;

			if ( data.IsRoyal ) {
				if ( ! b_royal ) {
					b_valid = false ;
				}
			}
			if ( data.IsStraight ) {
				if ( ! b_straight ) {
					b_valid = false ;
				}
			}
			if ( data.IsFlush ) {
				if ( ! b_flush ) {
					b_valid = false ;
				}
			}

			if ( data.NumberOfPair > 0 ) {
				if ( n_pair != data.NumberOfPair ) {
					b_valid = false ;
				} else if ( n_pair == 1 ) {
					if ( ! b_high && n_kind <= 2 ) {
						b_valid = false ;
					}
				}
			}
			if ( data.NumberOfKind > 0 ) {
				if ( n_kind != data.NumberOfKind ) {
					b_valid = false ;
				}
			}

			// Only a strictly higher Prio replaces the current pick, so on a tie the first row
			// enumerated stays.
			if ( b_valid && target_prio < data.Prio ) {
				target_id	= data.Id ;
				target_prio	= data.Prio ;
			}
		}

		if ( target_id >= 0 ) {
			yaku_.Data = table_.GetData( target_id ) ;
		}

		Debug.Log( "yaku id = " + target_id +
		         "\nn_pair = " + n_pair +
		         "\nb_high = " + b_high +
		         "\nn_kind = " + n_kind +
		         "\nb_straight = " + b_straight +
		         "\nb_flush = " + b_flush +
		         "\nb_royal = " + b_royal ) ;

		return yaku_ ;
	}

	public void AddCard( Card card ) {
		card_list_.Add( card ) ;
	}

	public void Reset() {
		card_list_.Clear() ;
	}

	private void CollectRank( int[] rank ) {
		for ( int i = 0 ; i < rank.Length ; i++ ) {
			rank[ i ] = 0 ;
		}
		foreach ( var card in card_list_ ) {
			rank[ ( int )card.Rank ]++ ;
		}
		// The SR01 slot mirrors the R01 count, so that card can also be tested in the straight
		// window running from SR01 to R13.
		rank[ ( int )CardTableAccessor.E_RANK.SR01 ] = rank[ ( int )CardTableAccessor.E_RANK.R01 ] ;
	}

	private void CollectSuit( int[] suit ) {
		for ( int i = 0 ; i < suit.Length ; i++ ) {
			suit[ i ] = 0 ;
		}
		foreach ( var card in card_list_ ) {
			suit[ ( int )card.Suit ]++ ;
		}
	}

	private int CountPair( int[] rank, ref bool b_high ) {
		int n_pair = 0 ;
		for ( int i = ( int )CardTableAccessor.E_RANK.R02 ; i < rank.Length ; i++ ) {
			if ( rank[ i ] == 2 ) {
				n_pair++ ;
				if ( i > ( int )CardTableAccessor.E_RANK.R10 ) {
					b_high = true ;
				}
			}
		}
		return n_pair ;
	}

	private int CountKind( int[] rank ) {
		int n_kind = 1 ;
		for ( int i = ( int )CardTableAccessor.E_RANK.R02 ; i < rank.Length ; i++ ) {
			if ( rank[ i ] > n_kind ) {
				n_kind = rank[ i ] ;
			}
		}
		return n_kind ;
	}

	private bool IsHighPair( int[] rank, int joker_num ) {
		bool b_high = false ;
		
		for ( int i = ( int )CardTableAccessor.E_RANK.R11 ; i <= ( int )CardTableAccessor.E_RANK.R01 ; i++ ) {
			if ( rank[ i ] == ( 2 - joker_num ) ) {
				b_high = true ;
				break ;
			}
		}
		
		return b_high ;
	}

	private bool IsPair( int[] rank ) {
		bool b_pair = false ;
		for ( int i = ( int )CardTableAccessor.E_RANK.R02 ; i <= ( int )CardTableAccessor.E_RANK.R01 ; i++ ) {
			if ( rank[ i ] > 1 ) {
				b_pair = true ;
				break ;
			}
		}
		return b_pair ;
	}

	private bool IsStraight( int[] rank, ref bool b_royal ) {
		bool b_straight = false ;

		int dr = DeltaRank( rank, ref b_royal,
		                    CardTableAccessor.E_RANK.R02,
		                    CardTableAccessor.E_RANK.R01 ) ;
		// DeltaRank measures the spread of single cards only, so five consecutive ranks give 4 and
		// pass; with one joker, any four singles spanning at most 4 pass too. b_royal keeps
		// whatever the last DeltaRank call set.
		b_straight = dr < 5 ;
		if ( ! b_straight ) {
			dr = DeltaRank( rank, ref b_royal,
			                CardTableAccessor.E_RANK.SR01,
			                CardTableAccessor.E_RANK.R13 ) ;
			b_straight = dr < 5 ;
		}
		return b_straight ;
	}

	private int DeltaRank( int[] rank, ref bool b_royal,
		                   CardTableAccessor.E_RANK min_rank,
		                   CardTableAccessor.E_RANK max_rank ) {
		int m = ( int )max_rank ;
		int n = ( int )min_rank ;

		for ( int i = ( int )min_rank ; i <= ( int )max_rank ; i++ ) {
			if ( rank[ i ] == 1 ) {
				if ( m > i ) {
					m = i ;
				}
				if ( n < i ) {
					n = i ;
				}
			}
		}

		b_royal = ( m >= ( int )CardTableAccessor.E_RANK.R10 ) ;
		
		return n - m ;
	}

	private bool IsFlush( int[] suit ) {
		bool b_flush = false ;
		// Jokers lower the suited count needed: if HandNum_g is 5 and one joker is held, 4 cards
		// of one suit make a flush.
		int num = CardControl.HandNum_g - suit[ ( int )CardTableAccessor.E_SUIT.Joker ] ;

		for ( int i = ( int )CardTableAccessor.E_SUIT.Spade ; i < ( int )CardTableAccessor.E_SUIT.Num ; i++ ) {
			if ( suit[ i ] >= num ) {
				b_flush = true ;
				break ;
			}
		}
		return b_flush ;
	}

	public class Yaku
	{
		private YakuTableAccessor.Data	data_ ;
		private int						data_prio_ ;

		public Yaku() {
			Reset() ;
		}

		public YakuTableAccessor.Data Data {
			set {
				if ( data_ == null || value.Prio > data_prio_ ) {
					data_ = value ;
					data_prio_ = value.Prio ;
				}
			}
			get {
				return data_ ;
			}
		}

		public void Reset() {
			data_		= null ;
			data_prio_	= -1 ;
		}
	}
}
