/*
 * Creates the first screen's objects and links DataDownload to its loading bar, its two login
 * buttons, the terms toggle and the privacy button. FBscript, FBAds and Board are added on
 * separate root objects.
 */
using UnityEngine;
using UnityEngine.UI;

// Builds the DataDownload scene in code: the first screen with the guest and Facebook logins.
public static class DataDownloadScene
{
    public static void Build()
    {
        var canvas = Ui.Obj("Canvas");
        canvas.AddComponent<Canvas>();
        var data = Ui.Obj("DataDownload", canvas).AddComponent<DataDownload>();
        data.LoadingBar = Ui.Obj("LoadingBar", canvas);
        Ui.Text("LoadingText", data.LoadingBar, "Loading...");
        // The array keeps the guest button first and the Facebook button second.
        data.buttons = new[]
        {
            Ui.Button("GuestButton", canvas, data.GuestLogIn, "Play as Guest").gameObject,
            Ui.Button("FacebookButton", canvas, data.OnFbLogIn, "Login with Facebook").gameObject,
        };
        // The terms toggle starts on, and its changes go to DataDownload.OnToggle.
        Ui.Toggle("TermsToggle", canvas, true, data.OnToggle);
        Ui.Text("TermsText", canvas, "I accept the terms of use and the privacy policy");
        Ui.Button("PrivacyButton", canvas, data.OnPrivacyPolicy, "Privacy Policy");
        Ui.Obj("FBscript").AddComponent<FBscript>();
        Ui.Obj("FBAds").AddComponent<FBAds>();
        Ui.Obj("Board").AddComponent<Board>();
    }
}
