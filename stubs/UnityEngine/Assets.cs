// Stand-in for Unity's assets and a few renderer-side components (Resources, TextAsset, AudioClip,
// AudioSource, Sprite, Texture, Material, Shader, Camera, Renderer, LineRenderer, Animation,
// TextMesh, GUI): not the real engine. Nothing is drawn or heard; the components keep their state,
// and AudioSource plays on game time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// 実行ファイルの横の Resources フォルダから読む (.wav は AudioClip、それ以外は TextAsset)
	/// </summary>
	public static class Resources
	{
		static string Root { get { return Path.Combine( AppContext.BaseDirectory, "Resources" ); } }

		public static T Load<T>( string path ) where T : Object { return Load( path, typeof( T ) ) as T; }

		public static Object Load( string path ) { return Load( path, typeof( Object ) ); }

		/// <summary>
		/// Only a Resources folder beside the executable is searched, a .wav file becomes an
		/// AudioClip and every other file a TextAsset, so asking for another asset type such as
		/// Texture2D gives null here, where Unity would return the imported asset.
		/// </summary>
		public static Object Load( string path, Type systemTypeInstance )
		{
			string dir = Path.GetDirectoryName( Path.Combine( Root, path ) );
			if ( Directory.Exists( dir ) ) {
				foreach ( string file in Directory.GetFiles( dir, Path.GetFileName( path ) + ".*" ) ) {
					Object obj = Create( file, systemTypeInstance );
					if ( obj != null ) {
						return obj;
					}
				}
			}
			return null;
		}

		public static Object[] LoadAll( string path, Type systemTypeInstance )
		{
			List<Object> list = new List<Object>();
			string dir = Path.Combine( Root, path );
			if ( Directory.Exists( dir ) ) {
				foreach ( string file in Directory.GetFiles( dir, "*", SearchOption.AllDirectories ) ) {
					Object obj = Create( file, systemTypeInstance );
					if ( obj != null ) {
						list.Add( obj );
					}
				}
			}
			return list.ToArray();
		}

		// 型が合わなければ null
		static Object Create( string file, Type type )
		{
			bool wav = Path.GetExtension( file ).ToLowerInvariant() == ".wav";
			if ( !type.IsAssignableFrom( wav ? typeof( AudioClip ) : typeof( TextAsset ) ) ) {
				return null;
			}
			byte[] bytes = File.ReadAllBytes( file );
			Object obj = wav ? (Object)new AudioClip( bytes ) : new TextAsset( bytes );
			obj.name = Path.GetFileNameWithoutExtension( file );
			return obj;
		}
	}

	public class TextAsset : Object
	{
		readonly byte[] bytes_;

		internal TextAsset( byte[] bytes ) { bytes_ = bytes; }

		public byte[] bytes { get { return bytes_; } }
		public string text { get { return Encoding.UTF8.GetString( bytes_ ).TrimStart( '\uFEFF' ); } }
	}

	public sealed class AudioClip : Object
	{
		// WAV の fmt チャンクの byte rate と data チャンクの大きさから長さ(秒)を出す
		internal AudioClip( byte[] wav )
		{
			int byte_rate = 0;
			for ( int pos = 12; pos + 8 <= wav.Length; ) {
				string id = Encoding.ASCII.GetString( wav, pos, 4 );
				int size = BitConverter.ToInt32( wav, pos + 4 );
				if ( id == "fmt " ) {
					byte_rate = BitConverter.ToInt32( wav, pos + 16 );
				} else if ( id == "data" && byte_rate > 0 ) {
					length = (float)size / byte_rate;
					break;
				}
				pos += 8 + size + ( size & 1 );
			}
		}

		public float length { get; private set; }
	}

	public class AudioSource : Behaviour
	{
		bool playing_ = false;
		float start_time_ = 0.0f;

		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public float volume { get; set; } = 1.0f;
		public bool mute { get; set; }

		// クリップの長さだけゲーム時間が経つまで (ループ中はずっと) 再生中
		public bool isPlaying {
			get { return playing_ && clip != null && ( loop || Time.time - start_time_ < clip.length ); }
		}

		public void Play()
		{
			playing_ = true;
			start_time_ = Time.time;
		}

		public void Stop() { playing_ = false; }
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D( int width, int height )
		{
			this.width = width;
			this.height = height;
		}
	}

	public sealed class Sprite : Object
	{
		public Rect rect { get; private set; }
		public Texture2D texture { get; private set; }

		/// <summary>
		/// The pivot argument is dropped and the sprite keeps only its texture and rect, unlike
		/// Unity, whose Sprite.Create stores the pivot.
		/// </summary>
		public static Sprite Create( Texture2D texture, Rect rect, Vector2 pivot )
		{
			return new Sprite { texture = texture, rect = rect };
		}
	}

	public sealed class Shader : Object
	{
		/// <summary>
		/// Always gives a new Shader carrying the name, even for a name no shader has, unlike
		/// Unity, where Shader.Find returns null when the shader is not found.
		/// </summary>
		public static Shader Find( string name ) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		Dictionary<string, float> floats_;

		public Material( Shader shader )
		{
			this.shader = shader;
			floats_ = new Dictionary<string, float>();
		}

		public Material( Material source )
		{
			shader = source.shader;
			floats_ = new Dictionary<string, float>( source.floats_ );
		}

		public Shader shader { get; set; }

		public void SetFloat( string name, float value ) { floats_[name] = value; }

		public float GetFloat( string name )
		{
			float value;
			floats_.TryGetValue( name, out value );
			return value;
		}
	}

	public class Camera : Behaviour
	{
		/// <summary>
		/// Returns the first Camera on any active object, with no tag or enabled check, unlike
		/// Unity, which returns the first enabled camera tagged MainCamera.
		/// </summary>
		public static Camera main { get { return FindObjectOfType<Camera>(); } }

		public float fieldOfView { get; set; } = 60.0f;
		public int pixelHeight { get { return Screen.height; } }
	}

	public class Renderer : Component
	{
		public Material material { get; set; }
	}

	// 描かずに、渡された色・位置・幅を読めるように持つ
	public class LineRenderer : Renderer
	{
		Vector3[] positions_ = new Vector3[2];

		public Color startColor { get; set; }
		public Color endColor { get; set; }
		public float startWidth { get; set; }
		public float endWidth { get; set; }

		public void SetColors( Color start, Color end )
		{
			startColor = start;
			endColor = end;
		}

		public void SetWidth( float start, float end )
		{
			startWidth = start;
			endWidth = end;
		}

		public void SetPosition( int index, Vector3 position ) { positions_[index] = position; }
		public Vector3 GetPosition( int index ) { return positions_[index]; }
	}

	public sealed class AnimationClip : Object {}

	public sealed class AnimationState
	{
		internal bool playing_;

		internal AnimationState( AnimationClip clip, string name )
		{
			this.clip = clip;
			this.name = name;
		}

		public AnimationClip clip { get; private set; }
		public string name { get; private set; }
	}

	/// <summary>
	/// 名前付きのクリップ(状態)を持ち、Play から Stop (または別の Play) まで再生中とする
	/// </summary>
	public sealed class Animation : Behaviour, IEnumerable
	{
		[NonSerialized] List<AnimationState> states_ = new List<AnimationState>();

		public AnimationState this[string name] { get { return states_.Find( s => s.name == name ); } }

		public void AddClip( AnimationClip clip, string newName )
		{
			states_.RemoveAll( s => s.name == newName );
			states_.Add( new AnimationState( clip, newName ) );
		}

		public bool Play( string animation )
		{
			AnimationState state = this[animation];
			if ( state == null ) {
				Debug.LogError( "The animation state " + animation + " could not be played because it couldn't be found!" );
				return false;
			}
			Stop();
			state.playing_ = true;
			return true;
		}

		public void Stop()
		{
			foreach ( AnimationState s in states_ ) {
				s.playing_ = false;
			}
		}

		public bool IsPlaying( string name )
		{
			AnimationState state = this[name];
			return state != null && state.playing_;
		}

		public IEnumerator GetEnumerator() { return states_.GetEnumerator(); }
	}

	public class TextMesh : Component
	{
		public string text { get; set; }
	}

	public static class GUI
	{
		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
	}
}
