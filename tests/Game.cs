using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One run of the game as the host joins it: its own data folder and device, a stand-in server on free ports,
// the host's scenes, and the frame loop driven by the test.
public sealed class Game : IDisposable
{
    public string Data { get; private set; }
    public StandInServer Server { get; private set; }
    static readonly List<string> folders = new List<string>();

    static Game()
    {
        // Temp folders are deleted only at process exit, not in Dispose, so a later Start can be
        // given the same folder as data.
        AppDomain.CurrentDomain.ProcessExit += (s, e) => folders.Where(Directory.Exists).ToList().ForEach(f => Directory.Delete(f, true));
    }

    /// <summary>
    /// This sets process-wide environment variables and restarts the engine, so only one Game can
    /// run at a time; test parallelization is off for that reason.
    /// </summary>
    public static Game Start(bool server = true, string device = "test-device", string scene = "DataDownload", string data = null)
    {
        var game = new Game { Data = data };
        if (data == null) folders.Add(game.Data = Directory.CreateTempSubdirectory("ludo-test").FullName);
        Environment.SetEnvironmentVariable("STANDIN_DATA", game.Data);
        Environment.SetEnvironmentVariable("STANDIN_DEVICE", device);
        if (server) game.Server = StandInServer.Start(0);
        // With no server, the game's requests go to a port nothing listens on.
        Environment.SetEnvironmentVariable("STANDIN_SERVER", "127.0.0.1:" + (server ? game.Server.Port : 9));
        Engine.Reset();
        Scenes.Register();
        Engine.Start(scene);
        Engine.Frame();
        return game;
    }

    /// <summary>
    /// Commands answer an empty string on success; any other text is the error, and the assert
    /// shows it.
    /// </summary>
    public void Tap(string name) => Assert.Equal("", Commands.Tap(name));
    public void Type(string name, string text) => Assert.Equal("", Commands.Run("type " + name + " " + text));
    public void Wait(float seconds) => Engine.Run(seconds);
    public bool Until(Func<bool> done, float maxSeconds = 30) => Engine.RunUntil(done, maxSeconds);
    public GameObject Find(string name) => GameObject.Find(name);

    public void Dispose()
    {
        PlayerPrefs.Save();
        Server?.Dispose();
    }
}
