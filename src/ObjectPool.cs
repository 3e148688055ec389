/*
 * Keeps a list of instances per prefab: GetObject hands back an inactive one still parented here
 * or instantiates a new inactive child, and PoolObject returns one by deactivating and reparenting
 * it.
 */
using System.Collections.Generic;
using UnityEngine;

// 프리팹별 오브젝트 풀. 풀에 있는 오브젝트는 비활성 상태로 이 오브젝트의 자식이 된다.
public class ObjectPool<T> : MonoBehaviour where T : ObjectPool<T>
{
	public static T current;

	private Dictionary<GameObject, List<GameObject>> _pool = new Dictionary<GameObject, List<GameObject>>();

	protected virtual void Awake()
	{
		current = (T)this;
	}

	public GameObject GetObject(GameObject prefab)
	{
		List<GameObject> list;
		if (!_pool.TryGetValue(prefab, out list))
		{
			list = new List<GameObject>();
			_pool.Add(prefab, list);
		}

		foreach (GameObject obj in list)
		{
			// Objects reparented elsewhere stay unused until PoolObject brings them back.
			if (obj != null && !obj.activeSelf && obj.transform.parent == transform)
			{
				return obj;
			}
		}

		GameObject newObj = Instantiate(prefab, transform);
		newObj.SetActive(false);
		list.Add(newObj);
		return newObj;
	}

	public void PoolObject(GameObject obj)
	{
		obj.SetActive(false);
		obj.transform.parent = transform;
	}
}
