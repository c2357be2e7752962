using UnityEngine;

/// <summary>
/// Keeps Size copies of Prefab as its children; an inactive child is free.
/// </summary>
public class Pool : MonoBehaviour
{
	public GameObject Prefab;
	public int Size;

	private void Awake()
	{
		fill();
	}

	private void fill()
	{
		while (transform.childCount < Size)
		{
			GameObject obj = Instantiate(Prefab);
			obj.SetActive(false);
			obj.transform.parent = transform;
			obj.transform.position = Declaration.TRASH;
		}
	}

	/// <summary>
	/// Activates and returns the first free item, or null when all are in use.
	/// </summary>
	public GameObject GetItem()
	{
		fill();
		for (int i = 0; i < transform.childCount; i++)
		{
			GameObject obj = transform.GetChild(i).gameObject;
			if (!obj.activeSelf)
			{
				obj.SetActive(true);
				return obj;
			}
		}
		return null;
	}

	public void Reset()
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			GameObject obj = transform.GetChild(i).gameObject;
			obj.SetActive(false);
			obj.transform.position = Declaration.TRASH;
		}
	}
}
