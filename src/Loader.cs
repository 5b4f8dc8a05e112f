using UnityEngine;


public partial class Loader
{
	public static T Load<T>( string name ) where T : Object
	{
		return Resources.Load<T>( name );
	}

	/// <summary>
	/// Thin typed wrappers over Load&lt;T&gt;, with the name passed through unchanged.
	/// </summary>
	public static TextAsset LoadText( string name )
	{
		TextAsset retAsset = Load<TextAsset>( name );
		return retAsset;
	}
	
	public static Object LoadObject( string name )
	{
		Object retObj = Load<Object>( name );
		return retObj;
	}
}
