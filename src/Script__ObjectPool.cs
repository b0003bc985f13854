/*
 * Keeps two reusable sets of GameObjects, copied from pooledObject1 and pooledObject2, and hands
 * out an idle one on request. Start fills each list with pooledAmount inactive copies.
 * GetPooledObject maps "MISSILE" to the first set and "TEXT" to the second.
 */
using UnityEngine;
using System.Collections.Generic;

public class Script__ObjectPool : MonoBehaviour {

	/// <summary>
	/// Set in Awake so other scripts can reach the pool; if several pools exist, the last one to
	/// wake is kept.
	/// </summary>
	public static Script__ObjectPool current;
	public GameObject pooledObject1;
	public GameObject pooledObject2;
	public List<GameObject> pooledObjects1;
	public List<GameObject> pooledObjects2;

	public int pooledAmount = 20;
	public bool willGrow = true;

	void Awake() {
		current = this;
	}

	// Use this for initialization
	void Start () {
		pooledObjects1 = new List<GameObject>();
		for(int i = 0; i < pooledAmount; i++) {
			GameObject obj1 = Instantiate(pooledObject1);
			obj1.SetActive(false);
			pooledObjects1.Add(obj1);
		}

		pooledObjects2 = new List<GameObject>();
		for(int i = 0; i < pooledAmount; i++) {
			GameObject obj2 = Instantiate(pooledObject2);
			obj2.SetActive(false);
			pooledObjects2.Add(obj2);
		}
	}
	
	public GameObject GetPooledObject(string poolName) {
		if("MISSILE" == poolName) {
			for(int i=0; i<pooledObjects1.Count; i++)	{
				// An object counts as free while it is inactive in the hierarchy. The caller must
				// activate it, or the next call returns the same object.
				if(!pooledObjects1[i].activeInHierarchy)	{
					return pooledObjects1[i];
				}
			}
			
			// When every copy is in use and willGrow is set, a new copy is made and added to the
			// list.
			if(willGrow)	{
				GameObject obj1 = Instantiate(pooledObject1);
				pooledObjects1.Add(obj1);
				return obj1;
			}			
		}
		else if("TEXT" == poolName) {
			for(int j=0; j<pooledObjects2.Count; j++)	{
				if(!pooledObjects2[j].activeInHierarchy)	{
					return pooledObjects2[j];
				}
			}
			
			if(willGrow)	{
				GameObject obj2 = Instantiate(pooledObject2);
				pooledObjects2.Add(obj2);
				return obj2;
			}	
		}
		
		// An unknown pool name, or an exhausted pool with willGrow off, returns null.
		return null;
	}
}
