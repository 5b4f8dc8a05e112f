/*
 * Shows one decimal digit by using it as the inherited IconNo, which Start reapplies from the
 * serialized value.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class NumberImage : uImageIcon
{
	[SerializeField]
	protected int number_;
	
	public NumberImage() {}
	
	/////////////////////////////////////
	// プロパティ
	/////////////////////////////////////
	public int Number {
		get { return number_; }
		set {
			// Values outside 0..9 are ignored.
			if ( 0 <= value && value < 10 )
			{
				number_ = value;
				IconNo = (uint)value;
			}
		}
	}
	public Image Image{ get{ return base.Image; } }

	private void Start(){ Number = number_; }
}
