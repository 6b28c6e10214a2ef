using UnityEngine;

// Builds the GamePlay scene in code.
public static class GamePlayScene
{
    public static void Build()
    {
    }
}
