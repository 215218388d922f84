/*
 * Drives the app through each lesson screen with scripted commands and checks the screen text that
 * comes back. Lesson(n) opens a lesson and returns its first screen. Do runs commands such as
 * click, wait and type in order, and returns the screen after the last one. State carries across
 * Do calls within a test, so each assertion depends on the steps before it. TestDay prepares a
 * finished test day so that the review tests can start from its row list.
 */
using System.IO;
using Xunit;

public class LessonTests : App
{
    /// <summary>
    /// Path of the cloned answer buttons; a bracketed index such as [1] picks one of the clones.
    /// </summary>
    const string Quiz = "Canvas/Step1/Panel1/QuizBtn(Clone)";
    const string Rows = "Canvas/PatternList(Clone)/ScrollView/Content/PatternListSub(Clone)";

    [Fact]
    public void SpeakingStep1ShowsEachSentenceToSayAfterItsSound()
    {
        Assert.Contains("Headline \"Speaking\"", Lesson(4));
        // Step 1 runs on its own timer: after two waits the first sentence is on screen with both
        // text lines and its sound playing.
        var screen = Do("wait 2");
        Assert.Contains("word1 \"I like apples.\"", screen);
        Assert.Contains("word2 \"나는 사과를 좋아해요.\"", screen);
        Assert.Contains("audio1 [sound like playing]", screen);
        // The record button leaves no recording here; its only visible effect is a message in log,
        // which the next assertion reads.
        Do("click Canvas/Step1/RecordButton RecordStart");
        Assert.Contains("웹에서는 안됩니다.", log.ToString());
        // One more wait moves on to the second and last sentence, and the count already reads 2 of
        // 2 although nothing was recorded.
        screen = Do("wait");
        Assert.Contains("word1 \"She has a cat.\"", screen);
        Assert.Contains("ScoreCountText \"( 2 / 2 )\"", screen);
        Assert.Contains("NextText \"Next : Speaking Step 2\"", screen);
    }

    [Fact]
    public void SpeakingStep2UploadsItsRecordingsAndStartsOverFromTheCloseButton()
    {
        Lesson(5);
        // A file named 0.wav holding only the text RIFF is written into the Step2 folder under
        // data, as the take for the first sentence.
        var recording = Path.Combine(data, "Step2", "0.wav");
        File.WriteAllText(recording, "RIFF");
        var screen = Do("wait");
        Assert.Contains("word1 \"My name is Mina.\"", screen);
        Assert.Contains("NextText \"Day를 모두 학습하셨습니다.\"", screen);
        // The file is gone after the wait, which the test takes as the sign that the take was
        // uploaded and then removed.
        Assert.False(File.Exists(recording));

        // Closing the score popup through SceneCheck starts the step over, so after two waits a
        // first item shows again with the total back at 1 of 2.
        screen = Do("click Canvas/ScorePopup(Clone)/CloseButton SceneCheck", "click Canvas/ScorePopup(Clone) Close", "wait 2");
        Assert.Contains("word1 \"How are you?\"", screen);
        Assert.Contains("Total \"(1 / 2)\"", screen);
    }

    [Fact]
    public void WritingStep1BuildsTheSentenceFromTheWords()
    {
        var screen = Lesson(6);
        Assert.Contains("Text \"apples.\"", screen);
        screen = Do("click " + Quiz + "[1] WritingStep2", "click " + Quiz + "[1] WritingStep2");
        Assert.Contains("word1 \"I like \"", screen);
        // The sentence is judged without its spaces.
        Assert.Contains("Correct1(Clone)", Do("click " + Quiz + " WritingStep2"));

        screen = Do("wait 1");
        Assert.Contains("Text \"She\"", screen);
        // Each pass builds one wrong answer: three taps on tile [0] give "a cat. has She ". The
        // marker numbered 4 - miss is cleared, so misses 1, 2 and 3 clear markers 3, 2 and 1.
        for (int miss = 1; miss <= 3; miss++)
        {
            screen = Do("click " + Quiz + "[0] WritingStep2", "click " + Quiz + "[0] WritingStep2", "click " + Quiz + "[0] WritingStep2");
            Assert.Contains("word1 \"a cat. has She \"", screen);
            Assert.Contains((4 - miss) + " [image clear]", screen);
            screen = Do("wait 1");
        }
        // After the third miss the item is lost, so only the first sentence counts and the score
        // ends at 1 of 2.
        Assert.Contains("ScoreCountText \"( 1 / 2 )\"", screen);
        Assert.Contains("NextText \"Next : Writing Step 2\"", screen);
    }

    [Fact]
    public void WritingStep2PicksTheSentence()
    {
        Assert.Contains("word1 \"나는 사과를 좋아해요.\"", Lesson(7));
        // A wrong pick clears marker 3 but keeps the item open, and a right pick after it still
        // counts; that is why the step ends at 2 of 2.
        var screen = Do("click Canvas/Step2/Panel/QuizBtn(Clone)[0] WritingStep1");
        Assert.Contains("Incorrect1(Clone)", screen);
        Assert.Contains("3 [image clear]", screen);
        Assert.Contains("Correct1(Clone)", Do("wait 1", "click Canvas/Step2/Panel/QuizBtn(Clone)[1] WritingStep1", "click Canvas/Step2/Panel/QuizBtn(Clone)[1] WritingStep1"));
        // The second item is still open after the first is solved, so no score popup appears yet.
        Assert.DoesNotContain("ScorePopup", Do("wait 1"));
        screen = Do("click Canvas/Step2/Panel/QuizBtn(Clone)[0] WritingStep1", "wait 1");
        Assert.Contains("ScoreCountText \"( 2 / 2 )\"", screen);
    }

