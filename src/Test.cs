/*
 * Runs the multiple-choice quiz on the same GameObject as StudyManager, reading its item lists at
 * study.nowCount. StudyManager's StepReady message resets the counters and shows the child panel
 * named after the step, and stepOne draws the current item with one button per choice. A button
 * click calls stepOneCheck, which grades the answer, appends 1| or 0| to score and schedules Next
 * after the feedback clip. Next either draws the following item or trims the score and sends it
 * back to StudyManager's ScoreStart or ScoreReview.
 */
using UnityEngine;
using UnityEngine.UI;

public class Test : MonoBehaviour
{
    /// <summary>
    /// Set in StepReady; stepOneCheck and Next need StepReady to have run first.
    /// </summary>
    private StudyManager study;
    /// <summary>
    /// Answer record with one 1 or 0 per graded item, each followed by a pipe, e.g. "1|0|1|".
    /// </summary>
    private string score;

    //Step1
    public Text Step1_word1, Step1_word2;
    public GameObject Step1_panel1, Step1_audio1;
    /// <summary>
    /// Template cloned for each choice; its child named Text receives the choice text.
    /// </summary>
    public GameObject Step1_Button_Object;

    //Step2
    private GameObject check;
    private string[] devices;

    //사운드
    public AudioClip correct, wrong;

    /// <summary>
    /// Called by StudyManager through SendMessage after content has loaded. totalCount takes count,
    /// which already reflects wrong-answer filtering, and the child named after the step is
    /// activated, so Step1 and Step2 children must exist. Step2 continues only when at least one
    /// microphone is present; otherwise it only logs.
    /// </summary>
    void StepReady(string step)
    {
        study = GetComponent<StudyManager>();   //스튜디오 매니저 스크립트 (불러온걸 다 가지고 있음)
        study.nowCount = 0; //현재 페이지 0 으로 초기화
        Common.nowStep = step;  //스탭1로 할지 2로 할지 정하는 변수
        study.totalCount = study.count; //현재 갯수 (전체 갯수) -> 프로그레스 바
        transform.FindChild(step).gameObject.SetActive(true);

        switch (step)
        {
            case "Step1":
                stepOne(1);
                break;
            case "Step2":
                if (Microphone.devices.Length < 1)
                {
                    Debug.Log("마이크 확인해주세요");
                }
                else
                {
                    devices = Microphone.devices;
                    stepTwo(1);
                }

                break;
        }
    }

