/*
 * Runs two listening exercises through the StudyManager on the same object, indexing its lists by
 * study.nowCount. StepReady resets the counters and opens a step. Step1 is a timed chain of Invoke
 * calls that shows four texts while two recordings each play twice. Step2 shows a sentence with a
 * blank plus one choice button per option, and ListeningBtn reports the clicked choice through
 * SendMessage. Each item appends "1|" or "0|" to score, and Next starts the next item or sends the
 * score onward.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Listening제목
/// 
/// 언어: C#
/// </summary>

public class Listening : MonoBehaviour
{
    /// <summary>
    /// Set by StepReady, which must run before the other methods here.
    /// </summary>
    StudyManager study;
    /// <summary>
    /// Per-item results joined by '|', such as "1|0|1|".
    /// </summary>
    string score;

    public Text Step1_word1;
    public Text Step1_word2;
    public AudioSource Step1_audio1;
    public AudioSource Step1_audio2;

    public Text Step2_word1;
    public GameObject Step2_word2;
    public GameObject Step2_panel1;
    public AudioSource Step2_audio1;
    string nowAnswer;
    /// <summary>
    /// Grading marker on screen; while it is non-null, clicks are ignored.
    /// </summary>
    GameObject check;

    /*********************** 점수 측정용 . ***********************/
    private static Dictionary<string, int> scoreTableA;
    /*********************** 점수 측정용 . ***********************/
    private static Dictionary<string, int> scoreTableB;

    private void StepReady(string step)
    {
        //기초셋팅값
        study = GetComponent<StudyManager>();
        // totalCount takes study.count as this step's item total.
        study.nowCount = 0;
        Common.nowStep = step;
        study.totalCount = study.count;


        // The step panel is the child named like the step string; any other name only activates
        // that child.
        transform.FindChild(step).gameObject.SetActive(true);

        switch (step)
        {
            case "Step1":
                Invoke("Word1", study.delays[0]);
                break;
            case "Step2":
                stepTwo(1);
                break;
        }
    }

    /********************************** Step 1 ***********************************/
    IEnumerator Sound1(string url, AudioSource audio, int num)
    {
        // The result of study.soundUrl is appended to the URL before the download starts.
        url += study.soundUrl(url);
        WWW www = new WWW(url);
        yield return www;

        audio.clip = www.audioClip;
        audio.Play();

        // num names the finished Step1 stage, so the next stage waits the clip length plus
        // delays[2], [4], [6] or [8]; together with the Word methods, Step1 reads nine delay
        // entries.
        switch (num)
        {
            case 1:
                Invoke("Word2", audio.clip.length + study.delays[2]);
                break;
            case 2:
                Invoke("Word3", audio.clip.length + study.delays[4]);
                break;
            case 3:
                Invoke("Word4", audio.clip.length + study.delays[6]);
                break;
            case 4:
                score += "1|";  // 점수 배정
                Invoke("Next", audio.clip.length + study.delays[8]);
                break;
        }
    }

    void Word1()
    {
        //텍스트 띄우기 + (진행률)
        GetComponent<StudyManager>().Progress(study.totalCount, study.nowCount);
        Step1_word1.text = study.text1[study.nowCount];

        // Invoke by name calls the parameterless Sound1 overload; renaming it breaks these string
        // calls.
        Invoke("Sound1", study.delays[1]);
    }
    void Sound1()
    {
        StartCoroutine(Sound1(study.snd1[study.nowCount], Step1_audio1, 1));
    }

    void Word2()
    {
        //텍스트 띄우기
        Step1_word2.text = study.text2[study.nowCount];

        Invoke("Sound2", study.delays[3]);
    }
    void Sound2()
    {
        StartCoroutine(Sound1(study.snd2[study.nowCount], Step1_audio2, 2));
    }


    void Word3()
    {
        //텍스트 띄우기
        Step1_word1.text = study.text3[study.nowCount];

        Invoke("Sound3", study.delays[5]);
    }
    void Sound3()
    {
        StartCoroutine(Sound1(study.snd1[study.nowCount], Step1_audio1, 3));
    }

    void Word4()
    {
        //텍스트 띄우기
        Step1_word2.text = study.text4[study.nowCount];

        Invoke("Sound4", study.delays[7]);
    }
    void Sound4()
    {
        StartCoroutine(Sound1(study.snd2[study.nowCount], Step1_audio2, 4));
    }

    /********************************** Step 2 ***********************************/
    void stepTwo(float delay)
    {
        //생명3개 셋팅
        study.lifeCount = 3;
        // Shows life icons 1 to 3 by setting alpha to 255; wrong answers hide an icon with alpha
        // 0.
        for (int i = 1; i < 4; i++)
        {
            GameObject.Find("CommonCanvas").transform.FindChild("Life").FindChild(i.ToString()).GetComponent<Image>().color = new Color(255, 255, 255, 255);
        }

        //진행률 (진행률)
        GetComponent<StudyManager>().Progress(study.totalCount, study.nowCount);

        //정답 띄우기 + 선지 만들기
            //질문부
        string[] question = study.text2[study.nowCount].Split(Common.RESERVEDWORD);
        
        //첫번째 | 와 두번째 | 사이의 숫자만큼 빈칸만들기
        int wordStart = study.text1[study.nowCount].IndexOf(Common.RESERVEDWORD);
        // text1 marks the blank as |N|, where N is the width of the blank. For example, in "I |3|
        // you", wordStart is 2 and the first bar becomes "(", giving "I (3| you".
        study.text1[study.nowCount] = study.text1[study.nowCount].Remove(wordStart,1);
        study.text1[study.nowCount] = study.text1[study.nowCount].Insert(wordStart,"(");

        // The next bar, now at index 4, becomes ")", giving "I (3) you".
        int wordEnd = study.text1[study.nowCount].IndexOf(Common.RESERVEDWORD);
        study.text1[study.nowCount] = study.text1[study.nowCount].Remove(wordEnd,1);
        study.text1[study.nowCount] = study.text1[study.nowCount].Insert(wordEnd,")");

        // Substring(3, 1) reads "3"; a value that is not a number makes Convert.ToInt32 throw.
        int num = Convert.ToInt32(study.text1[study.nowCount].Substring(wordStart + 1, wordEnd - wordStart - 1));

        string blanks = string.Empty;
        for (int index = 0; index < num; index++)
            blanks += " ";

        // The digits become three spaces, giving "I (   ) you"; because text1 is rewritten in
        // place, each item can pass through here only once.
        study.text1[study.nowCount] = study.text1[study.nowCount].Remove(wordStart + 1, wordEnd - wordStart - 1);
        study.text1[study.nowCount] = study.text1[study.nowCount].Insert(wordStart + 1, blanks);

        Step2_word1.text = study.text1[study.nowCount];

        for (int index = 0; index < question.Length; index++)
        {
            GameObject p_Step2_word2 = Instantiate(Step2_word2);

            p_Step2_word2.transform.FindChild("Text").GetComponent<Text>().text = question[index];

            p_Step2_word2.transform.SetParent(Step2_panel1.transform);
        }
        nowAnswer = study.text3[study.nowCount];

        //음원
        StartCoroutine(GetComponent<StudyManager>().Sound1(study.snd1[study.nowCount], Step2_audio1));
    }

    //적은 선지에 맞는지 검사
    void Listening_Answer_Check(string clickAnswer)
    {
        if (check != null) return;  // 채점 표시가 남아 있는 동안은 다시 채점하지 않음

        if (nowAnswer.Equals(clickAnswer))
        {
            check = Instantiate(Resources.Load("Prefab/Correct1")) as GameObject; 
            // Passes the number of lives left; a wrong answer passes 4 instead.
            study.EffectSounds(study.lifeCount);  // 정답 그림 + 효과음
            score += "1|";  // 점수 배정
            Invoke("Next", study.EffectSound.clip.length);
        }
        else
        {
            check = Instantiate(Resources.Load("Prefab/Incorrect1")) as GameObject;
            // A miss hides the icon numbered lifeCount plus one, so going from 3 lives to 2 hides
            // icon 3; the last miss plays no sound.
            study.lifeCount--;
            switch (study.lifeCount)
            {
                case 2:
                    GameObject.Find("CommonCanvas").transform.FindChild("Life").FindChild("3").GetComponent<Image>().color = new Color(255, 255, 255, 0);
                    study.EffectSounds(4);
                    break;
                case 1:
                    GameObject.Find("CommonCanvas").transform.FindChild("Life").FindChild("2").GetComponent<Image>().color = new Color(255, 255, 255, 0);
                    study.EffectSounds(4);
                    break;
                case 0:
                    GameObject.Find("CommonCanvas").transform.FindChild("Life").FindChild("1").GetComponent<Image>().color = new Color(255, 255, 255, 0);
                    break;
            }

            // With no lives left the item scores 0. Otherwise, after one second, Incorrect removes
            // the marker and replays the sound while the same choices stay.
            if(study.lifeCount <= 0)
            {
                score += "0|";  // 점수 배정
                Invoke("Next", study.EffectSound.clip.length);
            }
            else
                Invoke("Incorrect", 1);   // 틀렸을 시 : 다시 발음 듣기 + 선지 다시 선택
        }

        // SetParent keeps the world transform by default, so the scale is reset after the move.
        check.transform.SetParent(GameObject.Find("Canvas").transform.FindChild("Step2"));
        check.transform.localScale = new Vector3(1, 1, 0);
    }

    void Incorrect()
    {
        Destroy(check);

        StartCoroutine(GetComponent<StudyManager>().Sound1(study.snd1[study.nowCount], Step2_audio1));
    }

    void Next()
    {
        // With totalCount 5, items 0 to 4 run, and the fifth call ends the step.
        study.nowCount++;
        if (study.nowCount < study.totalCount)
        {
            switch (Common.nowStep)
            {
                case "Step1":
                    Step1_word1.text = string.Empty;
                    Step1_word2.text = string.Empty;

                    Invoke("Word1", study.delays[0]);
                    break;

                case "Step2":
                    // GetComponentsInChildren also returns the panel itself and nested objects, so
                    // anything named "Panel" is kept.
                    Transform[] Childrens_step2_panel1 = Step2_panel1.GetComponentsInChildren<Transform>();
                    foreach (Transform child in Childrens_step2_panel1)
                    {
                        if (child.name != "Panel")
                            Destroy(child.gameObject);
                    }

                    // Once destroyed, check compares equal to null, so clicks are graded again.
                    Destroy(check);

                    stepTwo(1);
                    break;
            }
        }
        else
        {
            //다음 스텝의 시작스크립트로 넘김
            score = score.Substring(0, score.Length - 1);
            // The trailing '|' was just trimmed, so "1|0|1|" becomes "1|0|1"; reviewCheck 1 sends
            // the score to ScoreStart, and any other value sends it to ScoreReview.
            if(Common.reviewCheck == 1)
                SendMessage("ScoreStart", score);
            else
                SendMessage("ScoreReview", score);
        }
    }
}
