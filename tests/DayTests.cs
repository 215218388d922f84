using System.Net;
using System.Net.Http;
using Xunit;

public class DayTests : App
{
    /// <summary>
    /// Paths in the screen dump that are used as click targets; Now is the current day's button
    /// inside its clone, and Past is the past day's clone itself.
    /// </summary>
    const string Now = "Canvas/Day/Levels/Page1/NowLevel(Clone)/Level";
    const string Past = "Canvas/Day/Levels/Page1/PastLevel(Clone)";

    [Fact]
    public void DayMapShowsPastCurrentAndFutureDaysWithStars()
    {
        LogIn();
        var screen = Play();
        Assert.Contains("DayText \"1\"", screen);
        Assert.Contains("Star1 [image fill 0]", screen);
        // With nothing scored, day 1 is current, its first star is empty, and four future days
        // follow it.
        Assert.Equal(4, Count(screen, "FutureLevel(Clone)"));

        Do("click Canvas/MainButton main");
        // Day 1 holds two lessons, so three lessons scored while on the main screen make day 1
        // past and leave day 2 half done; Play then fetches the map again.
        Done(3);
        screen = Play();
        Assert.Equal(1, Count(screen, "PastLevel(Clone)"));
        Assert.Contains("DayText \"2\"", screen);
        // Day 2 at 50: one star of three.
        Assert.Contains("Star1 [image]", screen);
        Assert.Contains("Star2 [image fill 0]", screen);
        Assert.Equal(3, Count(screen, "FutureLevel(Clone)"));
    }

    [Fact]
    public void ABookChosenInTheListShowsItsDaysAllPast()
    {
        LogIn();
        // The BOOK-2 access code only shows up in the book list after a logout and a fresh login.
        Do("click Canvas/BottomLeftButtons/AccessCode viewAssecCode", "type Canvas/AccessCodePopup(Clone)/InputField BOOK-2",
            "click Canvas/AccessCodePopup(Clone)/Button Check", "click Canvas/LogoutButton logout");
        LogIn();
        Do("click Canvas/BottomLeftButtons/BookList Book_List", "click Canvas/BookList(Clone)/ScrollView/Content/BookListSub(Clone)[0]/Button Click");
        var screen = Play();
        Assert.Equal(5, Count(screen, "PastLevel(Clone)"));
        Assert.Contains("DayText \"5\"", screen);
        Assert.DoesNotContain("NowLevel", screen);
    }

    [Fact]
    public void APastDayListsItsLessons()
    {
        // Two scored lessons finish day 1, so it appears as a past day that can be clicked.
        Done(2);
        LogIn();
        Play();
        var screen = Do("click " + Past + " SceneChange");
        // Removing "\r" lets the expected newlines match whichever line ending the dump uses.
        Assert.Contains("Pattern \"Vocabulary\"\n          Step \"Step1\"", screen.Replace("\r", ""));
        Assert.Contains("Pattern \"Vocabulary\"\n          Step \"Step2\"", screen.Replace("\r", ""));
    }

    [Fact]
    public void TheCurrentDayOpensTheNextLessonOrSaysAllIsDone()
    {
        LogIn();
        Play();
        var screen = Current();
        Assert.Contains("Headline \"Vocabulary\"", screen);
        Assert.Contains("Step \"Step 1\"", screen);

        // Nine lessons in all are scored behind the app's back, with the back click between the
        // two calls, so the current day's button then has nothing left to open.
        Done(8);
        Do("click CommonCanvas/BackButton back");
        Done(1);
        Assert.Contains("InfoText \"모든 학습을 마쳤습니다.\"", Do("click " + Now + " SceneChange", "wait 1"));
    }

