/*
 * Creates Size inactive clones of PrefabObj at Declaration.TRASH under this object, then parks and
 * adds the prefab itself, so the pool holds Size + 1 objects.
 */
#region

using System.Collections.Generic;
using UnityEngine;

#endregion

public class BasicPool : MonoBehaviour {
	public GameObject PrefabObj;
	public int Size;
	public List<GameObject> Pool = new List<GameObject>();

	private void Awake() {
		for(var i = 0; i < Size; i++) {
			var newObj = Instantiate(PrefabObj);
			newObj.transform.position = Declaration.TRASH;
			newObj.SetActive(false);
			newObj.name = PrefabObj.name;
			Pool.Add(newObj);
			newObj.transform.parent = transform;
		}

		PrefabObj.transform.position = Declaration.TRASH;
		PrefabObj.SetActive(false);
		Pool.Add(PrefabObj);
	}

	/// <summary>
	/// Returns the first inactive object without activating it, or null when all are active.
	/// </summary>
	public GameObject GetObject() {
		for(var i = 0; i < Pool.Count; i++)
			if(Pool[i].activeSelf == false)
				return Pool[i];
		return null;
	}
}
