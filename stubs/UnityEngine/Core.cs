// Stand-in for the Unity engine's core (Object, GameObject, Component, MonoBehaviour, Transform,
// coroutines, Time, Screen, Application, Random, Debug): not the real engine. It keeps one static
// world of objects and runs Unity's documented lifecycle (Awake, OnEnable, Start, Update, OnGUI,
// OnDisable, OnDestroy) when the host calls Host.RunFrame. No rendering, physics or scene files.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	[AttributeUsage( AttributeTargets.Field )]
	public sealed class SerializeField : Attribute {}

	[AttributeUsage( AttributeTargets.Class )]
	public sealed class ExecuteInEditMode : Attribute {}

	[AttributeUsage( AttributeTargets.Class, AllowMultiple = true, Inherited = true )]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		public RequireComponent( Type requiredComponent ) { m_Type0 = requiredComponent; }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		[NonSerialized] internal bool destroyed_;
		[NonSerialized] string name_;

		public virtual string name { get { return name_; } set { name_ = value; } }

		/// <summary>
		/// Built from the runtime's identity hash, which two live objects can share, unlike Unity,
		/// whose instance IDs are unique among loaded objects.
		/// </summary>
		public int GetInstanceID() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode( this ); }

		public static bool operator ==( Object a, Object b )
		{
			bool an = (object)a == null || a.destroyed_;
			bool bn = (object)b == null || b.destroyed_;
			return ( an || bn ) ? ( an && bn ) : ReferenceEquals( a, b );
		}
		public static bool operator !=( Object a, Object b ) { return !( a == b ); }
		public static implicit operator bool( Object o ) { return !( o == null ); }
		public override bool Equals( object o ) { return ReferenceEquals( this, o ); }
		public override int GetHashCode() { return GetInstanceID(); }
		public override string ToString() { return name; }

		public static void Destroy( Object obj, float t = 0.0f )
		{
			if ( obj != null ) {
				Host.pending_destroy_g.Add( new KeyValuePair<Object, float>( obj, Time.time + t ) );
			}
		}

		// シーンの読み込みは無いので何もしない
		public static void DontDestroyOnLoad( Object target ) {}

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach ( GameObject go in Host.objects_g ) {
				if ( !go.destroyed_ && go.activeInHierarchy ) {
					T c = go.GetComponent<T>();
					if ( c != null ) {
						return c;
					}
				}
			}
			return null;
		}

		public static T Instantiate<T>( T original ) where T : Object { return (T)Host.Clone( original, null ); }
		public static T Instantiate<T>( T original, Transform parent ) where T : Object { return (T)Host.Clone( original, parent ); }
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject game_object_;

		public GameObject gameObject { get { return game_object_; } }
		public Transform transform { get { return game_object_.transform; } }
		public override string name { get { return game_object_.name; } set { game_object_.name = value; } }

		public T GetComponent<T>() { return game_object_.GetComponent<T>(); }
		public T[] GetComponents<T>() { return game_object_.GetComponents<T>(); }
		public T GetComponentInChildren<T>( bool includeInactive = false ) { return game_object_.GetComponentInChildren<T>( includeInactive ); }
	}

	public class Behaviour : Component
	{
		bool enabled_ = true;
		[NonSerialized] internal bool awoken_;

		public bool enabled {
			get { return enabled_; }
			set {
				if ( enabled_ != value ) {
					enabled_ = value;
					if ( awoken_ && game_object_ != null && game_object_.activeInHierarchy ) {
						Host.Call( this, value ? "OnEnable" : "OnDisable" );
					}
				}
			}
		}

		public bool isActiveAndEnabled { get { return enabled_ && game_object_ != null && game_object_.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool started_;

		public Coroutine StartCoroutine( IEnumerator routine )
		{
			if ( !gameObject.activeInHierarchy ) {
				Debug.LogError( "Coroutine couldn't be started because the the game object '" + name + "' is inactive!" );
				return null;
			}
			Coroutine co = new Coroutine( this, routine );
			Host.coroutines_g.Add( co );
			co.Step();
			return co;
		}

		public void StopCoroutine( Coroutine routine )
		{
			if ( routine != null ) {
				routine.done_ = true;
			}
		}

	}

	public class YieldInstruction {}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds_;
		public WaitForSeconds( float seconds ) { seconds_ = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner_;
		internal bool done_;
		IEnumerator routine_;
		int resume_frame_;
		float resume_time_;

		internal Coroutine( MonoBehaviour owner, IEnumerator routine )
		{
			owner_ = owner;
			routine_ = routine;
		}

		internal bool IsAlive { get { return !done_ && owner_ != null && owner_.gameObject.activeInHierarchy; } }

		internal bool IsReady { get { return Time.frameCount >= resume_frame_ && Time.time + 1e-4f >= resume_time_; } }

		// 次の yield まで進める (null は次のフレーム、WaitForSeconds はその秒数の後)
		internal void Step()
		{
			bool next;
			try {
				next = routine_.MoveNext();
			} catch ( Exception ex ) {
				Debug.LogError( ex );
				next = false;
			}
			if ( !next ) {
				done_ = true;
				return;
			}
			// Any yield other than WaitForSeconds, including a nested Coroutine, only waits for
			// the next frame, unlike Unity, which holds the outer coroutine until the yielded
			// Coroutine has finished.
			WaitForSeconds wait = routine_.Current as WaitForSeconds;
			resume_frame_ = Time.frameCount + 1;
			resume_time_ = wait == null ? 0.0f : Time.time + wait.seconds_;
		}
	}

	public sealed class GameObject : Object
	{
		[NonSerialized] internal List<Component> components_ = new List<Component>();
		bool active_self_ = true;

		public GameObject( string name )
		{
			this.name = name;
			// Every object gets a RectTransform as its first component, unlike Unity, where a new
			// GameObject gets a plain Transform and only UI objects use RectTransform.
			Attach( new RectTransform() );
			Host.objects_g.Add( this );
		}

		public GameObject( string name, params Type[] components ) : this( name )
		{
			foreach ( Type t in components ) {
				AddComponent( t );
			}
		}

		public Transform transform { get { return (Transform)components_[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active_self_; } }
		public bool activeInHierarchy {
			get {
				Transform p = transform.parent_;
				return active_self_ && !destroyed_ && ( p == null || p.gameObject.activeInHierarchy );
			}
		}

		public void SetActive( bool value )
		{
			if ( active_self_ == value ) {
				return;
			}
			bool was = activeInHierarchy;
			active_self_ = value;
			Host.ActiveChanged( this, was );
		}

		internal void SetActiveSilently( bool value ) { active_self_ = value; }

		internal void Attach( Component c )
		{
			c.game_object_ = this;
			components_.Add( c );
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent( typeof( T ) ); }

		public Component AddComponent( Type type )
		{
			if ( typeof( Transform ).IsAssignableFrom( type ) ) {
				return transform;
			}
			foreach ( RequireComponent req in type.GetCustomAttributes( typeof( RequireComponent ), true ) ) {
				if ( GetComponent( req.m_Type0 ) == null ) {
					AddComponent( req.m_Type0 );
				}
			}
			Component c = (Component)Activator.CreateInstance( type, true );
			Attach( c );
			if ( activeInHierarchy ) {
				Host.Awake( c );
			}
			return c;
		}

		public T GetComponent<T>()
		{
			foreach ( Component c in components_ ) {
				if ( c is T ) {
					return (T)(object)c;
				}
			}
			return default( T );
		}

		public Component GetComponent( Type type )
		{
			foreach ( Component c in components_ ) {
				if ( type.IsInstanceOfType( c ) ) {
					return c;
				}
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach ( Component c in components_ ) {
				if ( c is T ) {
					list.Add( (T)(object)c );
				}
			}
			return list.ToArray();
		}

		public T GetComponentInChildren<T>( bool includeInactive = false )
		{
			if ( !includeInactive && !activeInHierarchy ) {
				return default( T );
			}
			T c = GetComponent<T>();
			if ( c != null ) {
				return c;
			}
			foreach ( Transform child in transform ) {
				c = child.gameObject.GetComponentInChildren<T>( includeInactive );
				if ( c != null ) {
					return c;
				}
			}
			return default( T );
		}

		public void SendMessage( string methodName, SendMessageOptions options ) { SendMessage( methodName, null, options ); }

		public void SendMessage( string methodName, object value, SendMessageOptions options )
		{
			bool received = false;
			foreach ( Component c in components_.ToArray() ) {
				if ( c is MonoBehaviour ) {
					received |= Host.Call( c, methodName, value );
				}
			}
			if ( !received && options == SendMessageOptions.RequireReceiver ) {
				Debug.LogError( "SendMessage " + methodName + " has no receiver!" );
			}
		}
	}

	public class Transform : Component, IEnumerable
	{
		[NonSerialized] internal Transform parent_;
		[NonSerialized] internal List<Transform> children_ = new List<Transform>();
		Vector3 local_position_ = Vector3.zero;
		Quaternion local_rotation_ = Quaternion.identity;
		Vector3 local_scale_ = Vector3.one;

		public Vector3 localPosition { get { return local_position_; } set { local_position_ = value; } }
		public Quaternion localRotation { get { return local_rotation_; } set { local_rotation_ = value; } }
		public Vector3 localScale { get { return local_scale_; } set { local_scale_ = value; } }

		public Matrix4x4 localToWorldMatrix {
			get {
				Matrix4x4 m = Matrix4x4.TRS( local_position_, local_rotation_, local_scale_ );
				return parent_ == null ? m : parent_.localToWorldMatrix * m;
			}
		}

		public Vector3 position {
			get { return localToWorldMatrix.MultiplyPoint( Vector3.zero ); }
			set { local_position_ = parent_ == null ? value : parent_.InverseTransformPoint( value ); }
		}

		public Quaternion rotation {
			get { return parent_ == null ? local_rotation_ : parent_.rotation * local_rotation_; }
			set { local_rotation_ = parent_ == null ? value : Quaternion.Inverse( parent_.rotation ) * value; }
		}

		public Vector3 lossyScale {
			get { return parent_ == null ? local_scale_ : Vector3.Scale( parent_.lossyScale, local_scale_ ); }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 right { get { return rotation * Vector3.right; } }

		public Vector3 InverseTransformPoint( Vector3 p )
		{
			if ( parent_ != null ) {
				p = parent_.InverseTransformPoint( p );
			}
			p = Quaternion.Inverse( local_rotation_ ) * ( p - local_position_ );
			return new Vector3( Div( p.x, local_scale_.x ), Div( p.y, local_scale_.y ), Div( p.z, local_scale_.z ) );
		}

		static float Div( float a, float b ) { return b == 0 ? 0 : a / b; }

		public Transform parent {
			get { return parent_; }
			set { SetParent( value, true ); }
		}

		public void SetParent( Transform p ) { SetParent( p, true ); }

		public void SetParent( Transform p, bool worldPositionStays )
		{
			bool was = gameObject.activeInHierarchy;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			if ( parent_ != null ) {
				parent_.children_.Remove( this );
			}
			parent_ = p;
			if ( p != null ) {
				p.children_.Add( this );
			}
			if ( worldPositionStays ) {
				position = pos;
				rotation = rot;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				local_scale_ = new Vector3( Div( scale.x, ps.x ), Div( scale.y, ps.y ), Div( scale.z, ps.z ) );
			}
			Host.ActiveChanged( gameObject, was );
		}

		public int childCount { get { return children_.Count; } }
		public Transform GetChild( int index ) { return children_[index]; }

		public void SetSiblingIndex( int index )
		{
			if ( parent_ != null ) {
				List<Transform> list = parent_.children_;
				list.Remove( this );
				list.Insert( Math.Max( 0, Math.Min( index, list.Count ) ), this );
			}
		}

		public IEnumerator GetEnumerator() { return children_.ToArray().GetEnumerator(); }
	}

	public class RectTransform : Transform
	{
		Vector2 size_delta_ = new Vector2( 100, 100 );
		Vector2 pivot_ = new Vector2( 0.5f, 0.5f );

		public Vector2 sizeDelta { get { return size_delta_; } set { size_delta_ = value; } }
		public Vector2 pivot { get { return pivot_; } set { pivot_ = value; } }
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1360;
		public static int height { get; private set; } = 768;

		/// <summary>
		/// The fullscreen argument is ignored and the size changes at once, unlike Unity, which
		/// also switches fullscreen mode with that argument.
		/// </summary>
		public static void SetResolution( int width, int height, bool fullscreen )
		{
			Screen.width = width;
			Screen.height = height;
		}
	}

	public static class Application
	{
		/// <summary>
		/// Always true here, unlike Unity, where it is false in the editor outside play mode.
		/// </summary>
		public static bool isPlaying { get { return true; } }

		// ホスト用: Quit が呼ばれたか
		public static bool QuitRequested { get; internal set; }

		/// <summary>
		/// Only sets QuitRequested for the host to read, unlike Unity, where Quit closes the
		/// player.
		/// </summary>
		public static void Quit() { QuitRequested = true; }
	}

	public static class Random
	{
		static System.Random random_g = new System.Random();

		public static void InitState( int seed ) { random_g = new System.Random( seed ); }
		public static int Range( int min, int max ) { return max <= min ? min : random_g.Next( min, max ); }
	}

	public static class Debug
	{
		/// <summary>
		/// Always true here, unlike Unity, which gives false in a non-development player build.
		/// </summary>
		public static bool isDebugBuild { get { return true; } }

		public static void Log( object message ) { Write( "", message ); }
		/// <summary>
		/// The context argument is ignored and the message goes to standard error, unlike Unity,
		/// which uses the context to link the message to that object in the editor console.
		/// </summary>
		public static void Log( object message, Object context ) { Write( "", message ); }
		public static void LogError( object message ) { Write( "Error: ", message ); }
		public static void LogError( object message, Object context ) { Write( "Error: ", message ); }
		public static void LogWarning( object message ) { Write( "Warning: ", message ); }
		public static void LogWarning( object message, Object context ) { Write( "Warning: ", message ); }

		// エディタを一時停止する。エディタの無いここでは、ビルド版と同じく何もしない
		public static void Break() {}

		// シーンビューは無いので、線をログに残す
		public static void DrawLine( Vector3 start, Vector3 end, Color color )
		{
			Write( "DrawLine: ", start + " -> " + end + " " + color );
		}

		static void Write( string prefix, object message )
		{
			Console.Error.WriteLine( prefix + ( message == null ? "Null" : message.ToString() ) );
		}
	}

	/// <summary>
	/// ホスト用 (スタンドイン専用): フレームを進め、オブジェクトの生死を管理する
	/// </summary>
	public static class Host
	{
		internal static List<GameObject> objects_g = new List<GameObject>();
		internal static List<Coroutine> coroutines_g = new List<Coroutine>();
		internal static List<KeyValuePair<Object, float>> pending_destroy_g = new List<KeyValuePair<Object, float>>();
		static Dictionary<string, MethodInfo> methods_g = new Dictionary<string, MethodInfo>();

		public static IReadOnlyList<GameObject> Objects { get { return objects_g; } }

		public static int CoroutineCount {
			get {
				int n = 0;
				foreach ( Coroutine co in coroutines_g ) {
					if ( co.IsAlive ) {
						n++;
					}
				}
				return n;
			}
		}

		/// <summary>
		/// 1 フレーム: Start, Update, コルーチン, OnGUI, 遅延破棄
		/// </summary>
		public static void RunFrame( float deltaTime )
		{
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			Time.frameCount++;

			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach ( GameObject go in objects_g.ToArray() ) {
				if ( go.activeInHierarchy ) {
					foreach ( Component c in go.components_.ToArray() ) {
						if ( c is MonoBehaviour ) {
							list.Add( (MonoBehaviour)c );
						}
					}
				}
			}
			foreach ( MonoBehaviour mb in list ) {
				if ( !mb.destroyed_ && mb.isActiveAndEnabled && !mb.started_ ) {
					mb.started_ = true;
					Call( mb, "Start" );
				}
				if ( !mb.destroyed_ && mb.isActiveAndEnabled && mb.started_ ) {
					Call( mb, "Update" );
				}
			}
			foreach ( Coroutine co in coroutines_g.ToArray() ) {
				if ( co.IsAlive && co.IsReady ) {
					co.Step();
				}
			}
			coroutines_g.RemoveAll( co => !co.IsAlive );
			// OnGUI runs once per frame here, unlike Unity, which calls it once per GUI event, for
			// example for layout and again for repaint.
			foreach ( MonoBehaviour mb in list ) {
				if ( !mb.destroyed_ && mb.isActiveAndEnabled && mb.started_ ) {
					Call( mb, "OnGUI" );
				}
			}
			foreach ( KeyValuePair<Object, float> kv in pending_destroy_g.ToArray() ) {
				if ( kv.Value <= Time.time + 1e-4f ) {
					pending_destroy_g.Remove( kv );
					DestroyNow( kv.Key );
				}
			}
		}

		/// <summary>
		/// すべてのオブジェクトを破棄して時間を戻す (テスト毎の新しいシーン)
		/// </summary>
		public static void Reset()
		{
			foreach ( GameObject go in objects_g.ToArray() ) {
				if ( go.transform.parent_ == null ) {
					DestroyNow( go );
				}
			}
			objects_g.Clear();
			coroutines_g.Clear();
			pending_destroy_g.Clear();
			Time.time = Time.deltaTime = 0.0f;
			Time.frameCount = 0;
			Application.QuitRequested = false;
		}

		static MethodInfo Find( Type type, string name, bool with_arg )
		{
			string key = type.FullName + ":" + name + ":" + with_arg;
			MethodInfo m;
			if ( !methods_g.TryGetValue( key, out m ) ) {
				for ( Type t = type; m == null && t != null && t != typeof( Object ); t = t.BaseType ) {
					foreach ( MethodInfo mi in t.GetMethods( BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic ) ) {
						int n = mi.GetParameters().Length;
						if ( mi.Name == name && ( n == 0 || ( with_arg && n == 1 ) ) ) {
							m = mi;
							if ( n == ( with_arg ? 1 : 0 ) ) {
								break;
							}
						}
					}
				}
				methods_g[key] = m;
			}
			return m;
		}

		internal static bool Call( Component c, string name, object arg = null )
		{
			MethodInfo m = Find( c.GetType(), name, arg != null );
			if ( m == null ) {
				return false;
			}
			try {
				m.Invoke( c, m.GetParameters().Length == 0 ? null : new object[] { arg } );
			} catch ( TargetInvocationException e ) {
				Debug.LogError( e.InnerException );
			}
			return true;
		}

		internal static void Awake( Component c )
		{
			Behaviour b = c as Behaviour;
			if ( b != null && !b.awoken_ ) {
				b.awoken_ = true;
				Call( b, "Awake" );
				if ( b.enabled && !b.destroyed_ && b.gameObject.activeInHierarchy ) {
					Call( b, "OnEnable" );
				}
			}
		}

		// アクティブ状態が変わった: 起こす / 止める
		internal static void ActiveChanged( GameObject go, bool was_active )
		{
			bool now = go.activeInHierarchy;
			if ( !was_active && now ) {
				Activate( go );
			} else if ( was_active && !now ) {
				Deactivate( go );
				foreach ( Coroutine co in coroutines_g ) {
					if ( !co.IsAlive ) {
						co.done_ = true;
					}
				}
			}
		}

		static void Activate( GameObject go )
		{
			if ( !go.activeInHierarchy ) {
				return;
			}
			foreach ( Component c in go.components_.ToArray() ) {
				Behaviour b = c as Behaviour;
				if ( b == null || !go.activeInHierarchy ) {
					continue;
				}
				if ( !b.awoken_ ) {
					Awake( b );
				} else if ( b.enabled ) {
					Call( b, "OnEnable" );
				}
			}
			foreach ( Transform child in go.transform ) {
				Activate( child.gameObject );
			}
		}

		static void Deactivate( GameObject go )
		{
			foreach ( Component c in go.components_.ToArray() ) {
				Behaviour b = c as Behaviour;
				if ( b != null && b.awoken_ && b.enabled ) {
					Call( b, "OnDisable" );
				}
			}
			foreach ( Transform child in go.transform ) {
				if ( child.gameObject.activeSelf ) {
					Deactivate( child.gameObject );
				}
			}
		}

		static void DestroyNow( Object obj )
		{
			if ( obj == null ) {
				return;
			}
			GameObject go = obj as GameObject;
			if ( go != null ) {
				foreach ( Transform child in go.transform ) {
					DestroyNow( child.gameObject );
				}
				bool active = go.activeInHierarchy;
				foreach ( Component c in go.components_.ToArray() ) {
					DestroyComponent( c, active );
				}
				go.destroyed_ = true;
				if ( go.transform.parent_ != null ) {
					go.transform.parent_.children_.Remove( go.transform );
				}
				objects_g.Remove( go );
			} else {
				Component c = (Component)obj;
				DestroyComponent( c, c.gameObject.activeInHierarchy );
				c.gameObject.components_.Remove( c );
			}
		}

		static void DestroyComponent( Component c, bool active )
		{
			Behaviour b = c as Behaviour;
			if ( b != null && b.awoken_ ) {
				if ( active && b.enabled ) {
					Call( b, "OnDisable" );
				}
				Call( b, "OnDestroy" );
			}
			c.destroyed_ = true;
			foreach ( Coroutine co in coroutines_g ) {
				if ( co.owner_ == c ) {
					co.done_ = true;
				}
			}
		}

		/// <summary>
		/// Instantiate: オブジェクトの木を複製し、シリアライズされるフィールドを写す
		/// (木の中を指す参照は複製先に付け替える)
		/// </summary>
		internal static Object Clone( Object original, Transform parent )
		{
			GameObject src = original is Component ? ( (Component)original ).gameObject : (GameObject)original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject dst = CloneTree( src, map );
			dst.name = src.name + "(Clone)";
			foreach ( KeyValuePair<Object, Object> kv in map ) {
				if ( kv.Key is Component ) {
					CopyFields( kv.Key, kv.Value, map );
				}
			}
			if ( parent != null ) {
				dst.transform.parent_ = parent;
				parent.children_.Add( dst.transform );
			}
			Activate( dst );
			return map[original];
		}

		static GameObject CloneTree( GameObject src, Dictionary<Object, Object> map )
		{
			GameObject dst = new GameObject( src.name );
			dst.SetActiveSilently( src.activeSelf );
			map[src] = dst;
			map[src.transform] = dst.transform;
			for ( int i = 1; i < src.components_.Count; i++ ) {
				Component c = (Component)Activator.CreateInstance( src.components_[i].GetType(), true );
				dst.Attach( c );
				map[src.components_[i]] = c;
			}
			foreach ( Transform child in src.transform ) {
				GameObject cd = CloneTree( child.gameObject, map );
				cd.transform.parent_ = dst.transform;
				dst.transform.children_.Add( cd.transform );
			}
			return dst;
		}

		static void CopyFields( Object src, Object dst, Dictionary<Object, Object> map )
		{
			Assembly engine = typeof( Object ).Assembly;
			for ( Type t = src.GetType(); t != typeof( Object ); t = t.BaseType ) {
				foreach ( FieldInfo f in t.GetFields( BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic ) ) {
					bool serialized = t.Assembly == engine || f.IsPublic || f.IsDefined( typeof( SerializeField ), false );
					if ( serialized && !f.IsDefined( typeof( NonSerializedAttribute ), false ) && !f.IsInitOnly ) {
						f.SetValue( dst, Remap( f.GetValue( src ), map ) );
					}
				}
			}
		}

		static object Remap( object v, Dictionary<Object, Object> map )
		{
			Object o = v as Object;
			if ( o != null ) {
				Object c;
				return map.TryGetValue( o, out c ) ? c : o;
			}
			Array a = v as Array;
			if ( a != null ) {
				Array copy = (Array)a.Clone();
				if ( !a.GetType().GetElementType().IsValueType ) {
					for ( int i = 0; i < a.Length; i++ ) {
						copy.SetValue( Remap( a.GetValue( i ), map ), i );
					}
				}
				return copy;
			}
			return v;
		}
	}
}
