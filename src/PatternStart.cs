/*
 * Starts a review from a row built by PatternScene. It copies the row's StudyResultID, pattern and
 * step from the parent's children 4, 2 and 3 into Common, then loads the scene named by the
 * pattern. For a wrong-answers-only test it first asks the server whether any answer scored 0.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Ricimi;
using LitJson;

public class PatternStart : MonoBehaviour
{
    // 복습하기 버튼 시작 작용


    public void PatternMove()
    {
        Common.reviewInfo = transform.parent.GetChild(4).GetComponent<Text>().text;
        Common.nowPattern = transform.parent.GetChild(2).GetComponent<Text>().text;
        Common.wrongNote = 0;

        // Rows that are not tests use their step text directly; a test always starts at Step1.
        if (!Common.nowPattern.Equals("Test") ) {
            Common.nowStep = transform.parent.GetChild(3).GetComponent<Text>().text;
            Ricimi.Transition.LoadLevel(Common.nowPattern, 1.0f, Color.black);
        }
        else {
            Common.nowStep = "Step1";

            // Any step text other than the full-retry label counts as wrong-only; wrongNote is set
            // to 1 as soon as the request starts, before the answer arrives.
            if (!transform.parent.GetChild(3).GetComponent<Text>().text.Equals("전체 다시 풀기")) {
                StartCoroutine(getStudy());
                Common.wrongNote = 1;
            }
            else {
                Ricimi.Transition.LoadLevel(Common.nowPattern, 1.0f, Color.black);
            }
        }
    }

    IEnumerator getStudy()
    {
        bool _check = false;
        Debug.Log("로딩시작");
        WWWForm form = new WWWForm();
        // ReStudy and StudyResultID are sent as a form post, not in the URL.
        form.AddField("ReStudy", "1");
        form.AddField("StudyResultID", Common.reviewInfo);
        WWW www = new WWW("http://www.studyserver.example/app/get_content.php", form);

        yield return www;
        Debug.Log("로딩끝");

        if (www.error == null) {
            Debug.Log("Loaded following JSON string" + www.text);

            JsonData json = JsonMapper.ToObject(www.text);

            // The loop stops at the first score equal to "0"; for scores [1, 0, 1] it stops at
            // index 1 and the scene loads. With no zero, or an empty list, a popup says there are
            // no wrong answers.
            for (int i = 0; i < json["AnswerScores"].Count; i++) { // json에는 json데이터 하나하나가 들어감.
                if (json["AnswerScores"][i].ToString().Equals("0")) {
                    _check = true;
                    break;
                }
            }

            if (_check) {
                Ricimi.Transition.LoadLevel(Common.nowPattern, 1.0f, Color.black);
                Debug.Log("오답이 있습니다.");
            }
            else {
                GameObject.Find("Canvas").GetComponent<PopupOpener>().popupPrefab.transform.FindChild("InfoText").GetComponent<Text>().text = "오답이 없습니다.";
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
