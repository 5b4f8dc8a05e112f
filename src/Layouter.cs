/*
 * Spreads its children evenly along x, centred on zero, keeping each child's y and z.
 */
using UnityEngine;

/// <summary>
/// 子を(非表示のものも)等間隔で横一列、中央揃えに並べる
/// </summary>
public class Layouter : MonoBehaviour
{
	[SerializeField]
	float spacing_ = 0.0f;

	public void DoLayout()
	{
		int count = transform.childCount;
		for ( int i = 0; i < count; i++ ) {
			Transform child = transform.GetChild( i );
			Vector3 pos = child.localPosition;
			// Five children at spacing 200 land at -400, -200, 0, 200, 400.
			child.localPosition = new Vector3( ( i - ( count - 1 ) / 2.0f ) * spacing_, pos.y, pos.z );
		}
	}
}
