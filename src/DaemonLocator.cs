/*
 * Gives lazy access to a single component of type T: Valid reuses one already in the scene, and
 * Instance otherwise creates a GameObject named after T that survives scene loads.
 */
using UnityEngine;

/// <summary>
/// シーンをまたいで常駐するコンポーネントの取得。無ければ生成する
/// </summary>
public class DaemonLocator<T> where T : MonoBehaviour
{
	static T instance_g = null;

	public static T Instance {
		get {
			if ( !Valid ) {
				GameObject gm = new GameObject( typeof( T ).Name );
				instance_g = gm.AddComponent<T>();
				Object.DontDestroyOnLoad( gm );
			}
			return instance_g;
		}
	}

	public static bool Valid {
		get {
			if ( instance_g == null ) {
				instance_g = Object.FindObjectOfType<T>();
			}
			return instance_g != null;
		}
	}
}
