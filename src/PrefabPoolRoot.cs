/*
 * A single root object is created on the first AddPool and kept across scene loads. It holds every
 * registered PrefabPool as a child and destroys itself when the last one is removed.
 */
using UnityEngine;
using System.Collections.Generic;

public class PrefabPoolRoot : MonoBehaviour
{
	static PrefabPoolRoot instance_g = null;

	static readonly Vector3 invisiblePosition_g = new Vector3(0.0f, 0.0f, 10000.0f);

	private List<PrefabPool>		poolList_;



	void Awake()
	{
		poolList_ = new List<PrefabPool>();
	}

	public static void AddPool( PrefabPool pool )
	{
		PrefabPoolRoot mgr;
		if( instance_g == null )
		{
			// AddComponent runs Awake immediately, so poolList_ exists before addPool below.
			instance_g = mgr = new GameObject( typeof( PrefabPoolRoot ).Name ).AddComponent<PrefabPoolRoot>();
			DontDestroyOnLoad( mgr.gameObject );
			Transform trans = mgr.transform;
			trans.localPosition = invisiblePosition_g;
			trans.localRotation = Quaternion.identity;
		}
		else
		{
			mgr = instance_g;
		}
		mgr.addPool( pool );
	}

	public static void RemovePool( PrefabPool pool )
	{
		if( instance_g != null )
		{
			// removePool returns the count left; at 0 the root is destroyed, and the next AddPool
			// creates a new one.
			if( instance_g.removePool( pool ) <= 0 )
			{
				// 全員消えたら自分も消える
				GameObject.Destroy( instance_g.gameObject );
				instance_g = null;
			}
		}
	}

	public void addPool( PrefabPool pool )
	{
		poolList_.Add( pool );

		// 親となる
		pool.transform.parent = transform;
	}

	public int removePool( PrefabPool pool )
	{
		poolList_.Remove( pool );
		return poolList_.Count;
	}
}
