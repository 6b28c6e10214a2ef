using UnityEngine;

// Builds the Menu scene in code.
public static class MenuScene
{
    public static void Build()
    {
    }
}
