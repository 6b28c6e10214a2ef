// Stand-in for the game's servers, as a program: serves on STANDIN_SERVER's port (default 8080) until Ctrl-C or the process is stopped.
string setting = Environment.GetEnvironmentVariable("STANDIN_SERVER") ?? "127.0.0.1:8080";
int port = int.Parse(setting.Substring(setting.LastIndexOf(':') + 1));
using var server = StandInServer.Start(port);
Console.WriteLine("Stand-in server: store API on http://127.0.0.1:" + server.Port + ", relay on port " + (server.Port + 1));
var stop = new TaskCompletionSource();
Console.CancelKeyPress += (_, e) => { e.Cancel = true; stop.TrySetResult(); };
AppDomain.CurrentDomain.ProcessExit += (_, _) => stop.TrySetResult();
stop.Task.Wait();
