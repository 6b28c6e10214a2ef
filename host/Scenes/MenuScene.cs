/*
 * Creates the Menu scene's objects, components and links in code, so every reference the menu
 * scripts read is already set. Build makes the root objects and the main menu with its buttons,
 * then makes each hidden panel through its own helper. Each helper adds the panel's script,
 * assigns its fields and wires its buttons to that script's methods. Pair and Group put toggles
 * into a ToggleGroup on a new child object. The order of steps inside Build matters: the avatar
 * sprites exist before Profile uses them, and the shared match panel exists before Online and
 * Friends keep it.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

// Builds the Menu scene in code: the menu with its coins, name, level and avatar, the four game-selection panels,
// the match panel, Settings, Profile, Help and the store, every field the scripts read set and every button wired.
public static class MenuScene
{
    public static void Build()
    {
        var mc = Ui.Obj("MenuController").AddComponent<MenuController>();
        var fb = Ui.Obj("FBscript").AddComponent<FBscript>();
        var canvas = Ui.Obj("Canvas");
        Ui.Obj("CanvasTop");
        mc.profImage = new Sprite[8];
        // Profile later places mc.profImage[i] on avatar toggle i, so these eight sprites must be
        // filled before Profile runs.
        for (int i = 0; i < 8; i++) mc.profImage[i] = Ui.Blank("Avatar" + i);

        // The main menu
        var menu = Ui.Obj("Menu", canvas).AddComponent<Menu>();
        Ui.Obj("GM", canvas).AddComponent<GM>();
        // The same Text object is assigned to both the Menu field and the MenuController field, so
        // both scripts write into one label.
        menu.coinsText = mc.CoinCountMenu = Ui.Text("MenuCoins", canvas);
        menu.playerName = mc.PlayerNameMenu = Ui.Text("MenuName", canvas);
        mc.profImgmenu = Ui.Image("MenuAvatar", canvas);
        menu.Leveltext = Ui.Text("MenuLevel", canvas);
        menu.progressfillbar = Ui.Image("MenuProgress", canvas);
        // The indexes 0 to 3 passed to OnGameSelectionBtn match the order of menu.playersPanel
        // below.
        mc.startButton = Ui.Button("ComputerButton", canvas, () => menu.OnGameSelectionBtn(0), "VS Computer").gameObject;
        Ui.Button("LocalButton", canvas, () => menu.OnGameSelectionBtn(1), "Local");
        Ui.Button("OnlineButton", canvas, () => menu.OnGameSelectionBtn(2), "Online");
        Ui.Button("FriendsButton", canvas, () => menu.OnGameSelectionBtn(3), "Play with friends");
        Ui.Button("ProfileButton", canvas, menu.OnProfile, "Profile");
        Ui.Button("SettingsButton", canvas, menu.OnSettings, "Settings");
        Ui.Button("StoreButton", canvas, menu.OnStore, "Store");
        Ui.Button("HelpButton", canvas, mc.OnHelp, "Help");

        // The match panel is created inactive before the panels that hold it, and Match fills it
        // in afterwards.
        var match = Ui.Obj("PlayerMatch", canvas, false);
        // The order is Computer, Local, Online, Friends, which matches the indexes wired to the
        // four menu buttons.
        menu.playersPanel = new[] { Computer(canvas), Local(canvas), Online(canvas, mc, match), Friends(canvas, mc, match) };
        Match(match, mc);

        // Store: the Prefabs/Store prefab placed in the scene
        var store = Object.Instantiate(Resources.Load("Prefabs/Store") as GameObject);
        store.name = "Store";    // a prefab placed in a scene keeps its name
        // Passing false keeps the prefab's local position and scale under the canvas instead of
        // keeping its world placement.
        store.transform.SetParent(canvas.transform, false);
        store.SetActive(false);
        mc.StorePanel = store;
        // Both lookups expect direct children with these exact names in the prefab. Find returns
        // null for a missing child, and these lines would then throw.
        mc.CoinCountStore = store.transform.Find("StoreCoins").GetComponent<Text>();
        mc.NoAdsStore = store.transform.Find("NoAds").gameObject;

        // Settings gets the FBscript created at the top, so its Share, Invite, Challenge and Post
        // score buttons call that one instance.
        menu.SettingsPanel = Settings(canvas, mc, fb);
        menu.ProfilePanel = Profile(canvas, mc);
        mc.tutorialPanel = Help(canvas);
        mc.FbWait = Ui.Obj("FbWait", canvas, false);
        Ui.Text("FbWaitText", mc.FbWait, "Connecting to Facebook...");
        mc.friendsWaiting = Ui.Obj("FriendsWaiting", canvas, false);
        Ui.Text("FriendsWaitingText", mc.friendsWaiting, "Joining the room...");
    }

    static GameObject Computer(GameObject canvas)
    {
        // Every selection panel starts inactive and stays hidden until it is chosen.
        var go = Ui.Obj("ComputerSelection", canvas, false);
        var p = go.AddComponent<ComputerSelection>();
        (p.toggle1, p.toggle2) = Pair(go, "Computer2P", p.OnP2, "Computer4P", p.OnP4);
        // The four colour toggles start off. Grouping them means turning one on turns the others
        // off.
        p.colorToggle1 = Ui.Toggle("ComputerColor1", go, false, p.OnColor1);
        p.colorToggle2 = Ui.Toggle("ComputerColor2", go, false, p.OnColor2);
        p.colorToggle3 = Ui.Toggle("ComputerColor3", go, false, p.OnColor3);
        p.colorToggle4 = Ui.Toggle("ComputerColor4", go, false, p.OnColor4);
        Group(go, p.colorToggle1, p.colorToggle2, p.colorToggle3, p.colorToggle4);
        (p.classicToggle, p.QuickTogle) = Pair(go, "ComputerClassic", p.OnClassicMode, "ComputerQuick", p.OnQuickMode);
        Ui.Button("ComputerPlay", go, p.OnPlay, "Play");
        Ui.Button("ComputerStore", go, p.OnStore, "Store");
        Ui.Button("ComputerBack", go, p.OnBack, "Back");
        return go;
    }

    static GameObject Local(GameObject canvas)
    {
        var go = Ui.Obj("LocalSelection", canvas, false);
        var p = go.AddComponent<LocalSelection>();
        (p.toggle1, p.toggle2) = Pair(go, "Local2P", p.OnP2, "Local4P", p.OnP4);
        (p.toggleClassic, p.toggleQuick) = Pair(go, "LocalClassic", p.OnClassicMode, "LocalQuick", p.OnQuickMode);
        // The four name fields are children of LocalPlayers, which carries the Animator driven by
        // the Rotate button.
        p.playerRotateAnim = Ui.Obj("LocalPlayers", go);
        p.playerRotateAnim.AddComponent<Animator>();
        p.playerName = new InputField[4];
        for (int i = 0; i < 4; i++) p.playerName[i] = Ui.Input("LocalName" + (i + 1), p.playerRotateAnim);
        // The default names line up by index with the four input fields.
        p.playerNameDefault = new[] { "Player1", "Player2", "Player3", "Player4" };
        Ui.Button("LocalRotate", go, p.OnRotatePlayerSelection, "Rotate");
        Ui.Button("LocalPlay", go, p.OnPlay, "Play");
        Ui.Button("LocalBack", go, p.OnBack, "Back");
        return go;
    }

    static GameObject Online(GameObject canvas, MenuController mc, GameObject match)
    {
        var go = Ui.Obj("PlayerSelection", canvas, false);
        var p = go.AddComponent<PlayerSelection>();
        (p.toggle1, p.toggle2) = Pair(go, "Online2P", p.OnP2, "Online4P", p.OnP4);
        (p.toggleClassic, p.toggleQuick) = Pair(go, "OnlineClassic", p.OnClassicMode, "OnlineQuick", p.OnQuickMode);
        p.coinsText = Ui.Text("OnlineCoins", go);
        p.entryText = Ui.Text("OnlineEntry", go);
        p.winText = Ui.Text("OnlineWin", go);
        Ui.Button("OnlineSub", go, p.OnSubButton, "-");
        Ui.Button("OnlineAdd", go, p.OnAddButton, "+");
        // The Start button is stored both in the panel and in mc.startButtonOnline, so either
        // script can reach it.
        p.startButton = mc.startButtonOnline = Ui.Button("OnlinePlay", go, p.OnPlay, "Start").gameObject;
        Ui.Button("OnlineBack", go, p.OnBack, "Back");
        // Online and Friends keep the same match panel object.
        p.matchPanel = match;
        return go;
    }

    static GameObject Friends(GameObject canvas, MenuController mc, GameObject match)
    {
        var go = Ui.Obj("PlayWithFriendsPanel", canvas, false);
        var p = go.AddComponent<PlayWithFriendsPanel>();
        p.coinsText = Ui.Text("FriendsCoins", go);
        (p.toggleCreate, p.toggleJoin) = Pair(go, "FriendsCreateTab", p.OnCreateToggle, "FriendsJoinTab", p.OnjoinToggle);
        // The create page starts active and the join page inactive. tabs[0] and tabs[1] follow the
        // create and join tab toggles in that order.
        var create = Ui.Obj("FriendsCreatePage", go);
        var join = Ui.Obj("FriendsJoinPage", go, false);
        p.tabs = new[] { create, join };
        (p.toggle2P, p.toggle4P) = Pair(create, "Friends2P", p.OnP2, "Friends4P", p.OnP4);
        (p.toggleClassic, p.toggleQuick) = Pair(create, "FriendsClassic", p.OnClassicMode, "FriendsQuick", p.OnQuickMode);
        p.entryText = Ui.Text("FriendsEntry", create);
        p.winText = Ui.Text("FriendsWin", create);
        Ui.Button("FriendsSub", create, p.OnSubButton, "-");
        Ui.Button("FriendsAdd", create, p.OnAddButton, "+");
        p.startButton = Ui.Button("FriendsCreate", create, p.OnCreate, "Create").gameObject;
        p.ipf = Ui.Input("FriendsCode", join);
        // Copying n into k gives each lambda its own digit. A lambda capturing the for variable
        // directly would see its final value, 10, on every button.
        for (int n = 0; n < 10; n++) { int k = n; Ui.Button("Num" + n, join, () => p.OnNumbers(k), n.ToString()); }
        Ui.Button("FriendsClear", join, p.OnClear, "Clear");
        // The Delete button is wired to OnCancel.
        Ui.Button("FriendsDelete", join, p.OnCancel, "Delete");
        Ui.Button("FriendsJoin", join, p.OnJoin, "Join");
        Ui.Button("FriendsBack", go, p.OnBack, "Back");
        p.matchPanel = match;
        return go;
    }

    static void Match(GameObject go, MenuController mc)
    {
        var p = go.AddComponent<PlayerMatch>();
        p.players = new GameObject[4];
        var names = new Text[4];
        for (int i = 0; i < 4; i++)
        {
            p.players[i] = Ui.Obj("MatchPlayer" + (i + 1), go);
            Ui.Image("MatchAvatar" + (i + 1), p.players[i]);
            // Slot 0 is the player's own and starts blank, while the three other slots show
            // "Waiting...".
            names[i] = Ui.Text("MatchName" + (i + 1), p.players[i], i == 0 ? "" : "Waiting...");
        }
        // GetChild(0) is the MatchAvatar image, because it is the first child added to the slot.
        p.player1Image = p.players[0].transform.GetChild(0).GetComponent<Image>();
        p.myname = names[0];
        mc.playerNamesOnline = new[] { names[2], names[1], names[3] };    // the opponent of two players sits across
        p.timerObj = Ui.Obj("MatchTimer", go);
        p.timerText = Ui.Text("MatchTimerText", p.timerObj);
        // The code button starts with an empty label.
        p.codeShare = Ui.Button("MatchCode", go, p.ShareContent, "").gameObject;
        p.joinText = Ui.Text("MatchJoinText", go, "Share this code with your friends").gameObject;
        p.startButton = Ui.Button("MatchStart", go, p.OnStart, "Start").gameObject;
        mc.backWaitingPanel = Ui.Button("MatchBack", go, p.OnExit, "Back").gameObject;
    }

    static GameObject Settings(GameObject canvas, MenuController mc, FBscript fb)
    {
        var go = Ui.Obj("Settings", canvas, false);
        var p = go.AddComponent<Settings>();
        p.SoundImages = new[] { Ui.Blank("SoundOn"), Ui.Blank("SoundOff") };
        p.MusicImages = new[] { Ui.Blank("MusicOn"), Ui.Blank("MusicOff") };
        // Each icon is a child Image of its button, and each sprite pair is ordered on, then off.
        p.SoundIcon = Ui.Image("SoundIcon", Ui.Button("SoundButton", go, p.OnSound, "Sound").gameObject);
        p.MusicIcon = Ui.Image("MusicIcon", Ui.Button("MusicButton", go, p.OnMusic, "Music").gameObject);
        Ui.Button("AboutButton", go, p.OnAbout, "About");
        Ui.Button("RateUsButton", go, p.OnRateUs, "Rate us");
        Ui.Button("HelpSupportButton", go, p.OnHelp, "Help");
        Ui.Button("FeedbackButton", go, p.SendEmail, "Feedback");
        // Both the login and the logout button are created, and MenuController keeps both.
        mc.FBLogin = Ui.Button("FbLoginButton", go, p.OnFbLogin, "Facebook login").gameObject;
        mc.FBLogout = Ui.Button("FbLogoutButton", go, p.OnFbLogout, "Facebook logout").gameObject;
        Ui.Button("ShareButton", go, fb.Share, "Share");
        Ui.Button("InviteButton", go, fb.Invite, "Invite");
        Ui.Button("ChallengeButton", go, fb.ShareWithUsers, "Challenge friends");
        Ui.Button("PostScoreButton", go, fb.PostScore, "Post score");
        Ui.Button("SettingsBack", go, p.OnBack, "Back");
        return go;
    }

    static GameObject Profile(GameObject canvas, MenuController mc)
    {
        var go = Ui.Obj("Profile", canvas, false);
        var p = go.AddComponent<Profie>();
        p.ProfileImage = Ui.Image("ProfileAvatar", go);
        p.playerName = Ui.Text("ProfileName", go);
        p.coinCount = Tmp("ProfileCoins", go);
        p.Leveltext = Ui.Text("ProfileLevel", go);
        p.progressfillbar = Ui.Image("ProfileProgress", go);
        p.computerData = Tmp("ProfileComputer", go);
        p.localData = Tmp("ProfileLocal", go);
        p.onlineData = Tmp("ProfileOnline", go);
        p.friendsData = Tmp("ProfileFriends", go);
        p.overallGameCount = Tmp("ProfileGames", go);
        p.overallWinCount = Tmp("ProfileWins", go);
        p.winRate = Tmp("ProfileWinRate", go);
        Ui.Button("ModifyButton", go, p.OnModify, "Modify");
        Ui.Button("ProfileBack", go, p.OnBack, "Back");
        // Modify is an inactive sub-panel inside Profile, holding the avatar picker, the name
        // field and Save and Close.
        var modify = p.Modify = Ui.Obj("Modify", go, false);
        p.ProfileImage2 = Ui.Image("ModifyAvatar", modify);
        p.playerNamrProfile = Ui.Input("ModifyName", modify);
        p.selectedProfile = new Toggle[8];
        for (int i = 0; i < 8; i++)
        {
            // k copies the loop index so each toggle's lambda passes its own avatar number.
            int k = i;
            // The toggle's bool is ignored, so switching a toggle on or off calls
            // OnCharacterSelection with the same index.
            var t = p.selectedProfile[i] = Ui.Toggle("Avatar" + i, modify, false, _ => p.OnCharacterSelection(k));
            // The background is added first, which makes it child 0 of the toggle.
            Ui.Image("AvatarBackground" + i, t.gameObject);
            Ui.Image("AvatarPicture" + i, Ui.Obj("AvatarFrame" + i, t.gameObject)).sprite = mc.profImage[i];    // child 1, 0: the picture
        }
        Group(modify, p.selectedProfile);
        Ui.Button("ModifySave", modify, p.OnSave, "Save");
        Ui.Button("ModifyClose", modify, p.OnModifyClose, "Close");
        return go;
    }

    static GameObject Help(GameObject canvas)
    {
        var go = Ui.Obj("HelpTutorial", canvas, false);
        var p = go.AddComponent<HelpTutorial>();
        (p.toggle1, p.toggle2) = Pair(go, "ClassicHelpTab", p.OnClassicHelp, "QuickHelpTab", p.OnQuickHelp);
        // modes[0], the classic page, starts visible and modes[1], the quick page, starts hidden,
        // in the same order as toggle1 and toggle2.
        p.modes = new[] { Ui.Obj("ClassicHelp", go), Ui.Obj("QuickHelp", go, false) };
        Ui.Text("ClassicHelpText", p.modes[0], "Classic: bring all four pawns home; a six brings a pawn out.");
        Ui.Text("QuickHelpText", p.modes[1], "Quick: the first pawn home wins.");
        Ui.Button("HelpClose", go, p.OnClose, "Close");
        return go;
    }

    /// <summary>
    /// This overload leaves the text unset, unlike GamePlayScene's Tmp.
    /// </summary>
    static TextMeshProUGUI Tmp(string name, GameObject parent) => Ui.Obj(name, parent).AddComponent<TextMeshProUGUI>();

    // Two toggles in one group: a panel's player count, mode or tab
    static (Toggle, Toggle) Pair(GameObject parent, string a, UnityAction<bool> onA, string b, UnityAction<bool> onB)
    {
        // Both toggles start off, and their callbacks receive the new state.
        Toggle ta = Ui.Toggle(a, parent, false, onA), tb = Ui.Toggle(b, parent, false, onB);
        Group(parent, ta, tb);
        return (ta, tb);
    }

    static void Group(GameObject parent, params Toggle[] toggles)
    {
        var g = Ui.Obj("ToggleGroup", parent).AddComponent<ToggleGroup>();    // one ToggleGroup an object, as in Unity
        // A toggle passed to Group a second time keeps only the last group assigned.
        foreach (var t in toggles) t.group = g;
    }
}
