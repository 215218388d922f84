/*
 * Runs a two-step vocabulary drill over the item lists held by the StudyManager on the same
 * object, using study.nowCount as the index of the current item. Step1 is a timed chain of Invoke
 * calls and audio coroutines: it shows the image, plays the sound, shows the word and plays the
 * sound twice more, then scores the item and moves on. Step2 shows the item's pattern one
 * character per cell and lets the learner fill the '_' cells from option buttons, with three lives
 * per item. Next either rebuilds the active step for the following item or sends the collected
 * score string once every item is done.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Vocabulary : MonoBehaviour
{
    /// <summary>
    /// Set in StepReady and read by every other method, so StepReady must run before anything else
    /// here.
    /// </summary>
    private StudyManager study;

    /// <summary>
    /// Collects "1|" or "0|" per item; it starts null, and C# string concatenation treats null as
    /// empty, so the first append gives just "1|".
    /// </summary>
    private string score;

    //step1
    public Text Step1_word1;
    public Image Step1_image1;
    public AudioSource Step1_audio1;

    //step2
    public GameObject Step2_panel1;
    public GameObject Step2_panel2;
    public Text Step2_word1;
    public AudioSource Step2_audio1;

    /// <summary>
    /// Correct or incorrect mark for the last judged answer; Incorrect or Next destroys it.
    /// </summary>
    private GameObject check;
    /// <summary>
    /// One-based number of the pick now being made within the current Step2 item; stepTwo and
    /// Incorrect reset it to 1.
    /// </summary>
    private int _count = 0;
    private string userAnswer;
    /// <summary>
    /// The current item's text1 pattern, kept so Incorrect can rebuild the cells without reading
    /// the item again.
    /// </summary>
    private string _quiz1;

    /// <summary>
    /// Resets the item index, records the step in Common.nowStep for Next, and starts the first
    /// item; the child named step must exist under this object.
    /// </summary>
    private void StepReady(string step)
    {
        study = GetComponent<StudyManager>();
        study.nowCount = 0;
        Common.nowStep = step;
        study.totalCount = study.count;

        transform.FindChild(step).gameObject.SetActive(true);

        switch (step)
        {
            case "Step1":
                // Alpha 0 hides the image until Images1 sets the sprite.
                Step1_image1.color = new Color(255, 255, 255, 0);
                Invoke("Images1", study.delays[0]);
                break;

            case "Step2":
                stepTwo(1);
                break;
        }
    }



    /// <summary>
    /// Loads and plays one sound, then num picks the next link of the Step1 chain: 1 schedules
    /// Word1, 2 schedules ESound1, 3 scores the item and schedules Next, each after the clip's
    /// length plus that stage's delay.
    /// </summary>
    IEnumerator Sound1(string url, AudioSource audio, int num)
    {
        // The request URL becomes the original string followed by whatever soundUrl returns for
        // it.
        url += study.soundUrl(url);
        WWW www = new WWW(url);
        // Waits for the download to finish so audioClip is ready before it is played.
        yield return www;


        audio.clip = www.audioClip;
        audio.Play();

        switch (num)
        {
            case 1:
                Invoke("Word1", audio.clip.length + study.delays[2]);
                break;
            case 2:
                Invoke("ESound1", audio.clip.length + study.delays[4]);
                break;
            case 3:
                score += "1|";
                Invoke("Next", audio.clip.length + study.delays[5]);
                break;
        }
    }



    /// <summary>
    /// First link of the Step1 chain for the current item; it updates the progress display before
    /// the image appears.
    /// </summary>
    void Images1()
    {
        GetComponent<StudyManager>().Progress(study.totalCount, study.nowCount);
        Step1_image1.color = new Color(255, 255, 255, 255);
        Step1_image1.sprite = study.image1[study.nowCount];

        Invoke("Sound1", study.delays[1]);
    }

    void Sound1()
    {
        StartCoroutine(Sound1(study.snd1[study.nowCount], Step1_audio1, 1));
    }

    /// <summary>
    /// Shows the word after the first playback, then schedules the second playback.
    /// </summary>
    void Word1()
    {
        Step1_word1.text = study.text1[study.nowCount];

        Invoke("Sound2", study.delays[3]);
    }

    void Sound2()
    {
        StartCoroutine(Sound1(study.snd1[study.nowCount], Step1_audio1, 2));
    }

    void ESound1()
    {
        StartCoroutine(Sound1(study.snd1[study.nowCount], Step1_audio1, 3));
    }


    /// <summary>
    /// Restores three lives, shows text2 as the prompt, and builds one cell per character of text1
    /// and one option button per '|'-separated entry of text3; for example, text3 "a|b|c" gives
    /// three buttons.
    /// </summary>
    void stepTwo(float delay)
    {
        study.lifeCount = 3;

        for (int count = 1; count < 4; count++)
        {
            // The life images are children named "1", "2" and "3" under CommonCanvas/Life.
            GameObject.Find("CommonCanvas").transform.FindChild("Life").FindChild(count + "").GetComponent<Image>().color = new Color(255, 255, 255, 255);
        }

        GetComponent<StudyManager>().Progress(study.totalCount, study.nowCount);
        Step2_word1.text = study.text2[study.nowCount];
        _quiz1 = study.text1[study.nowCount];

        string[] quiz2 = study.text3[study.nowCount].Split('|');
        _count = 1;
        userAnswer = string.Empty;

        for (int i = 0; i < _quiz1.Length; i++)
        {
            GameObject add_word;
            add_word = Instantiate(Resources.Load("Prefab/wordcloud")) as GameObject;
            add_word.transform.FindChild("Text").GetComponent<Text>().text = _quiz1[i].ToString();

            if (_quiz1[i] == '_')
            {
                add_word.transform.FindChild("Text").GetComponent<Text>().color = new Color(255, 255, 0);
            }

            // Cells are named by their index so Check can walk them left to right with FindChild.
            add_word.name = i + "";
            add_word.transform.SetParent(Step2_panel1.transform);
        }


        for (int j = 0; j < quiz2.Length; j++)
        {
            GameObject add_word;
            add_word = Instantiate(Resources.Load("Prefab/wordbutton1")) as GameObject;
            add_word.transform.FindChild("Text").GetComponent<Text>().text = quiz2[j];
            add_word.transform.SetParent(Step2_panel2.transform);
        }
    }

    /// <summary>
    /// Adds one picked piece to the answer and writes it into the leftmost cell still showing "_".
    /// </summary>
    void Check(string word)
    {
        userAnswer += word;

        for (int i = 0; i < Step2_panel1.transform.childCount; i++)
        {
            if (Step2_panel1.transform.FindChild(i + "").FindChild("Text").GetComponent<Text>().text.Equals("_"))
            {
                Step2_panel1.transform.FindChild(i + "").FindChild("Text").GetComponent<Text>().text = word;
                break;
            }
        }

        // Judging waits until the number of picks equals text4's character count; for text4 "ab",
        // the first pick only moves _count from 1 to 2, and the second pick is judged.
        if (_count == study.text4[study.nowCount].Length)
        {
            // The comparison uses the trimmed text4 while the pick count above uses its untrimmed
            // length.
            if (study.text4[study.nowCount].Trim().Equals(userAnswer))
            {
                check = Instantiate(Resources.Load("Prefab/Correct1")) as GameObject;
                study.EffectSounds(study.lifeCount);
                score += "1|";
                Invoke("Next", 1f);
            }
            else
            {
                check = Instantiate(Resources.Load("Prefab/Incorrect1")) as GameObject;
                study.lifeCount--;

                // Hides the image named after the lost life: going from 3 to 2 lives hides "3".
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

                // At zero lives the item scores 0, its sound is played once, and the drill moves
                // on after 1.5 seconds.
                if (study.lifeCount <= 0)
                {
                    score += "0|";
                    StartCoroutine(GetComponent<StudyManager>().Sound1(study.snd1[study.nowCount], Step2_audio1));
                    Invoke("Next", 1.5f);
                }
                else
                {
                    Invoke("Incorrect", 1f);
                }
            }

            // The mark is placed under Canvas/Step2 with a unit scale.
            check.transform.SetParent(GameObject.Find("Canvas").transform.FindChild("Step2"));
            check.transform.localScale = new Vector3(1f, 1f, 0f);
        }
        else
        {
            _count++;
        }
    }

    /// <summary>
    /// Clears the attempt and rebuilds the pattern cells; the option buttons in Step2_panel2 stay,
    /// so the learner picks again from the same options.
    /// </summary>
    void Incorrect()
    {
        _count = 1;
        userAnswer = string.Empty;

        Destroy(check);

        // GetComponentsInChildren also returns the panel's own Transform, which is why the loop
        // skips the object named "Panel1".
        Transform[] answerDes = Step2_panel1.GetComponentsInChildren<Transform>();

        foreach (Transform child in answerDes)
        {
            if (child.name != "Panel1")
            {
                Destroy(child.gameObject);
            }
        }

        for (int i = 0; i < _quiz1.Length; i++)
        {
            GameObject add_word;
            add_word = Instantiate(Resources.Load("Prefab/wordcloud")) as GameObject;
            add_word.transform.FindChild("Text").GetComponent<Text>().text = _quiz1[i].ToString();

            if (_quiz1[i] == '_')
            {
                add_word.transform.FindChild("Text").GetComponent<Text>().color = new Color(255, 255, 0);
            }

            add_word.name = i + "";
            add_word.transform.SetParent(Step2_panel1.transform);
        }
    }

    /// <summary>
    /// Advances to the next item, or, when nowCount reaches totalCount, finishes the step and sends
    /// the score.
    /// </summary>
    void Next()
    {
        study.nowCount++;

        if (study.nowCount < study.totalCount)
        {
            switch (Common.nowStep)
            {
                case "Step1":
                    Step1_image1.color = new Color(255, 255, 255, 0);
                    Step1_word1.text = string.Empty;
                    Invoke("Images1", study.delays[0]);
                    break;

                case "Step2":
                    Destroy(check);
                    // Both panels are emptied, skipping the panel objects themselves, before
                    // stepTwo builds fresh cells and buttons.
                    Transform[] answerDes1 = Step2_panel1.GetComponentsInChildren<Transform>();
                    Transform[] word2 = Step2_panel2.GetComponentsInChildren<Transform>();

                    foreach (Transform child in answerDes1)
                    {
                        if (child.name != "Panel1")
                        {
                            Destroy(child.gameObject);
                        }
                    }

                    foreach (Transform child in word2)
                    {
                        if (child.name != "Panel2")
                        {
                            Destroy(child.gameObject);
                        }
                    }

                    stepTwo(1);
                    break;
            }
        }
        else
        {
            if (Common.reviewCheck == 1)
            {
                // Drops the trailing separator, for example "1|0|1|" becomes "1|0|1", before the
                // score is sent by message to this object's components.
                score = score.Substring(0, (score.Length - 1));
                SendMessage("ScoreStart", score);
            }
            else
            {
                score = score.Substring(0, (score.Length - 1));
                SendMessage("ScoreReview", score);
            }
        }
    }
}
