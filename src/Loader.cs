/*
 * Loads assets by path from Unity's Resources folders; when nothing matches the path and type, the
 * result is null.
 */
using UnityEngine;


public partial class Loader
{
	public static T Load<T>( string name ) where T : Object
	{
		return Resources.Load<T>( name );
	}

	public static TextAsset LoadText( string name )
	{
		return Load<TextAsset>( name );
	}
	
	public static Object LoadObject( string name )
	{
		return Load<Object>( name );
	}
}
