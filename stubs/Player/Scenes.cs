// The host's stand-in scenes and prefabs, standing in for the Unity scene and prefab files: for each
// scene that the scripts load and each prefab that they load or are wired to, just the objects the
// scripts look up by name, path or child index, their components and the fields the scene wires.
// No art: the effect sounds are blank placeholder clips, the pictures are left empty.
using Ricimi;
using UnityEngine;
using UnityEngine.UI;

static class Scenes
{
    // The object at PATH (names joined by '/') under ROOT, or from the scene's roots, made where missing.
    static GameObject Go(string path, GameObject root = null)
    {
        foreach (var name in path.Split('/'))
        {
            GameObject next = null;
            if (root != null) next = root.transform.FindChild(name)?.gameObject;
            else foreach (var go in Loop.Roots) if (go.name == name) next = go;
            if (next == null)
            {
                next = new GameObject(name);
                if (root != null) next.transform.SetParent(root.transform);
            }
            root = next;
        }
        return root;
    }

    static T Add<T>(string path, GameObject root = null) where T : Component, new() => Go(path, root).AddComponent<T>();

    static GameObject Hidden(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    static GameObject P(string name) => Loop.Prefabs["Prefab/" + name];

    static GameObject Prefab(string name, params System.Type[] components)
    {
        var go = Loop.Prefab("Prefab/" + name, new GameObject(name));
        foreach (var type in components) typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(type).Invoke(go, null);
        return go;
    }

    // A button with a label, its OnClick on the component T.
    static GameObject Button<T>(string name) where T : Component, new()
    {
        var go = Prefab(name, typeof(T));
        Add<Text>("Text", go);
        return go;
    }

    static AudioClip Clip(string name) => new AudioClip(name, 1);

    public static void Prefabs()
    {
        Add<Text>("InfoText", Prefab("InfoPopup", typeof(Popup)));

        var popup = Prefab("LoginPopup", typeof(Popup));
        var name = Add<InputField>("TextfieldName/InputField", popup);
        var password = Add<InputField>("TextfieldPassword/InputField", popup);
        Add<Toggle>("CheckboxRemember", popup);
        var warning = Add<Text>("Warning", popup);
        var login = Add<Login>("Button", popup);
        login.login = name;
        login.passwd = password;
        login.warning = warning;

        popup = Prefab("AccessCodePopup", typeof(Popup));
        var code = Add<InputField>("InputField", popup);
        warning = Add<Text>("Warning", popup);
        var access = Add<AccessCode>("Button", popup);
        access.Access = code;
        access.Warning = warning;

        Go("ScrollView/Content", Prefab("BookList", typeof(Popup)));
        var row = Prefab("BookListSub");
        var id = Add<Text>("BookID", row);
        foreach (var text in new[] { "BookName", "StartDateTime", "EndDateTime" }) Add<Text>(text, row);
        Add<Image>("BookImage", row);
        Add<BookListBtn>("Button", row).BookID = id;

        var rap = Prefab("RapSound", typeof(Popup), typeof(AudioSource));
        Go("ScrollView/Content", rap);
        Add<RapSoundPlay>("CloseButton", rap);
        row = Prefab("RapSoundList", typeof(PopupOpener));
        row.GetComponent<PopupOpener>().popupPrefab = P("InfoPopup");
        Add<Text>("ItemText", row);
        Hidden(Add<Text>("SOUNDURL", row).gameObject);
        Hidden(Add<Text>("SOUNDTEXT", row).gameObject);
        Add<Animation>("Item/Item", row);
        Add<RapSoundPlay>("PlayButton", row);
        Hidden(Add<RapSoundPlay>("StopButton", row).gameObject);
        Add<RapSoundPlay>("TextButton", row);

        // DayScene reads child 3 of a PastLevel, and child 6 of a NowLevel's Level.
        var level = Prefab("PastLevel", typeof(PatternScene));
        foreach (var child in new[] { "Frame", "Icon", "Lock" }) Go(child, level);
        Add<Text>("DayText", level);
        level = Go("Level", Prefab("NowLevel"));
        level.AddComponent<PatternScene>();
        foreach (var child in new[] { "Frame", "Icon", "Stars/Stars", "Glow", "Arrow", "Shadow" }) Go(child, level);
        for (int i = 1; i <= 3; i++) Add<Image>("Stars/Stars/Star" + i, level).fillAmount = 0;
        Add<Text>("DayText", level);
        Go("Lock", Prefab("FutureLevel"));

        Go("ScrollView/Content", Prefab("PatternList", typeof(Popup)));
        row = Prefab("PatternListSub");
        Add<PatternStart>("Button", row);
        Go("Icon", row);
        Add<Text>("Pattern", row);
        Add<Text>("Step", row);
        Hidden(Add<Text>("StudyResultID", row).gameObject);

        foreach (var score in new[] { "ScorePopup", "ScoreReview" })
        {
            popup = Prefab(score, typeof(Popup));
            foreach (var text in new[] { "ScoreText", "ScoreCountText", "NextText", "Text" }) Add<Text>(text, popup);
            Go("Level", popup);
            Add<Continue>("Panel/ExitButton", popup);
        }
        Hidden(Go("Panel/ExitButton", P("ScorePopup")));
        Add<PatternScene>("Panel/ContinueButton", P("ScorePopup"));
        Hidden(Add<Continue>("Panel/ContinueButton", P("ScorePopup")).gameObject);
        Add<PopupClose>("CloseButton", P("ScorePopup"));

        Prefab("Correct1");
        Prefab("Incorrect1");
        Add<Text>("Text", Prefab("wordcloud"));
        Button<QuizBtn>("wordbutton1");
        Button<QuizBtn>("QuizBtn");
        Button<ListeningBtn>("ListeningAnswer");
    }

    public static void Register()
    {
        Loop.Scenes["Login"] = Login;
        Loop.Scenes["Day"] = Day;
        Loop.Scenes["Vocabulary"] = Vocabulary;
        Loop.Scenes["Listening"] = Listening;
        Loop.Scenes["Speaking"] = Speaking;
        Loop.Scenes["Writing"] = Writing;
        Loop.Scenes["Test"] = Test;
    }

    static void Login()
    {
        Go("Canvas").AddComponent<Canvas>();
        Add<Notice>("Canvas/Notice");
        Add<Text>("Canvas/Notice/Ver");
        Add<PopupOpener>("Canvas/LoginButton").popupPrefab = P("LoginPopup");
        Hidden(Add<Logout>("Canvas/LogoutButton").gameObject);
        Add<Login>("Canvas/CenterGroup/PlayButton");
        Add<PopupOpener>("Canvas/CenterGroup/PlayButton").popupPrefab = P("InfoPopup");
        Add<BookList>("Canvas/BottomLeftButtons/BookList");
        Add<PopupOpener>("Canvas/BottomLeftButtons/BookList").popupPrefab = P("BookList");
        Add<AccessCode>("Canvas/BottomLeftButtons/AccessCode");
        Add<PopupOpener>("Canvas/BottomLeftButtons/AccessCode").popupPrefab = P("AccessCodePopup");
        Add<RapSoundList>("Canvas/RapButton");
        Add<Logout>("Canvas/ExitButton");
        Add<AudioSource>("BackgroundMusic");
    }

    static void Day()
    {
        Go("Canvas").AddComponent<Canvas>();
        Add<PopupOpener>("Canvas").popupPrefab = P("InfoPopup");
        var day = Add<DayScene>("Canvas/Day");
        day.PastLevel = P("PastLevel");
        day.NowLevel = P("NowLevel");
        day.FutureLevel = P("FutureLevel");
        Go("Canvas/Day/Levels/Page1");
        Go("Canvas/Day/Levels/Page2");
        Add<Logout>("Canvas/MainButton");
        Add<AudioSource>("BackgroundMusic");
    }

    // The Canvas with StudyManager and the lesson T, its steps, and the scene's common objects.
    static T Lesson<T>() where T : MonoBehaviour, new()
    {
        Go("Canvas").AddComponent<Canvas>();
        Add<AudioSource>("Canvas");
        var study = Add<StudyManager>("Canvas");
        var lesson = Add<T>("Canvas");
        Hidden(Go("Canvas/Step1"));
        Hidden(Go("Canvas/Step2"));
        study.Day = Add<Text>("CommonCanvas/Day");
        study.HeadlineText = Add<Text>("CommonCanvas/Headline");
        study.InfoText = Add<Text>("CommonCanvas/Step");
        study.PatternTitle = Add<Text>("CommonCanvas/Unit");
        study.PercentText = Add<Text>("CommonCanvas/Percent");
        study.Bar = Add<Image>("CommonCanvas/Bar");
        study.Total = Add<Text>("CommonCanvas/Total");
        for (int i = 1; i <= 3; i++) Add<Image>("CommonCanvas/Life/" + i);
        Hidden(Go("CommonCanvas/Life"));
        Add<Logout>("CommonCanvas/BackButton");
        Go("PatternButton");
        Add<AudioSource>("BackgroundMusic");
        study.Ready1 = Clip("Ready1");
        study.Ready2 = Clip("Ready2");
        study.Ready3 = Clip("Ready3");
        study.correct1 = Clip("correct1");
        study.correct2 = Clip("correct2");
        study.correct3 = Clip("correct3");
        study.tryAgain = Clip("tryAgain");
        return lesson;
    }

    static void Vocabulary()
    {
        var lesson = Lesson<Vocabulary>();
        lesson.Step1_word1 = Add<Text>("Canvas/Step1/word1");
        lesson.Step1_image1 = Add<Image>("Canvas/Step1/image1");
        lesson.Step1_audio1 = Add<AudioSource>("Canvas/Step1/audio1");
        lesson.Step2_word1 = Add<Text>("Canvas/Step2/word1");
        lesson.Step2_panel1 = Go("Canvas/Step2/Panel1");
        lesson.Step2_panel2 = Go("Canvas/Step2/Panel2");
        lesson.Step2_audio1 = Add<AudioSource>("Canvas/Step2/audio1");
    }

    static void Listening()
    {
        var lesson = Lesson<Listening>();
        lesson.Step1_word1 = Add<Text>("Canvas/Step1/word1");
        lesson.Step1_word2 = Add<Text>("Canvas/Step1/word2");
        lesson.Step1_audio1 = Add<AudioSource>("Canvas/Step1/audio1");
        lesson.Step1_audio2 = Add<AudioSource>("Canvas/Step1/audio2");
        lesson.Step2_word1 = Add<Text>("Canvas/Step2/word1");
        lesson.Step2_panel1 = Go("Canvas/Step2/Panel");
        lesson.Step2_audio1 = Add<AudioSource>("Canvas/Step2/audio1");
        lesson.Step2_word2 = P("ListeningAnswer");
    }

    static void Speaking()
    {
        var lesson = Lesson<Speaking>();
        lesson.Step1_word1 = Add<Text>("Canvas/Step1/word1");
        lesson.Step1_word2 = Add<Text>("Canvas/Step1/word2");
        lesson.Step1_audio1 = Add<AudioSource>("Canvas/Step1/audio1");
        Add<RecordBtn>("Canvas/Step1/RecordButton");
        lesson.Step2_word1 = Add<Text>("Canvas/Step2/word1");
        lesson.Step2_word2 = Add<Text>("Canvas/Step2/word2");
        lesson.Step2_audio1 = Add<AudioSource>("Canvas/Step2/audio1");
        Add<RecordBtn>("Canvas/Step2/RecordButton");
    }

    static void Writing()
    {
        var lesson = Lesson<Writing>();
        lesson.Step1_word1 = Add<Text>("Canvas/Step1/word1");
        lesson.Step1_panel1 = Go("Canvas/Step1/Panel1");
        lesson.Step1_audio1 = Add<AudioSource>("Canvas/Step1/audio1");
        lesson.Step2_word1 = Add<Text>("Canvas/Step2/word1");
        lesson.Step2_panel1 = Go("Canvas/Step2/Panel");
        lesson.Step2_Button_Object = P("QuizBtn");
    }

    static void Test()
    {
        var lesson = Lesson<Test>();
        lesson.Step1_word1 = Add<Text>("Canvas/Step1/word1");
        lesson.Step1_word2 = Add<Text>("Canvas/Step1/word2");
        Hidden(lesson.Step1_word2.gameObject);
        lesson.Step1_panel1 = Go("Canvas/Step1/Panel1");
        lesson.Step1_audio1 = Hidden(Add<TestSoundPlay>("Canvas/Step1/SoundButton").gameObject);
        Add<AudioSource>("Canvas/Step1/SoundButton");
        lesson.Step1_Button_Object = P("QuizBtn");
        lesson.correct = Clip("correct");
        lesson.wrong = Clip("wrong");
    }
}
