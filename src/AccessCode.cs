using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Ricimi;

//시작페이지에 있는 학습코드입력 버튼관련
public class AccessCode : MonoBehaviour {

	public InputField Access;
	public Text Warning;

    //학습코드 입력 버튼을 누르면 실행되는 펑션
    public void viewAssecCode()
    {
        //회원아이디에 기록이없으면
        if (PlayerPrefs.GetString("MemberID").Equals(string.Empty))
        {

            //경고창을 띄운다
            GameObject.Find("PlayButton").GetComponent<PopupOpener>().popupPrefab.transform.FindChild("InfoText").GetComponent<Text>().text = "로그인을 해주세요~";
            // The message is written into the popup prefab before it opens, so the opened copy
            // shows this text.
            GameObject.Find("PlayButton").GetComponent<PopupOpener>().OpenPopup();

        }
        else
        {
            //회원아이디가 있으면 학습코드 입력창을 띄운다
            this.gameObject.GetComponent<PopupOpener>().OpenPopup();
        }


    }

    //입력창에 텍스트가 비워져있지않으면 코루틴실행
    public void Check()
    {
        if (Access.text != string.Empty)
        {
            // Both the member ID and the typed code are URL-escaped, so spaces, & or = in them
            // cannot split the query string.
            string url = Common.ACCESSCODEURL + "?MemberID=" + WWW.EscapeURL(PlayerPrefs.GetString("MemberID")) + "&BookCode=" + WWW.EscapeURL(Access.text);
            StartCoroutine(getCode(url));
        }
        else
        {
            Warning.text = "코드를 입력하세요.";     //비워져있다면 경고창을 띄운다
        }
    }

    //학습코드를 체크하는 코루틴
    private IEnumerator getCode(string url)
    {
        Debug.Log("로딩시작");
        WWW www = new WWW(url);
        // Resumes only after the request finishes; on a network error nothing is shown to the
        // user, only logged.
        yield return www;
        Debug.Log("로딩끝");
        if (www.error == null)
        {
            Debug.Log(www.text);
            LitJson.JsonData code = LitJson.JsonMapper.ToObject(www.text);

            // The server reports success as ErrNum "0"; any other value is expected to come with
            // an ErrMsg to display.
            if (code["ErrNum"].ToString().Equals("0"))
            {
                //넘어온 코드 에러코드가 0이면 로그인 씬으로 이동
                Ricimi.Transition.LoadLevel("Login", 0, Color.black);
            }
            else
            {
                //넘어온 코드 에러코드가 0이 아니면 경고창 출력
                Warning.text = code["ErrMsg"].ToString();
            }
        }
        else
        {
            Debug.Log("ERROR: " + www.error);
        }
    }

}
