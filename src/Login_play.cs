/*
 * Logs a member in through a web service and keeps the session in PlayerPrefs. Check posts the id
 * and password, and getLogin stores MemberID, MemberName and CampusName on success. It then chains
 * nowBook, which loads the member's book list into Common and swaps the login button for the
 * logout button. Start restores that button state when the scene loads, and Play reads
 * Common.totalBook to decide whether to enter the Day scene. Logout clears the same three keys.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using UnityEngine.UI;
using Ricimi;
using LitJson;

public class Login : MonoBehaviour
{
    public InputField login;					// 로그인 id
    public InputField passwd;					// 로그인 passwd
    public Text warning;						// 경고메세지
    public GameObject loginButton;		// 로그인 버튼 오브젝트
    public GameObject logoutButton;		// 로그아웃 버튼 오브젝트

    public void Start()
    {
        // 아이디를 기억하고 있을시
        if (!PlayerPrefs.GetString("UserID").Equals(string.Empty) && GameObject.Find("LoginPopup(Clone)") != null) {
            // The remembered id is written into the popup's InputField only when the popup clone
            // already exists in the scene.
            GameObject.Find("LoginPopup(Clone)").transform.FindChild("TextfieldName").FindChild("InputField").GetComponent<InputField>().text = PlayerPrefs.GetString("UserID");
        }

        // 로그인을 유지하고 있을 경우
        if (!PlayerPrefs.GetString("MemberID").Equals(string.Empty) && Common.book == null) {
            // Saved MemberID but no book loaded yet: the button is reached through Canvas with
            // FindChild, because GameObject.Find does not return inactive objects.
            loginButton = GameObject.Find("Canvas").transform.FindChild("LoginButton").gameObject;
            loginButton.SetActive(true);
        }
        else if (!PlayerPrefs.GetString("MemberID").Equals(string.Empty)) {
            loginButton = GameObject.Find("LoginButton");
            logoutButton = GameObject.Find("Canvas").transform.FindChild("LogoutButton").gameObject;
            loginButton.SetActive(false);
            logoutButton.SetActive(true);
        }
    }

    // 로그인 버튼
    public void Check()
    {
        // 아이디 기억
        if (transform.parent.FindChild("CheckboxRemember").GetComponent<Toggle>().isOn) {
            // While the box is ticked the id is saved on every press; unticking deletes it, but
            // logout leaves it in place.
            PlayerPrefs.SetString("UserID", login.text);
        }
        else {
            PlayerPrefs.DeleteKey("UserID");
        }

        // 로그인 url변수
        if (login.text != string.Empty && passwd.text != string.Empty) {
            // 비밀번호가 url에 남지 않도록 form으로 보낸다
            string loginurl = "http://www.studyserver.example/app/set_login.php";
            WWWForm form = new WWWForm();
            form.AddField("MemberID", login.text);
            form.AddField("MemberPW", passwd.text);
            StartCoroutine(getLogin(loginurl, form));
        }
        else {
            // If either field is empty, no request is sent and only this warning is shown.
            warning.text = "아이디 혹은 비밀번호를 입력하세요.";
        }
    }

    // 로그인 ID
    IEnumerator getLogin(string url, WWWForm form)
    {
        WWW www = new WWW(url, form);
        yield return www;

        if (www.error == null) {
            Debug.Log(www.text);
            JsonData json = JsonMapper.ToObject(www.text);

            // ErrNum is compared as text; "0" means success, and any other value shows the
            // server's ErrMsg in the warning field.
            if (json["ErrNum"].ToString().Equals("0")) {
                transform.parent.GetComponent<Popup>().Close();
                // Start, Play and Logout read or clear these three keys.
                PlayerPrefs.SetString("MemberID", json["MemberID"].ToString());
                PlayerPrefs.SetString("MemberName", json["MemberName"].ToString());
                PlayerPrefs.SetString("CampusName", json["CampusName"].ToString());

                // 로그인 한 후, 바로 교재를 가져오기 위한 코드
                StartCoroutine(nowBook());
                // bookCheck is set here at once, before nowBook has finished downloading.
                Common.bookCheck = 1;
            }
            else {
                warning.text = json["ErrMsg"].ToString();
            }
        }
        else {
            // A network error is only logged, and the warning text stays unchanged.
            Debug.Log("ERROR: " + www.error);
        }
    }

    // 유저가 현재 진행중인 책 ID
    IEnumerator nowBook()
    {
        WWW www = new WWW("http://www.studyserver.example/app/get_result_list.php?MemberID=" + PlayerPrefs.GetString("MemberID"));
        Debug.Log("http://www.studyserver.example/app/get_result_list.php?MemberID=" + PlayerPrefs.GetString("MemberID"));
        yield return www;

        if (www.error == null) {
            JsonData book = JsonMapper.ToObject(www.text);
            // totalBook is stored before ErrNum is checked, so Play can later show the server's
            // ErrMsg.
            Common.totalBook = book;
            Debug.Log(www.text);
            if (book["ErrNum"].ToString().Equals("0")) {
                // The last entry of Books is taken as the current book; with three books, index 2
                // is used.
                Common.BookID = book["Books"][book["Books"].Count - 1]["BookID"].ToString();
                Common.book = book["Books"][book["Books"].Count - 1];
                Common.bookCheck = 1;
            }
            // The buttons are swapped even when ErrNum is not "0".
            loginButton = GameObject.Find("LoginButton");
            logoutButton = GameObject.Find("Canvas").transform.FindChild("LogoutButton").gameObject;
            loginButton.SetActive(false);
            logoutButton.SetActive(true);
        }
        else {
            Debug.Log("error");
        }
        Debug.Log(Common.BookID);
    }

    // 게임 시작 버튼
    public void Play()
    {

        // Checks run in order: no saved MemberID, then no book list, then ErrNum "0" enters Day,
        // and "1" or "2" show the server's ErrMsg; any other ErrNum does nothing.
        if (PlayerPrefs.GetString("MemberID").Equals(string.Empty)) {
            // The message is written into the prefab's InfoText before OpenPopup is called.
            transform.GetComponent<PopupOpener>().popupPrefab.transform.FindChild("InfoText").GetComponent<Text>().text = "로그인을 해주세요~";
            transform.GetComponent<PopupOpener>().OpenPopup();
        }
        else if (Common.totalBook == null) {
            transform.GetComponent<PopupOpener>().popupPrefab.transform.FindChild("InfoText").GetComponent<Text>().text = "로그인을 해주세요~";
            transform.GetComponent<PopupOpener>().OpenPopup();
        }
        else if (Common.totalBook["ErrNum"].ToString().Equals("0")) {
            Ricimi.Transition.LoadLevel("Day", 1.0f, Color.black);
        }
        else if (Common.totalBook["ErrNum"].ToString().Equals("1")){
            transform.GetComponent<PopupOpener>().popupPrefab.transform.FindChild("InfoText").GetComponent<Text>().text = Common.totalBook["ErrMsg"].ToString();
            transform.GetComponent<PopupOpener>().OpenPopup();
        }
        else if (Common.totalBook["ErrNum"].ToString().Equals("2")){
            transform.GetComponent<PopupOpener>().popupPrefab.transform.FindChild("InfoText").GetComponent<Text>().text = Common.totalBook["ErrMsg"].ToString();
            transform.GetComponent<PopupOpener>().OpenPopup();
        }
    }
}

public class Logout : MonoBehaviour
{
    // 로그아웃 버튼 작용
    public void logout() // 클릭 버튼 매서드
    {
        // UserID is not removed here, so a remembered id survives logout.
        PlayerPrefs.DeleteKey("MemberID");
        PlayerPrefs.DeleteKey("MemberName");
        PlayerPrefs.DeleteKey("CampusName");
        SceneManager.LoadScene("Login");
    }

    public void main() // 클릭 버튼 매서드
    {
        // Returns to Login without touching the stored keys.
        SceneManager.LoadScene("Login");
    }
    
    public void back() // 클릭 버튼 매서드
    {
        SceneManager.LoadScene("Day");
    }

    public void appExit() // 클릭 버튼 매서드
    {
        // Clears the same keys as logout before quitting.
        PlayerPrefs.DeleteKey("MemberID");
        PlayerPrefs.DeleteKey("MemberName");
        PlayerPrefs.DeleteKey("CampusName");
        Application.Quit();
    }   
}
