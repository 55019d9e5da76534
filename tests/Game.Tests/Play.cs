// Test harness: starts the stand-in server once on a loopback port, and starts the game afresh
// (the start's scenes, the engine and the game's statics cleared, as a new process would have them).
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using Microsoft.Extensions.DependencyInjection;
using UnityEngine.StandIn;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
    static string url;
    static StringWriter output = new StringWriter();
    public static string Output => output.ToString();
    public static int Players;
    /// <summary>The state of the harness's stand-in server.</summary>
    public static StandInServer.World Server;

    public static void Start(bool keepSaves = false)
    {
        if (url == null)
        {
            Server = StartServer(out url);
            Environment.SetEnvironmentVariable("GAME_SERVER", url);
            Scenes.Register();
        }
        if (!keepSaves)
            Environment.SetEnvironmentVariable("GAME_DATA", Directory.CreateTempSubdirectory("game").FullName);
        Player.Reset();
        foreach (var t in typeof(GameManager).Assembly.GetTypes())
            foreach (var f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (!f.IsLiteral && !f.IsInitOnly && !f.FieldType.IsValueType && f.FieldType != typeof(string) && !f.FieldType.IsArray && !t.ContainsGenericParameters)
                    f.SetValue(null, null);
        output = new StringWriter();
        Console.SetOut(output);
        Player.Boot("loginScene");
        Player.Step(2);
    }

    // A loopback address where nothing listens.
    public static string FreeAddress()
    {
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        string address = "http://127.0.0.1:" + ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return address;
    }

    // The started servers, held so that they serve until the tests end.
    static readonly List<Microsoft.AspNetCore.Builder.WebApplication> hosts = new();

    // Starts a stand-in server at a free loopback address: its address, and its state.
    public static StandInServer.World StartServer(out string address)
    {
        address = FreeAddress();
        var host = GameServerHost.Create(new[] { "--urls", address });
        host.StartAsync().Wait();
        hosts.Add(host);
        return host.Services.GetRequiredService<StandInServer.World>();
    }

    // A first start through the agreement and a WeChat login, up to the main screen of the game scene.
    public static void Login(string code)
    {
        Start();
        Wait(0.2f);
        Do("click UI/tooltip/AgreementWin(Clone)/bg/bg/okBtn", "click login/bg/wxbtn");
        Assert.True(Saw("[native] weiLogin"));
        Do("send Social LoginCallback " + code);
        Assert.True(Until(() => UnityEngine.GameObject.Find("main/addLevelBtn/lv") != null && Tree("main").Contains("Lv.")));
    }

    public static void Do(params string[] commands)
    {
        foreach (var c in commands) { Player.Command(c); Player.Step(); }
    }

    public static bool Until(Func<bool> done, float seconds = 10) => Player.RunUntil(done, seconds);
    public static bool Saw(string text, float seconds = 10) => Until(() => Output.Contains(text), seconds);
    public static void Wait(float seconds) => Player.Step((int)(seconds * 30));
    public static string Tree(string path = "") { int at = Output.Length; Player.Command("tree " + path); return Output.Substring(at); }
}
