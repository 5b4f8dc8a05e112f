/*
 * Keeps up to max_ inactive copies of a prefab under its own transform, hands them out and takes
 * them back. Create builds the pool, which registers with PrefabPoolRoot in Awake, and then fills
 * the queue. GetObject activates and detaches a copy, or instantiates a new one with an error log
 * when the queue is empty. ReleaseObject reparents a copy and either requeues it or, when max_
 * copies are already held, destroys it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class PrefabPool : MonoBehaviour
{
	// プール初期化インターフェース
	public interface IPoolInit
	{
		/// <summary>
		/// Both are sent by name through SendMessage, so a component needs only methods with these
		/// names, not the interface itself.
		/// </summary>
		void PoolInit();		// GetObject された時に呼ばれる
		void PoolDestroy();		// ReleaseObject された時に呼ばれる
	}

	private GameObject				prefab_;
	private Queue<GameObject>		queue_;
	private int						max_;



	void Awake()
	{
		// PrefabPoolRoot 登録
		PrefabPoolRoot.AddPool( this );
	}

	void OnDestroy()
	{
		// 強制解放
		prefab_ = null;
		// Queued copies are children of this object and are destroyed with it; copies handed out
		// were detached and remain.
		queue_.Clear();

		// PrefabPoolRoot 登録解除
		PrefabPoolRoot.RemovePool( this );
	}

	public int ObjectNum
	{
		get{ return queue_.Count; }
	}

	public GameObject GetObject()
	{
		GameObject ret;
		if( queue_.Count > 0 )
		{
			ret = queue_.Dequeue();
			SetActiveRecursively( ret, true );
		}
		else
		{
			Debug.LogError( "Instance Empty. " + prefab_.name );

			// 溢れたらインスタンス化しつつ返す
			ret = GameObject.Instantiate( prefab_ );
		}

		ret.SendMessage( "PoolInit", SendMessageOptions.DontRequireReceiver );
		ret.transform.SetParent(null );
		return ret;
	}

	public void ReleaseObject( GameObject gm )
	{
		gm.transform.SetParent( transform );
		if( queue_.Count < max_ )
		{
			gm.SendMessage( "PoolDestroy", SendMessageOptions.DontRequireReceiver );
			SetActiveRecursively( gm, false );
			queue_.Enqueue( gm );
		}
		else
		{
			// 溢れたら消しちゃう
			GameObject.Destroy( gm );
		}
	}

	public static PrefabPool Create( GameObject prefab, int maxNum, Transform parent = null )
	{
		// AddComponent runs Awake at once, which registers the pool under the root before Init and
		// before the optional parent below.
		PrefabPool pool = new GameObject (typeof(PrefabPool).Name + "_" + prefab.name).AddComponent<PrefabPool>();
		pool.Init( prefab, maxNum );

		Transform selfTrans = pool.transform;
		if( parent != null )
		{
			selfTrans.parent = parent;
		}
		selfTrans.localPosition = Vector3.zero;
		selfTrans.localRotation = Quaternion.identity;
		return pool;
	}

	private void Init( GameObject prefab, int maxNum )
	{
		// 母体を登録
		prefab_ = prefab;

		// Queue生成
		queue_ = new Queue<GameObject>();

		// 残数は最大値で初期化
		max_ = maxNum;

		// 最大値までインスタンス化しておく
		int i = maxNum;
		while( i -- > 0 )
		{
			GameObject gm = GameObject.Instantiate( prefab );
			Transform trans = gm.transform;
			trans.SetParent( transform );
			trans.localPosition = Vector3.zero;
			trans.localRotation = Quaternion.identity;
			SetActiveRecursively( gm, false );
			queue_.Enqueue( gm );
		}
	}

	void SetActiveRecursively(GameObject gm, bool bActive)
	{
		gm.SetActive( bActive );
	}
}
