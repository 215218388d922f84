/*
 * Loads one study session from the server, holds its items, and drives the shared quiz screen:
 * progress, effect sounds and score popups. Awake starts getStudy, whose JSON reply ProcessJson
 * splits into parallel per-item lists. Images are then downloaded in order, and StepGo fills the
 * header and sends StepReady to sibling components such as Test. Those components read the lists
 * by nowCount and call Progress and Sound1 for each item. Test ends by sending ScoreStart or
 * ScoreReview with a pipe-separated answer string, and each score method stores the popup it
 * creates in ScorePopup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.SceneManagement;
using LitJson;
using System.IO;
using Ricimi;
using UnityEngine.UI;

public class StudyManager : MonoBehaviour
{
    /// <summary>
    /// Session identifiers and titles copied as strings from the top level of the reply in
    /// ProcessJson. StudyResultID is sent back with scores, and DayID is compared with the server's
    /// DayID to decide whether a next section is offered.
    /// </summary>
    public string StudyResultID, BookID, DayID, SectionID, StepID, BookName, UnitName;

    /// <summary>
    /// Number of usable items: the length of Contents, or in wrong-answer mode only the items whose
    /// AnswerScores entry is "0". Test copies it into totalCount.
    /// </summary>
    public int count;   //데이터 갯수
    /// <summary>
    /// Sprites built by Image1 at the same index as img1; a slot stays null if its download failed.
    /// </summary>
    public Sprite[] image1;     //이미지1번,2번
    public AudioSource sound1, sound2;  //사운드 1번 2번

    public GameObject continuePopup;
    /// <summary>
    /// Most recent score popup; each ScoreStart, ScoreStart2 or ScoreReview call replaces it, and
    /// the result coroutines write into whichever instance it holds when they resume.
    /// </summary>
    GameObject ScorePopup;  //스코어 팝업

    /// <summary>
    /// Values from the JSON Intervals array, appended as floats; the list is not cleared between
    /// loads.
    /// </summary>
    public List<float> delays = new List<float>();  //스피킹 연습 이벤트, 리스너 타이밍
    /// <summary>
    /// img1 through text5 are parallel lists: index i of each holds the same content item, with
    /// null elements stored as empty strings, so all ten always grow together.
    /// </summary>
    public List<string> img1 = new List<string> { };    //이미지1번
    public List<string> img2 = new List<string> { };    //이미지2번
    public List<string> snd1 = new List<string> { };    //사운드1번
    public List<string> snd2 = new List<string> { };    //사운드2번
    public List<string> snd3 = new List<string> { };    //사운드3번
    public List<string> text1 = new List<string> { };   //텍스트1번
    public List<string> text2 = new List<string> { };   //텍스트2번
    public List<string> text3 = new List<string> { };   //텍스트3번
    public List<string> text4 = new List<string> { };   //텍스트4번
    public List<string> text5 = new List<string> { };   //텍스트5번

    string[] patterns = new string[3];

    //UI
    public Text PercentText;    //몇%?
    public Image Bar;   //프로그래스바
    public Text Total;  //몇/몇?
    public Text Day;    //날짜
    public Text HeadlineText;   //메인 제목 (Top Notch 등)
    public Text InfoText;   //스탭 1, 스탭2, 스탭3 표시
    public Text PatternTitle;   //문제 타입
    public AudioSource EffectSound;
    //효과음
    public AudioClip Ready1;
    public AudioClip Ready2;
    public AudioClip Ready3;
    public AudioClip correct1;
    public AudioClip correct2;
    public AudioClip correct3;
    public AudioClip tryAgain;

    /// <summary>
    /// nowCount is the zero-based index of the item on screen and totalCount the number of items,
    /// both set by Test; Progress displays nowCount + 1.
    /// </summary>
    public int nowCount, totalCount, lifeCount; //현재 카운터, 전체 카운터

    /// <summary>
    /// Keeps the device awake, takes this object's AudioSource for effect sounds, silences
    /// background music when the stored music_on flag is 1, then begins loading. In that case
    /// GameObject.Find needs an active object named BackgroundMusic.
    /// </summary>
    void Awake()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        EffectSound = GetComponent<AudioSource>();

        if (PlayerPrefs.GetInt("music_on") == 1)
        {
            GameObject.Find("BackgroundMusic").GetComponent<AudioSource>().volume = 0;
        }

        StartCoroutine(getStudy());
    }

    /// <summary>
    /// Requests content in one of two ways chosen by Common.reviewCheck: 0 posts ReStudy with the
    /// StudyResultID held in Common.reviewInfo, 1 sends the stored MemberID as a query parameter.
    /// The coroutine resumes when the download finishes; on success the body goes to ProcessJson,
    /// otherwise InfoText shows the error text and no step starts.
    /// </summary>
    IEnumerator getStudy()
    {
        WWW www = new WWW(null);

        Debug.Log("로딩시작");

        // GameObject.Find only locates active objects, so PatternButton must be active when this
        // runs.
        GameObject.Find("PatternButton").SetActive(false);

        if (Common.reviewCheck == 0)
        {
            WWWForm form = new WWWForm();
            form.AddField("ReStudy", "1");
            form.AddField("StudyResultID", Common.reviewInfo);
            www = new WWW("http://study.example/app/get_content.php", form);
            Debug.Log("http://study.example/app/get_content.php");
            Debug.Log(form);
            Debug.Log("복습학습");
        }
        else if (Common.reviewCheck == 1)
        {
            www = new WWW("http://study.example/app/get_content.php?MemberID=" + PlayerPrefs.GetString("MemberID"));
        }

        yield return www;

        Debug.Log("로딩끝");
        // g download ok
        if (www.error == null)
        {
            Debug.Log("Loaded following JSON string" + www.text);
            ProcessJson(www.text);      //받아온 json 파싱
        }
        else
        {
            InfoText.text = "통신 에러";
            Debug.Log("ERROR: " + www.error);   //다운로드 에러
        }
    }


    /// <summary>
    /// Parses the reply and fills the session fields, the Intervals list and the item lists, then
    /// starts image loading or the step directly.
    /// </summary>
    void ProcessJson(string jsonString)     //받아온 json 파싱
    {
        JsonData jsonValue = JsonMapper.ToObject(jsonString);    //json으로 캐스팅

        count = jsonValue["Contents"].Count; //json데이터 갯수

        StudyResultID = jsonValue["StudyResultID"].ToString(); 
        BookID = jsonValue["BookID"].ToString();
        DayID = jsonValue["DayID"].ToString();
        SectionID = jsonValue["SectionID"].ToString();
        StepID = jsonValue["StepID"].ToString();
        BookName = jsonValue["BookName"].ToString();
        UnitName = jsonValue["UnitName"].ToString();

        for (int i = 0; i < jsonValue["Intervals"].Count; i++)   //스피킹 연습 이벤트, 리스너 타이밍
        {
            delays.Add(System.Convert.ToSingle(jsonValue["Intervals"][i].ToString()));
        }
		//오답노트인지 판단~~
        
		Debug.Log("오답노트로 들어오는지 여부? " + Common.wrongNote);
        // Wrong-answer mode keeps only items whose AnswerScores entry is "0" and recounts count.
        // Example: three contents scored 1, 0, 0 give count 2, and index 0 of every list holds the
        // second content item. AnswerScores is read at the same index as Contents, so it needs at
        // least as many entries.
        if (Common.wrongNote == 1)
        {
            count = 0;
            for (int i = 0; i < jsonValue["Contents"].Count; i++)
            {
                if (jsonValue["AnswerScores"][i].ToString().Equals("0"))
                {
                    img1.Add(jsonValue["Contents"][i]["Element_01"] == null ? string.Empty : jsonValue["Contents"][i]["Element_01"].ToString());   //이미지1번
                    img2.Add(jsonValue["Contents"][i]["Element_02"] == null ? string.Empty : jsonValue["Contents"][i]["Element_02"].ToString());   //이미지2번
                    // .mp3 is removed because Sound1 appends soundUrl's extension; "a.mp3" is
                    // stored as "a" and later requested as "a.ogg".
                    snd1.Add(jsonValue["Contents"][i]["Element_03"] == null ? string.Empty : jsonValue["Contents"][i]["Element_03"].ToString().Replace(".mp3", string.Empty));    //사운드1번
                    snd2.Add(jsonValue["Contents"][i]["Element_04"] == null ? string.Empty : jsonValue["Contents"][i]["Element_04"].ToString().Replace(".mp3", string.Empty));    //사운드2번
                    snd3.Add(jsonValue["Contents"][i]["Element_05"] == null ? string.Empty : jsonValue["Contents"][i]["Element_05"].ToString().Replace(".mp3", string.Empty));    //사운드3번
                    text1.Add(jsonValue["Contents"][i]["Element_06"] == null ? string.Empty : jsonValue["Contents"][i]["Element_06"].ToString());   //텍스트1번
                    text2.Add(jsonValue["Contents"][i]["Element_07"] == null ? string.Empty : jsonValue["Contents"][i]["Element_07"].ToString());   //텍스트2번
                    text3.Add(jsonValue["Contents"][i]["Element_08"] == null ? string.Empty : jsonValue["Contents"][i]["Element_08"].ToString());   //텍스트3번
                    text4.Add(jsonValue["Contents"][i]["Element_09"] == null ? string.Empty : jsonValue["Contents"][i]["Element_09"].ToString());   //텍스트4번
                    text5.Add(jsonValue["Contents"][i]["Element_10"] == null ? string.Empty : jsonValue["Contents"][i]["Element_10"].ToString());   //텍스트5번
                    count++;
                }
            }
        }
        else
        {
            // Normal mode keeps every item in server order, and count keeps the full Contents
            // length set above.
            for (int i = 0; i < jsonValue["Contents"].Count; i++)
            {
                img1.Add(jsonValue["Contents"][i]["Element_01"] == null ? string.Empty : jsonValue["Contents"][i]["Element_01"].ToString());   //이미지1번
                img2.Add(jsonValue["Contents"][i]["Element_02"] == null ? string.Empty : jsonValue["Contents"][i]["Element_02"].ToString());   //이미지2번
                snd1.Add(jsonValue["Contents"][i]["Element_03"] == null ? string.Empty : jsonValue["Contents"][i]["Element_03"].ToString().Replace(".mp3", string.Empty));    //사운드1번
                snd2.Add(jsonValue["Contents"][i]["Element_04"] == null ? string.Empty : jsonValue["Contents"][i]["Element_04"].ToString().Replace(".mp3", string.Empty));    //사운드2번
                snd3.Add(jsonValue["Contents"][i]["Element_05"] == null ? string.Empty : jsonValue["Contents"][i]["Element_05"].ToString().Replace(".mp3", string.Empty));    //사운드3번
                text1.Add(jsonValue["Contents"][i]["Element_06"] == null ? string.Empty : jsonValue["Contents"][i]["Element_06"].ToString());   //텍스트1번
                text2.Add(jsonValue["Contents"][i]["Element_07"] == null ? string.Empty : jsonValue["Contents"][i]["Element_07"].ToString());   //텍스트2번
                text3.Add(jsonValue["Contents"][i]["Element_08"] == null ? string.Empty : jsonValue["Contents"][i]["Element_08"].ToString());   //텍스트3번
                text4.Add(jsonValue["Contents"][i]["Element_09"] == null ? string.Empty : jsonValue["Contents"][i]["Element_09"].ToString());   //텍스트4번
                text5.Add(jsonValue["Contents"][i]["Element_10"] == null ? string.Empty : jsonValue["Contents"][i]["Element_10"].ToString());   //텍스트5번
            }
        }

        // Only the first item's image decides whether images are loaded; if it is empty, or no
        // items survived filtering, the step starts at once and image1 is left unallocated.
        if (img1.Count > 0 && img1[0] != string.Empty)
        {
            image1 = new Sprite[img1.Count];
            StartCoroutine(Image1(img1));
        }
        else
        {
            StepGo();
        }
    }

    /// <summary>
    /// Downloads and plays one audio file on a caller-supplied source. The extension from soundUrl
    /// is appended to the stored name, then the clip from the finished download replaces whatever
    /// the source held and is played.
    /// </summary>
    public IEnumerator Sound1(string url, AudioSource audio)
    {
        url += soundUrl(url);
        WWW www = new WWW(url);
        yield return www;
        audio.clip = www.audioClip;
        audio.Play();
    }

    /// <summary>
    /// Downloads each URL one after another and turns each texture into a centred sprite at 100
    /// pixels per unit in the same slot of image1. Failures are only logged, leaving that slot
    /// null. StepGo runs once after the whole list, so the first item appears only after every
    /// download has finished or failed.
    /// </summary>
    IEnumerator Image1(List<string> url)
    {
        for (int i = 0; i < url.Count; i++)
        {
            WWW www = new WWW(url[i]);
            yield return www;
            // g download ok
            if (www.error == null)
            {
                image1[i] = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0.5f, 0.5f), 100);
            }
            else
            {
                Debug.Log("ERROR: " + www.error);
            }

        }
        StepGo();
    }

    /// <summary>
    /// Fills the header texts and hands control to the step logic. SendMessage calls StepReady on
    /// every component of this GameObject, so Test must sit on the same object. Any nowStep other
    /// than Step1 is labelled Step 2, and only Step2 reveals the Life object under CommonCanvas.
    /// </summary>
    void StepGo()
    {
        Day.text = DayID;                                               //Day
        // The headline is the active scene's name, so renaming the scene changes the displayed
        // title.
        HeadlineText.text = SceneManager.GetActiveScene().name;         //Top Notch

        if (Common.nowStep.Equals("Step1"))
        {
            InfoText.text = "Step 1";

        }
        else
        {
            InfoText.text = "Step 2";
        }
        
        PatternTitle.text = UnitName;

        SendMessage("StepReady", Common.nowStep);

        if (Common.nowStep.Equals("Step2"))
        {
            GameObject.Find("CommonCanvas").transform.FindChild("Life").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Shows the current position one-based. Example: totalCount 3 and nowCount 0 give 33.3 rounded
    /// up to 34 %, a bar fill of about 0.33 and (1 / 3); the last item, nowCount 2, gives 100 %.
    /// </summary>
    public void Progress(int totalCount, int nowCount)
    {
        PercentText.text = Math.Ceiling(((nowCount + 1) / (float)totalCount) * 100) + " %";
        Bar.fillAmount = (nowCount + 1) / (float)totalCount;
        Total.text = "(" + (nowCount + 1) + " / " + totalCount + ")";
    }

    /// <summary>
    /// Maps an outcome number to a clip in reverse order: 1, 2 and 3 pick correct3, correct2 and
    /// correct1, and 4 picks tryAgain. Any other number leaves the current clip in place and plays
    /// it again.
    /// </summary>
    public void EffectSounds(int count)
    {
        switch (count)
        {
            case 1:
                EffectSound.clip = correct3;
                break;
            case 2:
                EffectSound.clip = correct2;
                break;
            case 3:
                EffectSound.clip = correct1;
                break;
            case 4:
                EffectSound.clip = tryAgain;
                break;
        }
        EffectSound.Play();
    }

    /// <summary>
    /// Creates the score popup from Resources and starts the server submission. Scale is set to
    /// zero before Popup.Open, and SetParent with worldPositionStays false keeps the prefab's
    /// layout relative to Canvas. The loading text is replaced once ScoreResult gets a reply.
    /// </summary>
    public void ScoreStart(string score)    //스코어 팝업생성과 스코어 계산식
    {
        ScorePopup = Instantiate(Resources.Load("Prefab/ScorePopup")) as GameObject;
        ScorePopup.SetActive(true);
        ScorePopup.transform.localScale = Vector3.zero;
        ScorePopup.transform.SetParent(GameObject.Find("Canvas").GetComponent<Canvas>().transform, false);
        ScorePopup.transform.FindChild("ScoreCountText").GetComponent<Text>().text = "Results loading...";
        
        ScorePopup.GetComponent<Popup>().Open();

        StartCoroutine(ScoreResult(score));
    }

    /// <summary>
    /// Sends the answer string as a query parameter and counts the correct entries while the
    /// request runs. Example: "1|0|1" has three entries and two 1s, giving (int)(100 / 3 × 2) = 66
    /// and ( 2 / 3 ).
    /// </summary>
    IEnumerator ScoreResult(string score)
    {
        // WWW starts downloading when constructed, so the counting below overlaps the request.
        WWW www = new WWW("http://study.example/app/get_content.php?StudyResultID="+StudyResultID+"&Score="+score);

        string[] _score = score.Split('|');

        int _count = 0;

        for (int i = 0; i < _score.Length; i++)
        {
            if (_score[i] == "1")
            {
                _count++;
            }
        }

        yield return www;
        // g download ok
        if (www.error == null)
        {
            JsonData json = JsonMapper.ToObject(www.text);

            // ErrNum "0" means success. The server's SectionID and StepID name the next part, for
            // example 3 and 2 give "Speaking Step 2"; codes outside the cases add nothing to the
            // label.
            if (json["ErrNum"].ToString().Equals("0"))
            {
                string ment = string.Empty;
                switch (json["SectionID"].ToString())
                {
                    case "1" :
                        ment += "Vocabulary";
                        break;
                    case "2":
                        ment += "Listening";
                        break;
                    case "3":
                        ment += "Speaking";
                        break;
                    case "4":
                        ment += "Writing";
                        break;
                }
                switch (json["StepID"].ToString())
                {
                    case "1":
                        ment += " Step 1";
                        break;
                    case "2":
                        ment += " Step 2";
                        break;
                }

                ScorePopup.transform.FindChild("ScoreText").GetComponent<Text>().text = ((int)((100f / _score.Length) * _count)).ToString();
                ScorePopup.transform.FindChild("ScoreCountText").GetComponent<Text>().text = "( " + _count + " / " + _score.Length + " )";
                ScorePopup.transform.FindChild("NextText").GetComponent<Text>().text = "Day를 모두 학습하셨습니다.";
                // The day-complete message stays unless the server's DayID equals the session's
                // DayID as numbers, so "07" matches "7"; only then are the next label and Continue
                // button shown. Exit appears in both reply branches.
                if (System.Convert.ToInt16(json["DayID"].ToString()) == System.Convert.ToInt16(DayID))
                {
                    ScorePopup.transform.FindChild("NextText").GetComponent<Text>().text = "Next : "+ment;
                    ScorePopup.transform.FindChild("Panel").FindChild("ContinueButton").gameObject.SetActive(true);
                }
                ScorePopup.transform.FindChild("Panel").FindChild("ExitButton").gameObject.SetActive(true);
            }
            else
            {
                ScorePopup.transform.FindChild("ScoreCountText").GetComponent<Text>().text = json["ErrMsg"].ToString();
                ScorePopup.transform.FindChild("Panel").FindChild("ExitButton").gameObject.SetActive(true);
            }
        }
        else
        {
            // On a network error no button is enabled; the error text goes to a child named Text
            // and the Level child is destroyed, so the prefab must contain both.
            ScorePopup.transform.FindChild("Text").GetComponent<Text>().text = "통신 에러";
            Destroy(ScorePopup.transform.FindChild("Level").gameObject);
            Debug.Log("ERROR: " + www.error);
        }
    }

    /// <summary>
    /// Same popup setup as ScoreStart, but the result step also uploads recordings with the score.
    /// </summary>
    public void ScoreStart2(string score)
    {
        ScorePopup = Instantiate(Resources.Load("Prefab/ScorePopup")) as GameObject;
        ScorePopup.SetActive(true);
        ScorePopup.transform.localScale = Vector3.zero;
        ScorePopup.transform.SetParent(GameObject.Find("Canvas").GetComponent<Canvas>().transform, false);
        ScorePopup.transform.FindChild("ScoreCountText").GetComponent<Text>().text = "Results loading...";        
        ScorePopup.GetComponent<Popup>().Open();

        StartCoroutine(ScoreResult2(score));
    }

    /// <summary>
    /// Uploads the files counted in the Step2 folder under persistentDataPath together with the
    /// score. Files are read by index name: with three files it loads 0.wav, 1.wav and 2.wav and
    /// posts them as RecFileName1 to RecFileName3. The folder must exist, since Directory.GetFiles
    /// throws otherwise.
    /// </summary>
    IEnumerator ScoreResult2(string score)
    {
        Debug.Log(Directory.GetFiles(Path.Combine(Application.persistentDataPath, "Step2")).Length);

        string[] localFileName = new string[Directory.GetFiles(Path.Combine(Application.persistentDataPath, "Step2")).Length];

        for (int i = 0; i < Directory.GetFiles(Path.Combine(Application.persistentDataPath, "Step2")).Length; i++)
        {
            localFileName[i] = Path.Combine(Application.persistentDataPath + "/Step2", i + ".wav");
        }

        WWW[] localFile = new WWW[localFileName.Length];

        // Each local file is read through WWW with a file URL, one at a time, before the form is
        // built.
        for (int i = 0; i < localFileName.Length; i++)
        {
            localFile[i] = new WWW("file:///" + localFileName[i]);
            yield return localFile[i];
        }

        WWWForm postForm = new WWWForm();

        postForm.AddField("StudyResultID",StudyResultID);
        postForm.AddField("Score", score);

        int _num = 1;
        for (int i = 0; i < localFileName.Length; i++)
        {
            postForm.AddBinaryData("RecFileName" + _num++, localFile[i].bytes, localFileName[i], "text/plain");
        }

        WWW www = new WWW("http://study.example/app/get_content.php", postForm);

        yield return www;
        
        string[] _score = score.Split('|');

        int _count = 0;

        for (int i = 0; i < _score.Length; i++)
        {
            if (_score[i] == "1")
            {
                _count++;
            }
        }

        yield return www;
        // g download ok
        if (www.error == null)
        {
            JsonData json = JsonMapper.ToObject(www.text);
            if (json["ErrNum"].ToString().Equals("0"))
            {
                // Recordings are deleted only after the server reports success; after an error
                // reply or a network error they stay on disk.
                for (int i = 0; i < localFileName.Length; i++)
                {
                    File.Delete(localFileName[i]);
                }
                string ment = string.Empty;
                switch (json["SectionID"].ToString())
                {
                    case "1":
                        ment += "Vocabulary";
                        break;
                    case "2":
                        ment += "Listening";
                        break;
                    case "3":
                        ment += "Speaking";
                        break;
                    case "4":
                        ment += "Writing";
                        break;
                }
                switch (json["StepID"].ToString())
                {
                    case "1":
                        ment += " Step 1";
                        break;
                    case "2":
                        ment += " Step 2";
                        break;
                }

                // Same score rule as ScoreResult: (int)(100 / entries × number of 1s).
                ScorePopup.transform.FindChild("ScoreText").GetComponent<Text>().text = ((int)((100f / _score.Length) * _count)).ToString();
                ScorePopup.transform.FindChild("ScoreCountText").GetComponent<Text>().text = "( " + _count + " / " + _score.Length + " )";
                ScorePopup.transform.FindChild("NextText").GetComponent<Text>().text = "Day를 모두 학습하셨습니다.";
                if (System.Convert.ToInt16(json["DayID"].ToString()) == System.Convert.ToInt16(DayID))
                {
                    ScorePopup.transform.FindChild("NextText").GetComponent<Text>().text = "Next : " + ment;
                    ScorePopup.transform.FindChild("Panel").FindChild("ContinueButton").gameObject.SetActive(true);
                }
                ScorePopup.transform.FindChild("Panel").FindChild("ExitButton").gameObject.SetActive(true);
            }
            else
            {
                ScorePopup.transform.FindChild("ScoreCountText").GetComponent<Text>().text = json["ErrMsg"].ToString();
                ScorePopup.transform.FindChild("Panel").FindChild("ExitButton").gameObject.SetActive(true);
            }
            Debug.Log("ERROR: " + www.text);
        }
        else
        {
            ScorePopup.transform.FindChild("Text").GetComponent<Text>().text = "통신 에러";
            Destroy(ScorePopup.transform.FindChild("Level").gameObject);
            Debug.Log("ERROR: " + www.error);
        }
    }

    /// <summary>
    /// Ignores its argument and returns the .ogg extension that Sound1 appends to every name.
    /// </summary>
    public string soundUrl(string url)
    {
        return ".ogg";
    }

    /// <summary>
    /// Result popup for review runs: no request is made, and the ScoreReview prefab shows the same
    /// percentage and count as ScoreResult with a fixed closing message. Though private, it is
    /// reached from Test through SendMessage, which also calls non-public methods.
    /// </summary>
    void ScoreReview(string score)     //스코어 팝업생성과 스코어 계산식
    {
        string[] _score = score.Split('|');

        int _count = 0;

        for (int i = 0; i < _score.Length; i++)
        {
            if (_score[i] == "1")
            {
                _count++;
            }
        }

        ScorePopup = Instantiate(Resources.Load("Prefab/ScoreReview")) as GameObject;
        ScorePopup.SetActive(true);
        ScorePopup.transform.localScale = Vector3.zero;
        ScorePopup.transform.SetParent(GameObject.Find("Canvas").GetComponent<Canvas>().transform, false);

        ScorePopup.GetComponent<Popup>().Open();

        ScorePopup.transform.FindChild("ScoreText").GetComponent<Text>().text = ((int)((100f / _score.Length) * _count)).ToString();
        ScorePopup.transform.FindChild("ScoreCountText").GetComponent<Text>().text = "( " + _count + " / " + _score.Length + " )";
        ScorePopup.transform.FindChild("NextText").GetComponent<Text>().text = "수고하셨습니다.";
    }
}
