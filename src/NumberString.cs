/*
 * Builds a digit string from NumberImage pieces. Number converts to and from the inherited Text,
 * and each changed piece gets its digit and is resized to its sprite's pixel size.
 */
using static TableAccessor;
using UnityEngine;

public class NumberString : SpriteString
{
	public NumberString()
	{
	}
	
	public int Number { get{ return Text.ToInt(); } set{ Text = value.ToString(); } }

	//こいつが表示オブジェクトを保持した時に変更されたら呼ばれる
	protected override void UpdateObject( GameObject spr, string c )
	{
		NumberImage ni = spr.GetComponent<NumberImage>();
		// Any exception, such as a piece without a NumberImage, is logged and leaves the piece
		// unchanged.
		try
		{
			// データ変更
			ni.Number = c.ToInt();

			Sprite sprite = ni.Image.sprite;
			float width = sprite.rect.width;
			float height = sprite.rect.height;

			RectTransform t = ni.GetComponent<RectTransform>();
			t.sizeDelta = new Vector2( width, height );
		}
		catch ( System.Exception e )
		{
			Debug.LogError( " -> error " + e );
		}
	}
	//1オブジェクトの横幅で、ステップになる。
	protected override float GetWidthObject(){ return 51; }
}