    /// <summary>
    /// Draws the item at study.nowCount after updating Progress. text5 selects the layout: V shows
    /// text1, L also plays snd1 on Step1_audio1, W hides that audio and adds text2 as a second
    /// line; any other code draws nothing. text4 holds choices separated by |, and empty pieces are
    /// skipped, so "cat|dog||" yields two buttons.
    /// </summary>
    void stepOne(float delay)
    {
        GetComponent<StudyManager>().Progress(study.totalCount, study.nowCount);


        if (Common.reviewCheck == 1)
        {
            if (study.text5[study.nowCount].Equals("V"))//vocabulary 보기
            {
                Step1_word1.text = study.text1[study.nowCount]; //단어 표시
                string[] answers = study.text4[study.nowCount].Split(new char[] { '|' }); //text4 "|" 기준으로 쪼개지는 배열
                for (int i = 0; i < answers.Length; i++)
                {
                    if (!answers[i].Equals(string.Empty))
                    {
                        GameObject Answer = Instantiate(Step1_Button_Object);
                        Answer.transform.FindChild("Text").GetComponent<Text>().text = answers[i];    //쪼개진 보기들
                        Answer.transform.SetParent(Step1_panel1.transform);                       //보기들이 위치해있을 판넬
                    }
                }
            }
            else if (study.text5[study.nowCount].Equals("L"))//Listening 보기
            {
                Step1_audio1.SetActive(true);   //소리파일을 듣기 위해 오디오 소스 켜줌
                Step1_word1.text = study.text1[study.nowCount]; //단어 표시
                StartCoroutine(GetComponent<StudyManager>().Sound1(study.snd1[study.nowCount], Step1_audio1.GetComponent<AudioSource>()));   //소리 나오는 코루틴 3번째 매개변수 오디오 소스
                string[] answers = study.text4[study.nowCount].Split(new char[] { '|' });
                for (int i = 0; i < answers.Length; i++)
                {
                    if (!answers[i].Equals(string.Empty))
                    {
                        GameObject Answer = Instantiate(Step1_Button_Object);
                        Answer.transform.FindChild("Text").GetComponent<Text>().text = answers[i];
                        Answer.transform.SetParent(Step1_panel1.transform);
                    }
                }
            }
            else if (study.text5[study.nowCount].Equals("W"))//Writing 보기
            {
                Step1_audio1.SetActive(false);  //스피킹이랑, 라이팅 파일에서는 text로 스피킹,라이팅 문장자체를 보여주서야 해서 
                Step1_word2.gameObject.SetActive(true);
                Step1_word1.text = study.text1[study.nowCount];
                Step1_word2.text = study.text2[study.nowCount];
                string[] answers = study.text4[study.nowCount].Split(new char[] { '|' });
                for (int i = 0; i < answers.Length; i++)
                {
                    if (!answers[i].Equals(string.Empty))
                    {
                        GameObject Answer = Instantiate(Step1_Button_Object);
                        Answer.transform.FindChild("Text").GetComponent<Text>().text = answers[i];
                        Answer.transform.SetParent(Step1_panel1.transform);
                    }
                }
            }
        }
        else
        {
            Debug.Log("오답노트");
            if (study.text5[study.nowCount].Equals("V"))//vocabulary 보기
            {
                Step1_word1.text = study.text1[study.nowCount]; //단어 표시
                string[] answers = study.text4[study.nowCount].Split(new char[] { '|' }); //text4 "|" 기준으로 쪼개지는 배열
                for (int i = 0; i < answers.Length; i++)
                {
                    if (!answers[i].Equals(string.Empty))
                    {
                        GameObject Answer = Instantiate(Step1_Button_Object);
                        Answer.transform.FindChild("Text").GetComponent<Text>().text = answers[i];    //쪼개진 보기들
                        Answer.transform.SetParent(Step1_panel1.transform);                       //보기들이 위치해있을 판넬
                    }
                }
            }
            else if (study.text5[study.nowCount].Equals("L"))//Listening 보기
            {
                Step1_audio1.SetActive(true);   //소리파일을 듣기 위해 오디오 소스 켜줌
                Step1_word1.text = study.text1[study.nowCount]; //단어 표시
                StartCoroutine(GetComponent<StudyManager>().Sound1(study.snd1[study.nowCount], Step1_audio1.GetComponent<AudioSource>()));   //소리 나오는 코루틴 3번째 매개변수 오디오 소스
                string[] answers = study.text4[study.nowCount].Split(new char[] { '|' });
                for (int i = 0; i < answers.Length; i++)
                {
                    if (!answers[i].Equals(string.Empty))
                    {
                        GameObject Answer = Instantiate(Step1_Button_Object);
                        Answer.transform.FindChild("Text").GetComponent<Text>().text = answers[i];
                        Answer.transform.SetParent(Step1_panel1.transform);
                    }
                }
            }
            else if (study.text5[study.nowCount].Equals("W"))//Writing 보기
            {
                Step1_audio1.SetActive(false);  //스피킹이랑, 라이팅 파일에서는 text로 스피킹,라이팅 문장자체를 보여주서야 해서 
                Step1_word2.gameObject.SetActive(true);
                Step1_word1.text = study.text1[study.nowCount];
                Step1_word2.text = study.text2[study.nowCount];
                string[] answers = study.text4[study.nowCount].Split(new char[] { '|' });
                for (int i = 0; i < answers.Length; i++)
                {
                    if (!answers[i].Equals(string.Empty))
                    {
                        GameObject Answer = Instantiate(Step1_Button_Object);
                        Answer.transform.FindChild("Text").GetComponent<Text>().text = answers[i];
                        Answer.transform.SetParent(Step1_panel1.transform);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Grades a clicked choice against text3 with all spaces removed from both, so "ice cream"
    /// matches "icecream" while case still matters. The matching clip plays and Next is invoked
    /// after that clip's length, so the next item appears when the sound ends.
    /// </summary>
    public void stepOneCheck(string text)   //버튼에 OnClick 눌려서 들어옴
    {
        if (check != null) return;  //채점 표시가 남아 있는 동안은 다시 채점하지 않음

        if (study.text3[study.nowCount].Replace(" ", string.Empty).Equals(text.Replace(" ", string.Empty))) //정답이랑 비교해서 같은지체크
        {
            transform.GetComponent<AudioSource>().clip = correct;
            transform.GetComponent<AudioSource>().Play();           //사운드 플레이

            check = Instantiate(Resources.Load("Prefab/Correct1")) as GameObject;
            score += "1|";
        }
        else
        {
            transform.GetComponent<AudioSource>().clip = wrong;
            transform.GetComponent<AudioSource>().Play();

            check = Instantiate(Resources.Load("Prefab/Incorrect1")) as GameObject;
            score += "0|";
        }

        check.transform.SetParent(GameObject.Find("Canvas").transform.FindChild("Step1"));
        check.transform.localScale = new Vector3(1f, 1f, 0.0f);

        Invoke("Next", transform.GetComponent<AudioSource>().clip.length);  //카운트하는거 1 올림 + 
    }

    void stepTwo(float delay)
    {
        
    }

    /// <summary>
    /// Advances or finishes. Before redrawing it destroys the mark and every Transform under
    /// Step1_panel1 except those named Panel1; GetComponentsInChildren includes the panel's own
    /// Transform, so that name keeps the panel. At the end the trailing pipe is cut, "1|0|1|"
    /// becoming "1|0|1", which requires at least one recorded answer. reviewCheck 1 sends
    /// ScoreStart, any other value ScoreReview; the last mark is kept, so later clicks are ignored.
    /// </summary>
    void Next()
    {
        study.nowCount++;

        if (study.nowCount < study.totalCount)      //프로그래스바를 0/10부터 시작해서 여기서 10/10이됬을때 다끝나게 (문제 끝나면 팝업창 띄워야 하니까)
        {
            switch (Common.nowStep)
            {
                case "Step1":
                    Destroy(check);
                    Transform[] objs = Step1_panel1.GetComponentsInChildren<Transform>();
                    foreach (Transform obj in objs)
                    {
                        if (obj.name != "Panel1")
                        {
                            Destroy(obj.gameObject);
                        }
                    }
                    stepOne(1);
                    break;
                case "Step2":
                    Destroy(check);
                    stepTwo(1f);
                    break;
            }
        }
        else
        {
            if (Common.reviewCheck == 1)
            {
                score = score.Substring(0, score.Length - 1);
                SendMessage("ScoreStart", score);
            }
            else
            {
                score = score.Substring(0, score.Length - 1);
                SendMessage("ScoreReview", score);
            }

        }
    }
}
