/*
 * Reuses inactive copies for each prefab name. Spawn drops destroyed entries, takes the first
 * inactive copy or instantiates one from PrefabManager.Prefabs, then positions and activates it.
 * Despawn only deactivates the copy, which returns it to the pool.
 */
using System.Collections.Generic;
using UnityEngine;

public static class PoolUtil
{
	private static readonly Dictionary<string, List<Transform>> pools = new Dictionary<string, List<Transform>>();

	public static T Spawn<T>(string prefabName, Vector3 position) where T : Component
	{
		List<Transform> pool;
		if (!pools.TryGetValue(prefabName, out pool))
		{
			pool = pools[prefabName] = new List<Transform>();
		}
		// Removes entries whose objects were destroyed; they compare equal to null in Unity.
		pool.RemoveAll(item => item == null);
		Transform instance = pool.Find(item => !item.gameObject.activeSelf);
		bool reused = instance != null;
		if (!reused)
		{
			instance = Object.Instantiate(PrefabManager.Prefabs[prefabName]);
			pool.Add(instance);
		}
		instance.position = position;
		instance.gameObject.SetActive(true);
		if (reused)
		{
			// Only reused copies get ResetAll; a new copy starts from the template's state.
			instance.SendMessage("ResetAll", null, SendMessageOptions.DontRequireReceiver);
		}
		return instance.GetComponent<T>();
	}

	public static void Despawn(Transform instance)
	{
		instance.gameObject.SetActive(false);
	}
}