    [Fact]
    public void ScoreContinuesToTheNextLessonOrExitsToTheDayMap()
    {
        LogIn();
        Play();
        Current();
        // The wait with no number ends the first step; the score popup then names step 2 as the
        // next lesson.
        Assert.Contains("NextText \"Next : Vocabulary Step 2\"", Do("wait"));
        var screen = Do("click Canvas/ScorePopup(Clone)/Panel/ContinueButton SceneChange", "wait 1");
        Assert.Contains("Step \"Step 2\"", screen);
        screen = Do("click CommonCanvas/BackButton back");
        Assert.Contains("DayText \"1\"", screen);
        // The server kept step 1's score: day 1 is at 50.
        Assert.Contains("Star1 [image]", screen);
        Assert.Contains("PlayButton", Do("click Canvas/MainButton main"));
    }

    [Fact]
    public void VocabularyStep1ShowsEachWordToItsScore()
    {
        LogIn();
        Play();
        Current();
        var screen = Do("wait 2");
        Assert.Contains("image1 [image apple]", screen);
        Assert.Contains("audio1 [sound apple playing]", screen);
        Assert.Contains("Total \"(1 / 2)\"", screen);
        // At 3.9 seconds in, the first word still shows; the second word and the score appear only
        // after the following wait.
        Assert.Contains("word1 \"apple\"", Do("wait 1.9"));
        screen = Do("wait");
        Assert.Contains("word1 \"banana\"", screen);
        Assert.Contains("ScoreText \"100\"", screen);
        Assert.Contains("ScoreCountText \"( 2 / 2 )\"", screen);
    }

    [Fact]
    public void VocabularyStep2FillsTheBlanksWithThreeLives()
    {
        const string letter = "click Canvas/Step2/Panel2/wordbutton1(Clone)";
        var screen = Lesson(1);
        Assert.Contains("word1 \"사과\"", screen);
        // Tapping the first two letter buttons fills the first word's two blanks in order, and
        // each tap is judged correct.
        screen = Do(letter + "[0] VocabularyStep2", letter + "[1] VocabularyStep2");
        Assert.Contains("Text \"p\"\n      2\n        Text \"l\"", screen.Replace("\r", ""));
        Assert.Contains("Correct1(Clone)", screen);

        // After the mark's second passes, the next word shows; tapping button 0 misses and clears
        // life 3.
        screen = Do("wait 1", letter + "[0] VocabularyStep2");
        Assert.Contains("word1 \"바나나\"", screen);
        Assert.Contains("Incorrect1(Clone)", screen);
        Assert.Contains("3 [image clear]", screen);
        Assert.Contains("2 [image]", screen);
        // Two more misses clear lives 2 and 1, and the last miss plays the word's sound.
        screen = Do("wait 1", letter + "[0] VocabularyStep2", "wait 1", letter + "[0] VocabularyStep2");
        Assert.Contains("1 [image clear]", screen);
        Assert.Contains("audio1 [sound banana playing]", screen);
        // The last life's miss scores 0 and ends the step.
        screen = Do("wait 1.5");
        // One of two words was right, which gives 50; after this step the day has no lesson left,
        // so there is no continue button.
        Assert.Contains("ScoreCountText \"( 1 / 2 )\"", screen);
        Assert.Contains("ScoreText \"50\"", screen);
        Assert.Contains("NextText \"Day를 모두 학습하셨습니다.\"", screen);
        Assert.DoesNotContain("ContinueButton", screen);
    }

    [Fact]
    public void VocabularyStep2KeepsTheLastWordUnderItsScore()
    {
        const string letter = "click Canvas/Step2/Panel2/wordbutton1(Clone)";
        Lesson(1);
        // Both words are answered right, with a wait after each so the mark clears.
        var screen = Do(letter + "[0] VocabularyStep2", letter + "[1] VocabularyStep2", "wait 1", letter + "[1] VocabularyStep2", "wait 1");
        Assert.Contains("ScoreCountText \"( 2 / 2 )\"", screen);
        // No reset for another try clears the answered blank.
        Assert.Contains("Text \"a\"\n      2\n        Text \"n\"", screen.Replace("\r", ""));
        Assert.Contains("Correct1(Clone)", screen);
    }

