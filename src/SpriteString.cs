/*
 * Shows a string as one cloned child per character, centred, with the derived class setting each
 * clone's look and reporting the character width. Clones are made on demand and kept, and surplus
 * ones are only hidden.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 1 文字を 1 オブジェクト(prefab の複製)で横に並べて表示する
/// </summary>
public abstract class SpriteString : MonoBehaviour
{
	[SerializeField]
	GameObject prefab_ = null;

	string text_ = "";
	List<GameObject> objects_ = new List<GameObject>();

	public string Text {
		get { return text_; }
		set {
			text_ = value;
			UpdateText();
		}
	}

	// 必要な数だけ複製し(余りは非表示)、中央揃えで並べる
	void UpdateText()
	{
		float width = GetWidthObject();
		// Three characters of width 51 start at -51, giving x = -51, 0, 51.
		float left = -( text_.Length - 1 ) * width / 2.0f;
		// Runs to the larger of the clone count and the text length, so clones left from a longer
		// string are switched off.
		for ( int i = 0; i < objects_.Count || i < text_.Length; i++ ) {
			if ( objects_.Count <= i ) {
				objects_.Add( Instantiate( prefab_, transform ) );
			}
			GameObject obj = objects_[i];
			obj.SetActive( i < text_.Length );
			if ( i < text_.Length ) {
				Vector3 pos = obj.transform.localPosition;
				obj.transform.localPosition = new Vector3( left + width * i, pos.y, pos.z );
				UpdateObject( obj, text_.Substring( i, 1 ) );
			}
		}
	}

	protected abstract void UpdateObject( GameObject obj, string c );

	protected abstract float GetWidthObject();
}
