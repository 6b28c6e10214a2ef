using UnityEngine;

// Builds the Prefabs/Store prefab in code: Store with its coin count, the four coin packs, No Ads, Restore and close,
// and the Purchaser (Unity IAP) the buttons buy through.
public static class StorePrefab
{
    public static GameObject Build()
    {
        var root = Ui.Obj("Store");
        var store = root.AddComponent<Store>();
        root.AddComponent<Purchaser>();
        Ui.Text("StoreCoins", root);
        Ui.Button("StorePack1", root, store.OnPack1, "7500 coins");
        Ui.Button("StorePack2", root, store.OnPack2, "25000 coins");
        Ui.Button("StorePack3", root, store.OnPack3, "75000 coins");
        Ui.Button("StorePack4", root, store.OnPack4, "90000 coins");
        Ui.Button("NoAds", root, store.OnNoAds, "No Ads");
        Ui.Button("StoreRestore", root, store.OnRestore, "Restore");
        Ui.Button("StoreClose", root, store.OnExit, "Close");
        return root;
    }
}