    [Fact]
    public void ListeningStep1PlaysFourLinesAnItem()
    {
        // Two scored lessons skip the vocabulary steps, so the listening step 1 lesson opens.
        var screen = Lesson(2);
        Assert.Contains("Headline \"Listening\"", screen);
        screen = Do("wait 2");
        Assert.Contains("word1 \"A: How are you?\"", screen);
        Assert.Contains("audio1 [sound hello playing]", screen);
        // Each line plays its own sound; the waits step through the item's lines one by one.
        screen = Do("wait 3.1");
        Assert.Contains("word2 \"B: I'm fine, thank you.\"", screen);
        Assert.Contains("audio2 [sound fine playing]", screen);
        screen = Do("wait 3.5");
        Assert.Contains("word1 \"A: 어떻게 지내요?\"", screen);
        screen = Do("wait");
        Assert.Contains("word2 \"B: 내 이름은 미나예요.\"", screen);
        Assert.Contains("NextText \"Next : Listening Step 2\"", screen);
    }

    [Fact]
    public void ListeningStep2PicksTheWordForTheBlankWithThreeLives()
    {
        const string answer = "click Canvas/Step2/Panel/ListeningAnswer(Clone)";
        // Three scored lessons open listening step 2.
        var screen = Lesson(3);
        Assert.Contains("word1 \"I (    ) apples.\"", screen);
        Assert.Contains("Text \"have\"", screen);
        // A second tap while the mark shows is not judged again.
        Assert.Contains("Correct1(Clone)", Do(answer + "[0] Click", answer + "[0] Click"));
        screen = Do("wait 1", answer + "[0] Click");
        // A miss while lives remain moves on to the next item and does not end the step.
        Assert.DoesNotContain("ScorePopup", screen);
        Assert.Contains("word1 \"She (   ) a cat.\"", screen);
        Assert.Contains("3 [image clear]", screen);
        screen = Do("wait 1", answer + "[0] Click", "wait 1", answer + "[0] Click", "wait 1");
        Assert.Contains("ScoreCountText \"( 1 / 2 )\"", screen);
        Assert.Contains("NextText \"Day를 모두 학습하셨습니다.\"", screen);
    }

    [Fact]
    public void ALessonShowsWhenTheServerFails()
    {
        LogIn();
        Play();
        // A closed proxy fails the request made on opening the day; with the server back the scene
        // opens, and closing it again fails the lesson's content load.
        HttpClient.DefaultProxy = Closed();
        Assert.Contains("InfoText \"통신 에러\"", Do("click " + Now + " SceneChange", "wait 1"));
        Do("click Canvas/InfoPopup(Clone) Close");
        HttpClient.DefaultProxy = new WebProxy(server);
        Do("click " + Now + " SceneChange");
        HttpClient.DefaultProxy = Closed();
        Assert.Contains("Step \"통신 에러\"", Do("wait 1"));

        // A server that has lost the lesson's study result answers the score with an error.
        HttpClient.DefaultProxy = new WebProxy(server);
        Do("click CommonCanvas/BackButton back");
        Current();
        // A newly started server has no record of this study result, so sending the score returns
        // the no-info message instead of a count.
        HttpClient.DefaultProxy = new WebProxy(StudyServer.Start(0));
        var screen = Do("wait");
        Assert.Contains("ScoreCountText \"학습 정보가 없습니다.\"", screen);
        Assert.Contains("DayText", Do("click Canvas/ScorePopup(Clone)/Panel/ExitButton ContinueCancle"));
    }

    [Fact]
    public void AReviewEndsInItsOwnScorePopup()
    {
        Done(2);
        LogIn();
        Play();
        // Opening a lesson from a past day's pattern list starts a review, which ends in
        // ScoreReview rather than ScorePopup.
        var screen = Do("click " + Past + " SceneChange", "click Canvas/PatternList(Clone)/ScrollView/Content/PatternListSub(Clone)[0]/Button PatternMove", "wait 1");
        Assert.Contains("Headline \"Vocabulary\"", screen);
        screen = Do("wait");
        Assert.Contains("ScoreReview(Clone)", screen);
        Assert.Contains("NextText \"수고하셨습니다.\"", screen);
        Assert.Contains("DayText", Do("click Canvas/ScoreReview(Clone)/Panel/ExitButton ContinueCancle"));
    }
}
