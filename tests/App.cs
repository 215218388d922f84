using System;
using System.IO;
using System.Net;
using System.Net.Http;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the app as a user does, against a server stand-in of its own, with a fresh data folder.
public abstract class App : IDisposable
{
    protected readonly string server = StudyServer.Start(0);
    protected readonly string data = Path.Combine(Path.GetTempPath(), "app-" + Guid.NewGuid());
    protected readonly StringWriter log = new StringWriter();
    protected Host app;

    protected App()
    {
        Directory.CreateDirectory(data);
        Console.SetOut(log);
        app = new Host(server, data);
    }

    public void Dispose() => Directory.Delete(data, true);

    // Runs the commands and answers what the screen then shows.
    protected string Do(params string[] commands)
    {
        foreach (var command in commands) app.Run(command);
        return app.Show();
    }

    protected string LogIn(string id = "student1", string password = "1234") => Do(
        "click Canvas/LoginButton OpenPopup",
        "type Canvas/LoginPopup(Clone)/TextfieldName/InputField " + id,
        "type Canvas/LoginPopup(Clone)/TextfieldPassword/InputField " + password,
        "click Canvas/LoginPopup(Clone)/Button Check");

    protected string Play() => Do("click Canvas/CenterGroup/PlayButton Play", "wait 1");

    protected string Current() => Do("click Canvas/Day/Levels/Page1/NowLevel(Clone)/Level SceneChange", "wait 1");

    // Logs in after that many lessons are done and opens the next one.
    protected string Lesson(int done)
    {
        Done(done);
        LogIn();
        Play();
        return Current();
    }

    // A proxy on a port that nothing listens on: every request of the app fails.
    protected static WebProxy Closed()
    {
        var listener = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return new WebProxy("http://127.0.0.1:" + port);
    }

    protected static int Count(string screen, string text) => System.Text.RegularExpressions.Regex.Matches(screen, System.Text.RegularExpressions.Regex.Escape(text)).Count;

    // Scores the member's next lessons on the server as the lessons do, to start a test further on.
    protected void Done(int lessons, string score = "1|1")
    {
        using var client = new HttpClient(new HttpClientHandler { Proxy = new WebProxy(server) });
        for (int i = 0; i < lessons; i++)
        {
            var id = LitJson.JsonMapper.ToObject(client.GetStringAsync("http://www.studyserver.example/app/get_content.php?MemberID=student1").Result)["StudyResultID"];
            client.GetStringAsync("http://www.studyserver.example/app/get_content.php?StudyResultID=" + id + "&Score=" + score).Wait();
        }
    }
}
