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
			GameObject item = Instantiate(Prefab);
			item.SetActive(false);
			item.transform.parent = transform;
			item.transform.position = Declaration.TRASH;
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
			GameObject item = transform.GetChild(i).gameObject;
			if (!item.activeSelf)
			{
				item.SetActive(true);
				return item;
			}
		}
		return null;
	}

	public void Reset()
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			GameObject item = transform.GetChild(i).gameObject;
			item.SetActive(false);
			item.transform.position = Declaration.TRASH;
		}
	}
}
