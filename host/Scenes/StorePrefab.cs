using UnityEngine;

// Builds the Prefabs/Store prefab in code.
public static class StorePrefab
{
    public static GameObject Build()
    {
        return new GameObject("Store");
    }
}
