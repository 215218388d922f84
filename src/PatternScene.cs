/*
 * Opens study content when a panel is clicked. SceneChange decides by the clicked object's name. A
 * past-day panel builds a scrollable list of that day's results from Common.book. The
 * current-study panel or the continue button asks the server for the member's next content and
 * loads the matching scene. List rows carry pattern, step and StudyResultID in children 2, 3 and
 * 4, which PatternStart reads back when a row is pressed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using Ricimi;
using LitJson;
using UnityEngine.Networking;

public class PatternScene : MonoBehaviour
{
    private string patternName;
    private string stepName;

    private void Start()
    {
        // getCompletePattern relies on a PopupOpener on this object; it is added here and given
        // its prefab later.
        gameObject.AddComponent<PopupOpener>();
    }

    public void SceneChange() // 이전학습 패널와, 현재학습 판넬을 판단하여 다른 작용을 함.
    {
        // The day number comes from child 3's text; Convert.ToInt32 throws FormatException if that
        // text is not a number.
        if (name.Equals("PastLevel(Clone)")) { // 이전학습 패널
            getCompletePattern(Convert.ToInt32(transform.GetChild(3).GetComponent<Text>().text));
            Common.reviewCheck = 0;
        }

        else if (name.Equals("Level") || name.Equals("ContinueButton")) { // 현재 학습 판넬
            Common.wrongNote = 0;
            StartCoroutine(getNowPattern("http://www.studyserver.example/app/get_content.php?MemberID=" + PlayerPrefs.GetString("MemberID")));
            // reviewCheck is 0 for a past day and 1 for current study; here it is set right after
            // the request starts, before any response.
            Common.reviewCheck = 1;
        }
        else {
            Debug.Log(name);
        }

    }
    
    // resistance 학습팝업 페이지
    private void getCompletePattern(int day) // 클릭한 object의 parent day숫자
    {
        // Day에서 넘어온 Day 정보를 바탕으로 하여 Prefabs 폴더에 있는 ListPop팝업 오브젝트를 업로드 함.
        gameObject.GetComponent<PopupOpener>().popupPrefab = Resources.Load("Prefab/PatternList") as GameObject;
        gameObject.GetComponent<PopupOpener>().OpenPopup();

        Debug.Log(Common.book);
        Debug.Log(Common.book["Days"][day - 1]["StudyResults"].Count);

        // A DayID divisible by 5, for example 10, gets a fixed two-row test list instead of one
        // row per result.
        if (Convert.ToInt16(Common.book["Days"][day - 1]["DayID"].ToString()) % 5 == 0) {

            for (int i = 0; i < 2; i++) {
                // Resources에서 원하는 Prefab을 원하는 위치로 업로드한다(Button)
                GameObject pl = Instantiate(Resources.Load("Prefab/PatternListSub") as GameObject);

                // Both rows use the first StudyResult's ID; only the step text tells full retry
                // and wrong-only apart, and PatternStart checks that text.
                patternName = "Test";
                if (i == 0) {
                    stepName = "전체 다시 풀기";
                }
                else {
                    stepName = "오답만 풀기";
                }
                pl.transform.GetChild(2).GetComponent<Text>().text = patternName;
                pl.transform.GetChild(3).GetComponent<Text>().text = stepName;
                pl.transform.GetChild(4).GetComponent<Text>().text = Common.book["Days"][day - 1]["StudyResults"][0]["StudyResultID"].ToString();

                // pl의 Setparent를 PatternList(Clone)의 ScrollView의 Content로 변경한다.
                pl.transform.SetParent(GameObject.Find("PatternList(Clone)").transform.FindChild("ScrollView").FindChild("Content"));
            }
        }
        else {
            // Resources에서 원하는 Prefab을 원하는 위치로 업로드한다(Button)
            // 클릭한 Button구조를 동일하게 함으로서, PatternList(Clone)에 리스트 갯수만큼 복사한다.
            for (int i = 0; i < Common.book["Days"][day - 1]["StudyResults"].Count; i++) {
                // One row is made per entry in StudyResults; day is 1-based, so day 3 reads
                // Days[2].
                GameObject pl = Instantiate(Resources.Load("Prefab/PatternListSub") as GameObject);

                // patternName and stepName are fields, so a SectionID or StepID outside the cases
                // keeps the value from the previous row.
                switch (Common.book["Days"][day - 1]["StudyResults"][i]["SectionID"].ToString()) { // unity에서 인식할 수 있는 코드로 파싱
                    case "1":
                        patternName = "Vocabulary";
                        break;
                    case "2":
                        patternName = "Listening";
                        break;
                    case "3":
                        patternName = "Speaking";
                        break;
                    case "4":
                        patternName = "Writing";
                        break;
                    case "5":
                        patternName = "Test";
                        break;
                }
                switch (Common.book["Days"][day - 1]["StudyResults"][i]["StepID"].ToString()) { // unity에서 인식할 수 있는 코드로 파싱
                    case "1":
                        stepName = "Step1";
                        break;
                    case "2":
                        stepName = "Step2";
                        break;
                }
                // Children 2, 3 and 4 of the row hold pattern, step and StudyResultID;
                // PatternStart.PatternMove reads them by the same indices.
                pl.transform.GetChild(2).GetComponent<Text>().text = patternName;
                pl.transform.GetChild(3).GetComponent<Text>().text = stepName;
                pl.transform.GetChild(4).GetComponent<Text>().text = Common.book["Days"][day - 1]["StudyResults"][i]["StudyResultID"].ToString();

                // pl의 Setparent를 PatternList(Clone)의 ScrollView의 Content로 변경한다.
                pl.transform.SetParent(GameObject.Find("PatternList(Clone)").transform.FindChild("ScrollView").FindChild("Content"));
            }
        }
    }

    // 현재 진행중인 학습 페이지
    public IEnumerator getNowPattern(string url)
    {
        Debug.Log("로딩시작");
        WWW www = new WWW(url);
        yield return www;
        Debug.Log("로딩끝");

        if (www.error == null) {
            JsonData pattern = JsonMapper.ToObject(www.text);
            Debug.Log("Loaded following JSON string" + www.text);
            if (pattern["ErrNum"].ToString().Equals("0")) {

                // StepID "1" gives Step1, and every other value gives Step2.
                Common.nowStep = pattern["StepID"].ToString() == "1" ? "Step1" : "Step2";

                // Each known SectionID sets Common.nowPattern and loads the scene of the same
                // name; an unknown SectionID loads nothing and shows no message.
                switch (pattern["SectionID"].ToString()) { // unity에서 인식할 수 있는 코드로 파싱
                    case "1":
                        Common.nowPattern = "Vocabulary";
                        Ricimi.Transition.LoadLevel("Vocabulary", 1.0f, Color.black);
                        break;
                    case "2":
                        Common.nowPattern = "Listening";
                        Ricimi.Transition.LoadLevel("Listening", 1.0f, Color.black);
                        break;
                    case "3":
                        Common.nowPattern = "Speaking";
                        Ricimi.Transition.LoadLevel("Speaking", 1.0f, Color.black);
                        break;
                    case "4":
                        Common.nowPattern = "Writing";
                        Ricimi.Transition.LoadLevel("Writing", 1.0f, Color.black);
                        break;
                    case "5":
                        Common.nowPattern = "Test";
                        Ricimi.Transition.LoadLevel("Test", 1.0f, Color.black);
                        break;
                }
            }
            else {
                // Server errors show ErrMsg and network errors show a fixed message, both through
                // the Canvas's PopupOpener rather than this object's.
                GameObject.Find("Canvas").GetComponent<PopupOpener>().popupPrefab.transform.FindChild("InfoText").GetComponent<Text>().text = pattern["ErrMsg"].ToString();
                GameObject.Find("Canvas").GetComponent<PopupOpener>().OpenPopup();
            }
        }
        else {
            GameObject.Find("Canvas").GetComponent<PopupOpener>().popupPrefab.transform.FindChild("InfoText").GetComponent<Text>().text = "통신 에러";
            GameObject.Find("Canvas").GetComponent<PopupOpener>().OpenPopup();
            Debug.Log("ERROR: " + www.error);
        }
    }
}
