using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

// The ad-check request against the game server's stand-in (GAME_SERVER, started by .ci/run).
public class ServerTests : IDisposable
{
    private readonly string server = Environment.GetEnvironmentVariable("GAME_SERVER");

    public ServerTests()
    {
        Engine.Reset();
        Assert.False(string.IsNullOrEmpty(server), "start the game server's stand-in and set GAME_SERVER (see README)");
    }

    public void Dispose()
    {
        Environment.SetEnvironmentVariable("GAME_SERVER", server);
    }

    private static void Request(string at)
    {
        Environment.SetEnvironmentVariable("GAME_SERVER", at);
        MonoBehaviour host = Scene.Add<MonoBehaviour>("Host");
        host.StartCoroutine(JsonCheck.IRequestWWW());
        Engine.Run(0.1f);
    }

    [Fact]
    public void Ad_check_reads_the_list_from_the_game_server()
    {
        Request(server);
        Assert.False(JsonCheck.IsError);
        Assert.Equal(new[] { "admob", "unityads" }, JsonCheck.Data);
    }

    [Fact]
    public void Ad_check_with_an_empty_or_failed_reply_sets_the_error_and_keeps_the_last_list()
    {
        Request(server);
        Request(server + "/missing");
        Assert.True(JsonCheck.IsError);
        Assert.Equal(new[] { "admob", "unityads" }, JsonCheck.Data);

        Request(server);
        Assert.False(JsonCheck.IsError);
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        using (HttpListener empty = new HttpListener())
        {
            empty.Prefixes.Add("http://127.0.0.1:" + port + "/");
            empty.Start();
            Task.Run(() => empty.GetContext().Response.Close());
            Request("http://127.0.0.1:" + port);
        }
        Assert.True(JsonCheck.IsError);
        Assert.Equal(new[] { "admob", "unityads" }, JsonCheck.Data);

        // No connection at all: the listener is gone.
        Request(server);
        Request("http://127.0.0.1:" + port);
        Assert.True(JsonCheck.IsError);
    }
}
