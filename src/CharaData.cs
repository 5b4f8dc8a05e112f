/*
 * Records the highest credit reported so far and, when a new high first passes a credit threshold
 * from 1000 up to 100000, tells the attached CharaControl to switch to that threshold's situation.
 * SetCharaControl must run before such a credit arrives, because the control is used without a
 * null check. The game event, yaku and coin callbacks do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharaData : NotifyEvent.INotify {
	public CharaData() {
		Reset();
	}

	public void SetCharaControl(CharaControl chara_control) {
		chara_control_ = chara_control;
	}

	public void Reset() {
		credit_max_ = 0;
	}


	public void OnGameEvent(NotifyEvent.E_EVENT evt) {
		switch(evt) {
		case NotifyEvent.E_EVENT.PLAY_START:
			break;
		case NotifyEvent.E_EVENT.PLAY_END:
			break;
		case NotifyEvent.E_EVENT.POKER_PLAY_START:
			break;
		case NotifyEvent.E_EVENT.POKER_PLAY_END:
			break;
		case NotifyEvent.E_EVENT.DUP_PLAY_START:
			break;
		case NotifyEvent.E_EVENT.DUP_PLAY_END:
			break;
		case NotifyEvent.E_EVENT.DUP_COUNT:
			break;
		case NotifyEvent.E_EVENT.DUP_WIN:
			break;
		case NotifyEvent.E_EVENT.DUP_LOSE:
			break;
		case NotifyEvent.E_EVENT.DUP_EVEN:
			break;
		}
	}

	public void OnPokerYaku(YakuTableAccessor.E_YAKU yaku) {
	}

	public void OnGetCoin(uint get_coin) {
	}


	public void OnCredit(uint credit) {
		// Credits at or below the recorded high are ignored entirely.
		if(credit_max_ < credit) {
			CharaControl.E_SITUATION c = CharaControl.E_SITUATION.None;
			// Only the highest threshold crossed is reported: going from 800 to 12000 crosses
			// 1000, 5000 and 10000, but only CREDIT10000 is sent.
			if(credit >= 100000 && credit_max_ < 100000) {
				c = CharaControl.E_SITUATION.CREDIT100000;
			}
			else if(credit >= 50000 && credit_max_ < 50000) {
				c = CharaControl.E_SITUATION.CREDIT50000;
			}
			else if(credit >= 25000 && credit_max_ < 25000) {
				c = CharaControl.E_SITUATION.CREDIT25000;
			}
			else if(credit >= 10000 && credit_max_ < 10000) {
				c = CharaControl.E_SITUATION.CREDIT10000;
			}
			else if(credit >= 5000 && credit_max_ < 5000) {
				c = CharaControl.E_SITUATION.CREDIT5000;
			}
			else if(credit >= 1000 && credit_max_ < 1000) {
				c = CharaControl.E_SITUATION.CREDIT1000;
			}

			if(c != CharaControl.E_SITUATION.None) {
				chara_control_.SetSituation(c, null);
			}

			// Raising the high here means each threshold fires at most once until Reset.
			credit_max_ = credit;
		}
	}

	public uint CreditMax{
		get{
			return credit_max_;
		}
	}


	private uint credit_max_;

	private CharaControl chara_control_;
}
