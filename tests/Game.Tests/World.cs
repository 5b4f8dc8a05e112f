/*
 * Test helper that resets shared static state before a test, builds cards by table ID and advances
 * time in fixed frames.
 */
using System.Reflection;
using UnityEngine;

// エンジンのスタンドインと Singleton は静的な一つの世界なので、テストは一つずつ、毎回新しいシーンで走らせる
[assembly: Xunit.CollectionBehavior( DisableTestParallelization = true )]

static class World
{
	public static void Fresh( int seed = 1 )
	{
		Host.Reset();
		Clear<GameMainData>();
		Clear<CharaData>();
		Clear<CardControl>();
		Clear<AlphaBitMaskResource>();
		Random.InitState( seed );
		Screen.SetResolution( 1360, 768, false );
	}

	public static void Clear<T>() where T : class, new()
	{
		// GetField returns null if the field is missing or renamed, so SetValue then throws.
		typeof( Singleton<T> ).GetField( "instance_g", BindingFlags.Static | BindingFlags.NonPublic ).SetValue( null, null );
	}

	public static Card Card( CardTableAccessor.ID id )
	{
		return new Card( Singleton<CardTableAccessor>.Instance.GetData( id ) );
	}

	public static Card Card( string id )
	{
		// Enum.Parse throws ArgumentException for a name that is not an ID member.
		return Card( (CardTableAccessor.ID)System.Enum.Parse( typeof( CardTableAccessor.ID ), id ) );
	}

	public static void Frames( float seconds )
	{
		// Runs whole 1/60 s frames while t is below seconds, so 0.04 gives three frames.
		for ( float t = 0; t < seconds; t += 1.0f / 60 ) {
			Host.RunFrame( 1.0f / 60 );
		}
	}
}
