/*
 * Holds the coins, bet limits, double-up values and card-selection mask for one game, plus a count
 * of hands dealt and a sound mute flag. Reset restores coins, bets, bet limits and the double-up
 * result to their starting values; it leaves the play count, selection mask, double-up count,
 * high/low choice and mute flag as they were.
 */
using UnityEngine;

public class GameMainData {

	// ゲーム開始時の所持コイン量
	public const int InitCoin_g = 25;

	// BET最低枚数
	public const int MinBetCoin_g = 1;

	// BET最大枚数
	public const int MaxBetCoin_g = 10;

	// DUPの最大回数
	public const int DupMaxCount_g = 8;

	public GameMainData()
	{
		// play_count_ is zeroed only here, so Reset, and Replay through it, keep the count of
		// hands dealt across games.
		play_count_ = 0;
		Reset ();
	}

	uint play_count_;

	bool b_sound_mute_;
	public bool IsSoundMute {
		get {
			return b_sound_mute_;
		}
		set {
			// The flag is stored even when no SoundSe daemon is valid; the mute is then recorded
			// but not applied to sound.
			if( DaemonLocator<SoundSe>.Valid ) {
				if( value ) {
					DaemonLocator<SoundSe>.Instance.MuteOn();
				} else {
					DaemonLocator<SoundSe>.Instance.MuteOff();
				}
			}
			b_sound_mute_ = value;
		}
	}


	//------------------------
	// 選択カードのMaskデータ
	//------------------------
	bool[] select_card_ = new bool[CardControl.HandNum_g];
	
	public void SetSelectCard( uint idx, bool b_select )
	{
		// One flag per hand slot; idx must be below CardControl.HandNum_g or the array access
		// throws.
		select_card_ [idx] = b_select;
	}
	
	public bool GetSelectCard( uint idx )
	{
		return select_card_ [idx];
	}

	//------------------------
	// ダブルアップ勝敗情報
	//------------------------
	public DupChecker.E_RESULT DupResult {
		get;
		set;
	}

	//------------------------
	// ダブルアップHIGH指定
	//------------------------
	public bool IsDupSelectHigh{ get; set; }

	//------------------------
	// ダブルアップ回数
	//------------------------
	public uint DupCount{ get; set; }

	//------------------------
	// ダブルアップBET(Yes)値
	//------------------------
	public int DupBetCoin{ get; set; }

	//------------------------
	// BET最大コイン数
	//------------------------
	public int MaxBetCoin{ get; set; }
	
	//------------------------
	// BET最低コイン数
	//------------------------
	public int MinBetCoin{ get; set; }

	//------------------------
	// BETコイン数
	//------------------------
	public int BetCoin{ get; set; }

	//------------------------
	// 所持コイン
	//------------------------
	public int TotalCoin{ get; set; }

	//------------------------
	// 手札を配った回数の取得
	//------------------------
	public uint PlayCount{
		get{ return play_count_; }
	}

	//------------------------
	// 手札を配った回数
	//------------------------
	public void IncPlayCount()
	{
		play_count_++;
	}

	public void Reset()
	{
		TotalCoin = InitCoin_g;
		DupBetCoin = BetCoin = 0;
		DupResult = DupChecker.E_RESULT.TIE;
		MinBetCoin = MinBetCoin_g;
		MaxBetCoin = MaxBetCoin_g;
	}
};
