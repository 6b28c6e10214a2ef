using UnityEngine;

// Builds the Prefabs/ChatMessages prefab in code: the chat panel with its two messages and a close button.
// Names to tap: ChatHi, ChatHello, ChatClose.
public static class ChatMessagesPrefab
{
    public static GameObject Build()
    {
        GameObject root = Ui.Obj("ChatMessages");
        MyChat chat = root.AddComponent<MyChat>();
        Ui.Image("ChatBackground", root);
        Ui.Button("ChatHi", root, () => chat.OnSendMessage(0), "hi");
        Ui.Button("ChatHello", root, () => chat.OnSendMessage(1), "hello");
        Ui.Button("ChatClose", root, chat.OnCloseButton, "X");
        return root;
    }
}
