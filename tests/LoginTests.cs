using Xunit;

public class LoginTests : App
{
    [Fact]
    public void ShowsTheVersion() => Assert.Contains("Ver \"ClientVer 1.0030101\"", Do("show"));

    [Fact]
    public void LogsInAndOut()
    {
        var screen = LogIn();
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
        Assert.Contains("Warning \"아이디 혹은 비밀번호를 입력하세요.\"", Do(
            "type Canvas/LoginPopup(Clone)/TextfieldPassword/InputField",
            "click Canvas/LoginPopup(Clone)/Button Check"));
    }

    [Fact]
    public void RemembersTheIdAcrossARestart()
    {
        Do("click Canvas/LoginButton OpenPopup", "type Canvas/LoginPopup(Clone)/TextfieldName/InputField student1",
            "type Canvas/LoginPopup(Clone)/TextfieldPassword/InputField 1234", "toggle Canvas/LoginPopup(Clone)/CheckboxRemember",
            "click Canvas/LoginPopup(Clone)/Button Check", "click Canvas/ExitButton appExit");
        app = new Host(server, data);
        Assert.Contains("InputField [input: student1]", Do("click Canvas/LoginButton OpenPopup"));
    }

    [Fact]
    public void ExitEndsTheApp() => Assert.False(app.Run("click Canvas/ExitButton appExit"));
}
