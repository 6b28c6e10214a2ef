using UnityEngine;

// Builds the Prefabs/ChatMessages prefab in code.
public static class ChatMessagesPrefab
{
    public static GameObject Build()
    {
        return new GameObject("ChatMessages");
    }
}
