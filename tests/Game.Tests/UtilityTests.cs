/*
 * Calls the shared utilities the way game code does and checks their results. It covers the prefab
 * pool's reuse and overflow, the debug logger's slicing of long messages, and typed reads with
 * defaults from a dictionary. It also checks an axis line whose width stays fixed on screen, the
 * GameObject and Animation extensions, resource loading, and event listeners.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// ユーティリティを呼び出し側と同じように呼ぶ
public class UtilityTests
{
	public UtilityTests() { World.Fresh(); }

	/// <summary>
	/// Counts the PoolInit and PoolDestroy messages the pool sends to each copy.
	/// </summary>
	public class Probe : MonoBehaviour
	{
		public int inits;
		public int destroys;
		void PoolInit() { inits++; }
		void PoolDestroy() { destroys++; }
	}

	[Fact]
	public void PrefabPoolReusesCopiesAndOverflows()
	{
		GameObject prefab = new GameObject( "Bullet" );
		prefab.AddComponent<Probe>();
		PrefabPool pool = PrefabPool.Create( prefab, 2 );
		GameObject root = pool.transform.parent.gameObject;
		Assert.Equal( "PrefabPoolRoot", root.name );
		Assert.Equal( 2, pool.ObjectNum );

		GameObject a = pool.GetObject();
		GameObject b = pool.GetObject();
		GameObject c = pool.GetObject();	// 空: その場で複製
		// A copy handed out is active, detached from the pool and has had PoolInit once, and the
		// idle count drops from 2 to 0.
		Assert.True( a.activeSelf );
		Assert.Null( a.transform.parent );
		Assert.Equal( 1, a.GetComponent<Probe>().inits );
		Assert.Equal( 0, pool.ObjectNum );

		pool.ReleaseObject( a );
		pool.ReleaseObject( b );
		pool.ReleaseObject( c );	// 満杯: 破棄
		// Destroy is deferred, so a frame must run before the overflow copy compares equal to null
		// through Unity's overloaded equality.
		Host.RunFrame( 1.0f / 60 );
		Assert.False( a.activeSelf );
		Assert.Equal( 1, a.GetComponent<Probe>().destroys );
		Assert.True( c == null );
		Assert.Equal( 2, pool.ObjectNum );
		// The first copy released is the first handed back.
		Assert.Same( a, pool.GetObject() );

		UnityEngine.Object.Destroy( pool.gameObject );
		World.Frames( 0.1f );
		// Destroying the pool takes its root down with it once frames have run.
		Assert.True( root == null );
	}

	[Fact]
	public void DebugSlicesLongMessages()
	{
		StringWriter log = new StringWriter();
		TextWriter err = Console.Error;
		Console.SetError( log );
		try {
			global::Debug.Log( "short" );
			global::Debug.LogWarning( new string( 'w', 30000 ) );
			global::Debug.Assert( 1 + 1 == 3, "assert" );
			global::Debug.WriteLine( "{0}-{1}", 1, 2 );
			global::Debug.DrawLine( Vector3.zero, Vector3.one, Color.white );
		} finally {
			Console.SetError( err );
		}
		string[] lines = log.ToString().Split( Environment.NewLine, StringSplitOptions.RemoveEmptyEntries );
		Assert.Equal( "short", lines[0] );
		// Seven lines in all: the short message, three slices of the 30000-character warning
		// (14336 + 14336 + 1328), the failed assert, the formatted line and the DrawLine line.
		Assert.Equal( 7, lines.Length );
		Assert.EndsWith( "Sliced(0)</color>" + new string( 'w', 14336 ), lines[1] );
		Assert.EndsWith( "Sliced(2)</color>" + new string( 'w', 1328 ), lines[3] );
		Assert.EndsWith( "assert", lines[4] );
		Assert.Equal( "1-2", lines[5] );
		Assert.StartsWith( "DrawLine", lines[6] );
	}

	[Fact]
	public void DictionaryAccessorReadsTypedValuesWithDefaults()
	{
		DictionaryAccessor acc = new DictionaryAccessor( new Dictionary<string, object> { { "n", "12" }, { "e", "" }, { "b", "True" } } );
		Assert.Equal( 12, acc.GetInt( "n" ) );
		// Empty strings and missing keys read as 0, an empty string or false.
		Assert.Equal( 0, acc.GetInt( "e" ) );
		Assert.Equal( 0, acc.GetInt( "missing" ) );
		Assert.Equal( "", acc.GetString( "missing" ) );
		Assert.True( acc.GetBool( "b" ) );
		Assert.False( acc.GetBool( "missing" ) );

		DictionaryAccessor hash = new DictionaryAccessor( new Hashtable { { 1, 2.5 } } );
		Assert.True( hash.HasKey( "1" ) );
		Assert.Equal( 2.5f, hash.GetFloat( "1" ) );
		// Hashtable keys are turned into strings, so 1 and "1" collide and the constructor throws.
		Assert.Throws<ArgumentException>( () => new DictionaryAccessor( new Hashtable { { 1, 1 }, { "1", 2 } } ) );
	}

	[Fact]
	public void DebugAxisRayKeepsItsWidthInScreenPixels()
	{
		GameObject cam = new GameObject( "Camera", typeof( Camera ) );
		cam.transform.position = new Vector3( 0, 0, -10 );
		GameObject parent = new GameObject( "Parent" );
		parent.transform.localScale = new Vector3( 2, 2, 2 );
		GameObject axis = new GameObject( "Axis" );
		axis.transform.parent = parent.transform;
		DebugAxisRay ray = axis.AddComponent<DebugAxisRay>();
		ray.Init( "up", Color.white, 3.0f, 4.0f );
		Host.RunFrame( 1.0f / 60 );

		LineRenderer line = axis.GetComponent<LineRenderer>();
		// This is world units per pixel at distance 10, for a 60-degree vertical field of view
		// over 768 pixels: 2 × 10 × tan 30° / 768 ≈ 0.01504. A 4-pixel width is therefore about
		// 0.0601.
		float per_pixel = 2 * 10 * Mathf.Tan( 30 * Mathf.Deg2Rad ) / 768;
		Assert.Equal( Vector3.zero, line.GetPosition( 0 ) );
		// Point 1 is (0, 3, 0) even though the parent is scaled by 2.
		Assert.Equal( new Vector3( 0, 3, 0 ), line.GetPosition( 1 ) );
		Assert.Equal( per_pixel * 4, line.startWidth, 4 );

		parent.transform.position = new Vector3( 0, 0, 10 );
		Host.RunFrame( 1.0f / 60 );
		// Moving the parent to z = 10 doubles the distance to the camera, from 10 to 20, and so
		// doubles the width.
		Assert.Equal( per_pixel * 4 * 2, line.startWidth, 4 );
		Assert.Equal( new Vector3( 0, 0, 10 ), axis.transform.position );
	}

	[Fact]
	public void ExtensionsPlayAnimationsAndBuildObjects()
	{
		GameObject obj = new GameObject( "Obj" );
		Animation anim = obj.AddComponent<Animation>();
		anim.AddClip( new AnimationClip(), "open" );
		anim.AddClip( new AnimationClip(), "close" );
		// No clip has played yet, so the current clip name is empty.
		Assert.Equal( string.Empty, anim.GetCurrentPlayingAnimationClip() );
		Assert.True( anim.PlayHead( "close" ) );
		Assert.Equal( "close", anim.GetCurrentPlayingAnimationClip() );
		Assert.False( anim.PlayHead( "none" ) );

		obj.transform.position = new Vector3( 5, 0, 0 );
		GameObject child = obj.CreateChild( "Child" );
		Assert.Same( obj.transform, child.transform.parent );
		// The child is placed at the world origin although its parent sits at x = 5.
		Assert.Equal( Vector3.zero, child.transform.position );
		GameObject other = new GameObject( "Other" );
		obj.AddChild( other );
		Assert.Same( obj.transform, other.transform.parent );

		Assert.Null( obj.GetSafeComponent<TextMesh>() );
		// SetText on an object without a TextMesh does nothing and doesn't throw.
		obj.SetText( "ignored" );
		other.AddComponent<TextMesh>();
		other.SetText( "hello" );
		Assert.Equal( "hello", other.GetSafeComponent<TextMesh>().text );

		Assert.Equal( "{x:1, y:2.5, z:-3}", ExtensionVector3.ToString( new Vector3( 1, 2.5f, -3 ) ) );
	}

	[Fact]
	public void LoaderReadsResources()
	{
		Assert.StartsWith( "id,name,num,suit,rank", Loader.LoadText( "table/card" ).text );
		Assert.IsType<AudioClip>( Loader.LoadObject( "sound/win1" ) );
	}

	class Listener : NotifyEvent.INotify
	{
		public List<string> got = new List<string>();
		public void OnGameEvent( NotifyEvent.E_EVENT evt ) { got.Add( evt.ToString() ); }
		public void OnPokerYaku( YakuTableAccessor.E_YAKU yaku ) { got.Add( yaku.ToString() ); }
		public void OnGetCoin( uint get_coin ) { got.Add( "coin" + get_coin ); }
		public void OnCredit( uint credit ) { got.Add( "credit" + credit ); }
	}

	[Fact]
	public void NotifyEventReachesOnlyAddedListeners()
	{
		NotifyEvent notify = new NotifyEvent();
		Listener listener = new Listener();
		notify.AddNotify( listener );
		notify.NotifyGameEvent( NotifyEvent.E_EVENT.DUP_WIN );
		notify.NotifyPokerYaku( YakuTableAccessor.E_YAKU.FLUSH );
		notify.NotifyGetCoin( 7 );
		notify.NotifyCredit( 30 );
		notify.RemoveNotify( listener );
		notify.NotifyCredit( 31 );
		// Once the listener is removed, credit31 is not delivered.
		Assert.Equal( new[] { "DUP_WIN", "FLUSH", "coin7", "credit30" }, listener.got );
	}
}
