/*
 * Shows a card face or back by turning a card ID into the inherited IconNo, which Start reapplies
 * from the serialized value.
 */
using UnityEngine;
using UnityEngine.UI;
using static TableAccessor;

[ExecuteInEditMode]
public class CardImage : uImageIcon
{
	[SerializeField]
	protected CardTableAccessor.ID kind_;	// 種類

	public CardImage()
	{
	}
	
	/////////////////////////////////////
	// プロパティ
	/////////////////////////////////////
	public CardTableAccessor.ID Card{
		get { return kind_; }
		set {
			// Values outside Start..Back are ignored; ID n selects icon n - 1.
			if ( CardTableAccessor.ID.Start <= value
				&& value <= CardTableAccessor.ID.Back )
			{
				kind_ = value;
				IconNo = (uint)kind_ - 1;
			}
		}
	}
	public Image Image{ get{ return base.Image; } }


	private void Start(){ Card = kind_; }
}
