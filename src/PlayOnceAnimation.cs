/*
 * Remove recycles this object into its pool if one is set, otherwise destroys it.
 */
using UnityEngine;

public class PlayOnceAnimation : MonoBehaviour {

	public GameObjectPool pool;
	
	void Remove()
	{
		if ( pool != null )
			pool.Return( gameObject );
		else
			Destroy( gameObject );
	}
}
