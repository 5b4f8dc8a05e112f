/*
 * Stores an icon number and has the derived class redraw on each change and once in Awake.
 */
using UnityEngine;

/// <summary>
/// 番号で表示を切り替えるアイコン。表示の更新は派生クラスが行う
/// </summary>
public abstract class IconBase : MonoBehaviour
{
	uint icon_no_ = 0;

	public uint IconNo {
		get { return icon_no_; }
		set {
			icon_no_ = value;
			UpdateIcon( icon_no_ );
		}
	}

	protected abstract void UpdateIcon( uint no );

	protected virtual void Awake()
	{
		UpdateIcon( IconNo );
	}
}
