/*
 * Registers the inspector's prefab list into a static name-keyed dictionary on Awake, and skips
 * prefabs already present. Instance searches the scene with FindObjectOfType on every access.
 */
using UnityEngine;
using System.Collections.Generic;

public class PrefabManager : MonoBehaviour
{
    //keep the id as the same as the code spawn
    public Transform[] prefabReferences;
    private static PrefabManager mInstance = null;
    public static PrefabManager Instance {
        get {
            mInstance = FindObjectOfType<PrefabManager>();
            return mInstance;
        }
    }
    
    //addressbook
    public static Dictionary<string, Transform> Prefabs = new Dictionary<string, Transform>();

    void Awake() {
        foreach (Transform prefab in prefabReferences) {
            // Skips a prefab already stored. A different prefab whose name is already a key makes
            // Add throw.
            if (!Prefabs.ContainsValue(prefab)) {
                Prefabs.Add(prefab.name, prefab);
            }
        }
    }
}
