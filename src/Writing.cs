/*
 * Runs a two-step writing drill over the item lists of the StudyManager on the same object,
 * indexed by study.nowCount. In Step1 the learner hears the item and builds an answer from quiz
 * buttons, and stepOneCheck compares Step1_word1 with text2 while ignoring spaces. In Step2 the
 * learner picks one of the answer buttons, and stepTwoCheck compares the pick with text2 exactly.
 * Each item allows three lives: a wrong answer removes one life image, and the item ends on a
 * correct answer or at zero lives. Next then starts the next item or sends the '|'-joined score
 * string.
 */
using UnityEngine;
using UnityEngine.UI;
public class Writing : MonoBehaviour
{
    /// <summary>
    /// Set in StepReady and used by every other method, so StepReady must run first.
    /// </summary>
    private StudyManager study;

    /// <summary>
    /// Holds "1|" or "0|" per item; null at first, and C# concatenation treats null as empty.
    /// </summary>
    private string score;

    //step1
    public Text Step1_word1;
    public GameObject Step1_panel1;
    public AudioSource Step1_audio1;


    //step2
    public Text Step2_word1;
    public Text[] Step2_word2 = new Text[3];
    public GameObject Step2_panel1;
    public GameObject Step2_Button_Object;

    /// <summary>
    /// Correct or incorrect mark for the last judged answer; stepTwoCheck ignores picks while it is
    /// set.
    /// </summary>
    private GameObject check;
    /// <summary>
    /// Counts stepOneCheck calls whose argument is not 1; stepOne and Incorrect reset it to 1.
    /// </summary>
    private int _count = 0;

    /// <summary>
    /// Records the step for Next, shows that step's panel and the Life display, hides the other
    /// step's panel, and starts the first item.
    /// </summary>
    void StepReady(string step)
    {
        study = GetComponent<StudyManager>();
        study.nowCount = 0;
        Common.nowStep = step;
        study.totalCount = study.count;

        transform.FindChild(step).gameObject.SetActive(true);
        GameObject.Find("CommonCanvas").transform.FindChild("Life").gameObject.SetActive(true);

        switch (step)
        {
            case "Step1":
                transform.FindChild("Step2").gameObject.SetActive(false);
                stepOne(1);
                break;

            case "Step2":
                transform.FindChild("Step1").gameObject.SetActive(false);
                stepTwo(1);
                break;
        }
    }

    //Step1
    void stepOne(float delay)
    {
        // Plays the item's sound, resets lives and the step's counter, clears the built answer,
        // and lays out one QuizBtn-tagged button per '|'-separated entry of text1.
        StartCoroutine(GetComponent<StudyManager>().Sound1(study.snd1[study.nowCount], Step1_audio1));
        study.lifeCount = 3;
        _count = 1;

        for (int count = 1; count < 4; count++)
        {
            GameObject.Find("CommonCanvas").transform.FindChild("Life").FindChild(count + "").GetComponent<Image>().color = new Color(255, 255, 255, 255);
        }

        GetComponent<StudyManager>().Progress(study.totalCount, study.nowCount);
        Step1_word1.text = string.Empty;

        // FindGameObjectWithTag returns a single object, so this removes one QuizBtn-tagged
        // button.
        Destroy(GameObject.FindGameObjectWithTag("QuizBtn"));

        string[] quiz = study.text1[study.nowCount].Split('|');

        for (int i = 0; i < quiz.Length; i++)
        {
            GameObject C_insert;
            C_insert = Instantiate(Resources.Load("Prefab/QuizBtn")) as GameObject;
            C_insert.transform.FindChild("Text").GetComponent<Text>().text = quiz[i];
            C_insert.tag = "QuizBtn";
            C_insert.transform.SetParent(Step1_panel1.transform);
        }
    }

    //Step1 Check
    public void stepOneCheck(int count)
    {
        // The answer is judged only when the argument is 1; any other value just increments
        // _count.
        if (count == 1)
        {
            if (Step1_word1.text.Replace(" ", string.Empty).Equals(study.text2[study.nowCount].Replace(" ", string.Empty)))
            {
                check = Instantiate(Resources.Load("Prefab/Correct1")) as GameObject;
                study.EffectSounds(study.lifeCount);
                score += "1|";
                Invoke("Next", 1f);
            }
            else
            {
                check = Instantiate(Resources.Load("Prefab/Incorrect1")) as GameObject;
                // Going from 3 to 2 lives hides the image named "3", and so on down to "1"; the
                // sound with argument 4 plays only while lives remain.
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

                if (study.lifeCount <= 0)
                {
                    score += "0|";
                    Invoke("Next", 1f);
                }
                else
                {
                    Invoke("Incorrect", 1f);
                }
            }

            check.transform.SetParent(GameObject.Find("Canvas").transform.FindChild("Step1"));
            check.transform.localScale = new Vector3(1f, 1f, 0f);
        }
        else
        {
            _count++;
        }
    }