    [Fact]
    public void TestStep1AsksAWordAListeningAndAWritingItem()
    {
        var screen = Lesson(8);
        // The three items come in a fixed order: a word, a listening item whose sound starts by
        // itself, then a sentence with a gap.
        Assert.Contains("word1 \"apple\"", screen);
        // A second tap before the next item is not judged again.
        Assert.Contains("Correct1(Clone)", Do("click " + Quiz + "[1] TestStep1", "click " + Quiz + "[1] TestStep1"));
        screen = Do("wait 1");
        Assert.Contains("word1 \"Listen and choose.\"", screen);
        Assert.Contains("SoundButton [sound banana playing]", screen);
        // Once two waits have let the sound end, the sound button plays the same clip again.
        Assert.Contains("SoundButton [sound banana playing]", Do("wait 2", "click Canvas/Step1/SoundButton SoundPlay"));
        Assert.Contains("Incorrect1(Clone)", Do("click " + Quiz + "[0] TestStep1"));
        screen = Do("wait 1");
        Assert.Contains("word2 \"I ( ) apples.\"", screen);
        screen = Do("click " + Quiz + "[1] TestStep1", "wait 1");
        // The score is the share of right answers out of 100 with the fraction dropped: 2 of 3
        // gives 66.67, shown as 66.
        Assert.Contains("ScoreText \"66\"", screen);
        Assert.Contains("ScoreCountText \"( 2 / 3 )\"", screen);
    }

    /// <summary>
    /// Marks lessons as done through Done, with score giving the test's per-item results (for
    /// example 1|0|1 for right, wrong, right). It then logs in, plays, opens the fifth past level
    /// and returns its row list.
    /// </summary>
    string TestDay(string score)
    {
        Done(8);
        Done(1, score);
        LogIn();
        Play();
        return Do("click Canvas/Day/Levels/Page1/PastLevel(Clone)[4] SceneChange");
    }

    [Fact]
    public void ThePastTestIsReviewedWholeOrByItsWrongAnswers()
    {
        var screen = TestDay("1|0|1");
        Assert.Contains("Step \"전체 다시 풀기\"", screen);
        // Row 0 reviews the whole test, so all three items come back, and three right answers give
        // 3 of 3 on the review popup.
        screen = Do("click " + Rows + "[0]/Button PatternMove", "wait 1");
        Assert.Contains("Total \"(1 / 3)\"", screen);
        screen = Do("click " + Quiz + "[1] TestStep1", "wait 1", "click " + Quiz + "[1] TestStep1", "wait 1", "click " + Quiz + "[1] TestStep1", "wait 1");
        Assert.Contains("ScoreReview(Clone)", screen);
        Assert.Contains("ScoreCountText \"( 3 / 3 )\"", screen);

        // Only the item scored 0 comes again.
        screen = Do("click Canvas/ScoreReview(Clone)/Panel/ExitButton ContinueCancle", "click Canvas/Day/Levels/Page1/PastLevel(Clone)[4] SceneChange",
            "click " + Rows + "[1]/Button PatternMove", "wait 1");
        // With 1|0|1 that item is the second one, the listening item, so the total is 1 of 1.
        Assert.Contains("word1 \"Listen and choose.\"", screen);
        Assert.Contains("Total \"(1 / 1)\"", screen);
        screen = Do("click " + Quiz + "[0] TestStep1", "wait 1");
        // A wrong answer leaves the review at 0 of 1 and ends it.
        Assert.Contains("ScoreCountText \"( 0 / 1 )\"", screen);
        Assert.Contains("NextText \"수고하셨습니다.\"", screen);

        // The next current lesson is read whole again.
        screen = Do("click Canvas/ScoreReview(Clone)/Panel/ExitButton ContinueCancle", "click Canvas/MainButton main",
            "click Canvas/BottomLeftButtons/AccessCode viewAssecCode", "type Canvas/AccessCodePopup(Clone)/InputField BOOK-2",
            "click Canvas/AccessCodePopup(Clone)/Button Check");
        Play();
        // After BOOK-2 is registered, the current level opens on its first item: the banana image,
        // with a total of 1 of 2.
        screen = Do("click Canvas/Day/Levels/Page1/NowLevel(Clone)/Level SceneChange", "wait 1", "wait 2");
        Assert.Contains("image1 [image banana]", screen);
        Assert.Contains("Total \"(1 / 2)\"", screen);
    }

    [Fact]
    public void AllRightTestHasNoWrongAnswersToReview()
    {
        TestDay("1|1|1");
        // With 1|1|1 the wrong-answer row has nothing to show, so only an info popup opens and no
        // lesson headline appears.
        var screen = Do("click " + Rows + "[1]/Button PatternMove", "wait 1");
        Assert.Contains("InfoText \"오답이 없습니다.\"", screen);
        Assert.DoesNotContain("Headline", screen);

        // A review that cannot be loaded says so.
        System.Net.Http.HttpClient.DefaultProxy = Closed();
        Assert.Contains("InfoText \"통신 에러\"", Do("click Canvas/InfoPopup(Clone) Close", "click " + Rows + "[1]/Button PatternMove", "wait 1"));
    }
}
