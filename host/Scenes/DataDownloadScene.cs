using UnityEngine;

// Builds the DataDownload scene in code.
public static class DataDownloadScene
{
    public static void Build()
    {
    }
}
