/*
 * Runs one Speaking step as a chain of Invoke calls: StepReady resets the counters and shows the
 * step's panel, then Word1, Sound1, the download coroutine and Next follow in turn for each item.
 * The shared study.nowCount picks the item, Common.nowStep picks the Step1 or Step2 fields, and
 * the finished score goes on by SendMessage.
 */
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Speaking제목
/// 
/// 언어: C#
/// </summary>

public class Speaking : MonoBehaviour
{
    StudyManager study;
    /// <summary>
    /// Next adds one "1|" per item and drops the last bar at the end, so three items give "1|1|1".
    /// </summary>
    string score;

    public Text Step1_word1;
    public Text Step1_word2;
    public AudioSource Step1_audio1;

    public Text Step2_word1;
    public Text Step2_word2;
    public AudioSource Step2_audio1;

    private void StepReady(string step)
    {
        //기초셋팅값
        study = GetComponent<StudyManager>();
        study.nowCount = 0;
        Common.nowStep = step;
        study.totalCount = study.count;
        score = string.Empty;

        transform.FindChild(step).gameObject.SetActive(true);

        // Step2의 녹음 파일은 ScoreStart2가 올리는 폴더에 둔다
        if (step.Equals("Step2"))
            Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "Step2"));

        Invoke("Word1", study.delays[0]);
    }

    void Word1()
    {
        //문장 + 뜻 띄우기 + (진행률)
        GetComponent<StudyManager>().Progress(study.totalCount, study.nowCount);
        (Common.nowStep.Equals("Step1") ? Step1_word1 : Step2_word1).text = study.text1[study.nowCount];
        (Common.nowStep.Equals("Step1") ? Step1_word2 : Step2_word2).text = study.text2[study.nowCount];

        Invoke("Sound1", study.delays[1]);
    }

    void Sound1()
    {
        // Invoke can call only methods without parameters, so this wrapper starts the coroutine
        // with the current item's sound and the step's audio source.
        StartCoroutine(Sound1(study.snd1[study.nowCount], Common.nowStep.Equals("Step1") ? Step1_audio1 : Step2_audio1));
    }

    IEnumerator Sound1(string url, AudioSource audio)
    {
        url += study.soundUrl(url);
        WWW www = new WWW(url);
        yield return www;

        audio.clip = www.audioClip;
        audio.Play();

        // 듣고 따라 말할 시간: 소리 길이 + delays[2]
        Invoke("Next", audio.clip.length + study.delays[2]);
    }

    void Next()
    {
        score += "1|";  // 점수 배정
        study.nowCount++;
        if (study.nowCount < study.totalCount)
        {
            Invoke("Word1", study.delays[0]);
        }
        else
        {
            //다음 스텝의 시작스크립트로 넘김
            score = score.Substring(0, score.Length - 1);
            // Any reviewCheck other than 1 sends the score to ScoreReview. Only with 1 does the
            // step name choose between ScoreStart and ScoreStart2.
            if (Common.reviewCheck != 1)
                SendMessage("ScoreReview", score);
            else if (Common.nowStep.Equals("Step1"))
                SendMessage("ScoreStart", score);
            else
                SendMessage("ScoreStart2", score);
        }
    }
}
