/*
 * Sends one of two fixed chat lines to the room as "localID,text" and shows the text in the local
 * player's chat bubble at index ID minus one.
 */
using UnityEngine;

public class MyChat : MonoBehaviour {

    string[] messages = new string[] {"hi","hello"};

    public void OnSendMessage(int id)
    {
        // id indexes messages, so only 0 and 1 are valid; player ID 2 sending id 1 transmits
        // "2,hello".
        string message = Lobby.Instance.myGameClient.LocalPlayer.ID+","+ messages[id];
        Lobby.Instance.myGameClient.SendChatMessage(message);
        int index = Lobby.Instance.myGameClient.LocalPlayer.ID;                         //Assigns the index for message array
        GameController.Instance.chatMessages[index-1].gameObject.SetActive(true);
        GameController.Instance.chatMessages[index - 1].text = messages[id];
    }

    public void OnCloseButton()
    {
        Destroy(this.gameObject);
    }
}
