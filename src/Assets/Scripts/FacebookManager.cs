using UnityEngine;

// Facebook login, profile and sharing over the Facebook SDK. (Skeleton: the login work fills it.)
public class FacebookManager : MonoBehaviour
{
    private static FacebookManager instance;

    public static FacebookManager Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject fb = new GameObject("FacebookManager");
                DontDestroyOnLoad(fb);
                instance = fb.AddComponent<FacebookManager>();
            }
            return instance;
        }
    }

    public bool IsLoggedIn;
    public string ProfileName;
    public Sprite ProfilePic;
    public string facebookId;

    public void InitFB() { }
    public void GetProfile() { }
    public void Share() { }
    public void Invite() { }
    public void ShareWithUsers() { }
    public void OnPostScore() { }
    public void callLogout() { }
}
