/*
 * Checks logging in and out, the login warnings, the remembered id, app exit and the first scene's
 * buttons. Each test drives the app with Do, LogIn and Play and checks the screen text that comes
 * back. LoginTests routes the app's HTTP traffic through a recording proxy to see which addresses
 * the app asks for. LoginSceneTests covers access codes, the book list and rap songs, all of which
 * need a login first. NoBookTests uses an account that has no book.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using Xunit;

public class LoginTests : App
{
    // Notes each address that the app asks for, and sends it on to the server stand-in.
    class Watch : IWebProxy
    {
        public readonly List<Uri> Asked = new List<Uri>();
        public Uri Server;
        /// <summary>
        /// Every request reaches this method because IsBypassed always answers false; the
        /// destination is recorded and the request is sent on through Server.
        /// </summary>
        public Uri GetProxy(Uri destination)
        {
            Asked.Add(destination);
            return Server;
        }
        public bool IsBypassed(Uri host) => false;
        public ICredentials Credentials { get; set; }
    }

    [Fact]
    public void ShowsTheVersion() => Assert.Contains("Ver \"ClientVer 1.0030101\"", Do("show"));

    [Fact]
    public void LogsInAndOut()
    {
        // Server is the test server's address, so requests are still answered while Watch records
        // them; DefaultProxy is static, so it reaches the app's default HttpClient instances.
        var watch = new Watch { Server = new Uri(server) };
        HttpClient.DefaultProxy = watch;
        var screen = LogIn();
        // The password goes in the request's body, not in its address.
        Assert.Contains(watch.Asked, u => u.AbsolutePath == "/app/set_login.php");
        // 1234 is the password used for student1 in these tests, so no requested address may carry
        // it in its query.
        Assert.DoesNotContain(watch.Asked, u => u.Query.Contains("1234"));
        Assert.DoesNotContain("LoginPopup(Clone)", screen);
        Assert.DoesNotContain("LoginButton", screen);
        Assert.Contains("LogoutButton", screen);

        screen = Do("click Canvas/LogoutButton logout");
        Assert.Contains("LoginButton", screen);
        Assert.DoesNotContain("LogoutButton", screen);
    }

    [Fact]
    public void LoginMistakesShowAWarning()
    {
        Assert.Contains("Warning \"아이디 또는 비밀번호가 일치하지 않습니다.\"", LogIn("student1", "0000"));
        // Typing with no text empties the password field, and an empty field gets a different
        // warning than a wrong password.
        Assert.Contains("Warning \"아이디 혹은 비밀번호를 입력하세요.\"", Do(
            "type Canvas/LoginPopup(Clone)/TextfieldPassword/InputField",
            "click Canvas/LoginPopup(Clone)/Button Check"));
    }

    [Fact]
    public void RemembersTheIdAcrossARestart()
    {
        // Remember is ticked before Check, and the exit button ends this run, so the id has to
        // outlast this Host.
        Do("click Canvas/LoginButton OpenPopup", "type Canvas/LoginPopup(Clone)/TextfieldName/InputField student1",
            "type Canvas/LoginPopup(Clone)/TextfieldPassword/InputField 1234", "toggle Canvas/LoginPopup(Clone)/CheckboxRemember",
            "click Canvas/LoginPopup(Clone)/Button Check", "click Canvas/ExitButton appExit");
        // A new Host on the same server and data folder acts as the restart; the id shows again
        // only if the first run left it behind.
        app = new Host(server, data);
        Assert.Contains("InputField [input: student1]", Do("click Canvas/LoginButton OpenPopup"));
    }

    /// <summary>
    /// Run returns false once the app has exited.
    /// </summary>
    [Fact]
    public void ExitEndsTheApp() => Assert.False(app.Run("click Canvas/ExitButton appExit"));
}

public class LoginSceneTests : App
{
    const string Code = "Canvas/AccessCodePopup(Clone)/";
    const string Rows = "Canvas/RapSound(Clone)/ScrollView/Content/RapSoundList(Clone)";

    [Fact]
    public void LoggedOutButtonsAskToLogIn()
    {
        // Both buttons show the login prompt while logged out; show reads the screen again after
        // the click.
        foreach (var click in new[] { "AccessCode viewAssecCode", "BookList Book_List" })
            Assert.Contains("InfoText \"로그인을 해주세요~\"", Do("click Canvas/BottomLeftButtons/" + click, "show"));
        // The two Close clicks dismiss the prompts that the loop left open before the rap button
        // is tried.
        Assert.Contains("InfoText \"로그인을 해주세요~\"", Do("click Canvas/InfoPopup(Clone) Close", "click Canvas/InfoPopup(Clone) Close", "click Canvas/RapButton ListCall"));
        var screen = Do("click Canvas/InfoPopup(Clone) Close", "click Canvas/CenterGroup/PlayButton Play", "wait 1");
        Assert.Contains("InfoText \"로그인을 해주세요~\"", screen);
        // Without a login, Play does not open the Day screen.
        Assert.DoesNotContain("Day", screen);
    }

    [Fact]
    public void AccessCodeRegistersABook()
    {
        LogIn();
        // An empty code and an unknown code each get their own warning, and the popup stays open
        // for the next try.
        Assert.Contains("Warning \"코드를 입력하세요.\"", Do("click Canvas/BottomLeftButtons/AccessCode viewAssecCode", "click " + Code + "Button Check"));
        Assert.Contains("Warning \"존재하지 않는 코드입니다.\"", Do("type " + Code + "InputField NOPE", "click " + Code + "Button Check"));
        // A known code closes the popup and leaves the user logged in.
        var screen = Do("type " + Code + "InputField BOOK-2", "click " + Code + "Button Check");
        Assert.DoesNotContain("AccessCodePopup", screen);
        Assert.Contains("LogoutButton", screen);
        // The new book is the last one and so the one in use.
        screen = Do("click Canvas/LogoutButton logout");
        LogIn();
        screen = Play();
        // After logging in again, Play opens the new book at day 1 with no FutureLevel entries.
        Assert.Contains("DayText \"1\"", screen);
        Assert.DoesNotContain("FutureLevel", screen);
    }

    [Fact]
    public void BookListShowsAndKeepsTheChoice()
    {
        LogIn();
        var screen = Do("click Canvas/BottomLeftButtons/BookList Book_List");
        Assert.Contains("BookName \"Fruit English 1\"", screen);
        // The validity dates are today and 180 days later in yyyy-MM-dd form, so the expected text
        // is built from the clock at run time.
        Assert.Contains("StartDateTime \"유효기간 " + System.DateTime.Today.ToString("yyyy-MM-dd") + "\"", screen);
        Assert.Contains("EndDateTime \"~ " + System.DateTime.Today.AddDays(180).ToString("yyyy-MM-dd") + "\"", screen);
        Assert.Contains("BookImage [image book1]", screen);
        // Choosing the book closes the list, and Play then shows its current level.
        screen = Do("click Canvas/BookList(Clone)/ScrollView/Content/BookListSub(Clone)/Button Click");
        Assert.DoesNotContain("BookList(Clone)", screen);
        Assert.Contains("NowLevel(Clone)", Play());
    }

    [Fact]
    public void RapSongsPlayStopAndShowTheirText()
    {
        LogIn();
        // Playing a song mutes the background music to volume 0 and gives that row a stop button.
        var screen = Do("click Canvas/RapButton ListCall", "click " + Rows + "[0]/PlayButton PlayCall");
        Assert.Contains("ItemText \"Banana Rap\"", screen);
        Assert.Contains("RapSound(Clone) [sound rap1 playing]", screen);
        Assert.Contains("BackgroundMusic [sound volume 0]", screen);
        Assert.Contains("StopButton", screen);
        screen = Do("click " + Rows + "[1]/PlayButton PlayCall");
        Assert.Contains("RapSound(Clone) [sound rap2 playing]", screen);
        // Starting row 1 moves the stop button to it, so exactly one stop button remains.
        Assert.Equal(1, Count(screen, "StopButton"));
        // Stopping leaves rap2 loaded but not playing, and the text button shows row 0's lyrics
        // with the line break written as \n.
        screen = Do("click " + Rows + "[1]/StopButton SoundStop", "click " + Rows + "[0]/TextButton TextCall");
        Assert.Contains("RapSound(Clone) [sound rap2]", screen);
        Assert.DoesNotContain("StopButton", screen);
        Assert.Contains("InfoText \"Apple, apple, red and round.\\nApple, apple, on the ground.\"", screen);
        // Closing through BackMusic brings the background music back, shown as a plain [sound]
        // with no volume mark.
        screen = Do("click Canvas/InfoPopup(Clone) Close", "click Canvas/RapSound(Clone)/CloseButton BackMusic", "click Canvas/RapSound(Clone) Close");
        Assert.Contains("BackgroundMusic [sound]", screen);
    }

    [Fact]
    public void RapSongsOfABookWithoutSongsShowTheServersMessage()
    {
        LogIn();
        // Registering BOOK-2 and logging in again makes it the book in use, and that book has no
        // rap songs.
        Do("click Canvas/BottomLeftButtons/AccessCode viewAssecCode", "type " + Code + "InputField BOOK-2", "click " + Code + "Button Check", "click Canvas/LogoutButton logout");
        LogIn();
        Assert.Contains("InfoText \"등록된 랩 음원이 없습니다.\"", Do("click Canvas/RapButton ListCall"));
    }
}

public class NoBookTests : App
{
    [Fact]
    public void PlayWithoutABookShowsTheServersMessage()
    {
        // student2 has no registered book, so Play shows the server's message instead of a day
        // list.
        LogIn("student2");
        Assert.Contains("InfoText \"등록된 교재가 없습니다. 학습코드를 입력하세요.\"", Play());
    }
}
