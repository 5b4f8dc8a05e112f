/*
 * Shows a high, low or tie marker by using the enum's position (LOW 0, HIGH 1, TIE 2) as the
 * inherited IconNo, which Start reapplies from the serialized value.
 */
using UnityEngine;
using UnityEngine.UI;
using static TableAccessor;

[ExecuteInEditMode]
public class HighLowSelectImage : uImageIcon
{
	public enum E_SELECT
	{
		LOW,
		HIGH,
		TIE
	}
	
	[SerializeField]
	private E_SELECT icon_;	// 種類

	public HighLowSelectImage() {}
	
	/////////////////////////////////////
	// プロパティ
	/////////////////////////////////////
	public E_SELECT Icon{
		get { return icon_; }
		set {
			icon_ = value;
			IconNo = (uint)value;
		}
	}
	public Image Image{ get{ return base.Image; } }

	private void Start(){ Icon = icon_; }
}