    /// <summary>
    /// Replays the item's sound, clears the built answer and lays out the quiz buttons again for
    /// another try.
    /// </summary>
    void Incorrect()
    {
        StartCoroutine(GetComponent<StudyManager>().Sound1(study.snd1[study.nowCount], Step1_audio1));
        _count = 1;

        Destroy(check);
        Step1_word1.text = string.Empty;

        string[] quiz = study.text1[study.nowCount].Split('|');

        GameObject C_insert = Resources.Load("Prefab/QuizBtn") as GameObject;

        for (int i = 0; i < quiz.Length; i++)
        {
            GameObject button = Instantiate(C_insert);
            button.transform.SetParent(Step1_panel1.transform);
            // Buttons are spaced 400 units apart from right to left: i = 0 gives x = 400, i = 1
            // gives x = 0, i = 2 gives x = -400, all at y = 50.
            button.transform.localPosition = new Vector3((i * -400f) + 400, 50f);
            button.transform.FindChild("Text").GetComponent<Text>().text = quiz[i];
            button.tag = "QuizBtn";
        }
    }

    //Step2
    void stepTwo(float delay)
    {
        study.lifeCount = 3;

        for (int count = 1; count < 4; count++)
        {
            GameObject.Find("CommonCanvas").transform.FindChild("Life").FindChild(count + "").GetComponent<Image>().color = new Color(255, 255, 255, 255);
        }

        GetComponent<StudyManager>().Progress(study.totalCount, study.nowCount);
        Step2_word1.text = study.text1[study.nowCount];

        string[] answers = study.text3[study.nowCount].Split('|');

        for (int i = 0; i < answers.Length; i++)
        {
            // Empty entries are skipped, so "a|b|" splits into three entries but gives only two
            // buttons.
            if (!answers[i].Equals(string.Empty))
            {
                GameObject button = Instantiate(Step2_Button_Object);
                button.transform.FindChild("Text").GetComponent<Text>().text = answers[i];
                button.transform.SetParent(Step2_panel1.transform);
            }
        }
    }

    //Step2 Check
    public void stepTwoCheck(string text)
    {
        // While the last pick's mark is still shown, another pick is not judged.
        if (check != null) return;

        // The pick must match text2 exactly, including spaces and case.
        if (study.text2[study.nowCount].Equals(text))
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

            // At zero lives the item scores 0 and moves on; otherwise Incorrect2 removes the mark
            // after one second.
            if (study.lifeCount <= 0)
            {
                score += "0|";
                Invoke("Next", 1f);
            }
            else
            {
                Invoke("Incorrect2", 1f);
            }
        }

        check.transform.SetParent(GameObject.Find("Canvas").transform.FindChild("Step2"));
        check.transform.localScale = new Vector3(1f, 1f, 0f);
    }

    /// <summary>
    /// Destroying the mark makes check compare equal to null through Unity's overloaded equality,
    /// so stepTwoCheck judges picks again.
    /// </summary>
    void Incorrect2()
    {
        Destroy(check);
    }

    /// <summary>
    /// Advances to the next item and rebuilds the active step, or, after the last item, finishes
    /// the step.
    /// </summary>
    void Next()
    {
        study.nowCount++;

        if (study.nowCount < study.totalCount)
        {
            switch (Common.nowStep)
            {
                case "Step1":
                    Destroy(check);
                    stepOne(1);
                    break;

                case "Step2":
                    Destroy(check);
                    // GetComponentsInChildren includes the panel itself, which is spared by the
                    // name check "Panel".
                    Transform[] answerDes = Step2_panel1.GetComponentsInChildren<Transform>();

                    foreach (Transform child in answerDes)
                    {
                        if (child.name != "Panel")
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
                // Drops the trailing '|' so "1|0|" becomes "1|0"; the message name depends on
                // Common.reviewCheck.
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
