using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

using Ricimi;

//시작페이지에서 책목록 버튼에 관련된걸 처리하는 스크립트
public class BookList : MonoBehaviour {

	public Sprite[] image1;

	public JsonData[] BookCode;

	private string nowBookID;
	public List<string> BookID = new List<string>();
	public List<string> BookName = new List<string>();
	public List<string> StartDateTime = new List<string>();
	public List<string> EndDateTime = new List<string>();
	public List<string> BookImage = new List<string>();


	//책목록 버튼을 누르면 실행되는 펑션
	public void Book_List()
	{
		//회원아이디에 기록이없으면
		if (PlayerPrefs.GetString("MemberID").Equals(string.Empty))
		{

			
			//경고창을 띄운다
			GameObject.Find("PlayButton").GetComponent<PopupOpener>().popupPrefab.transform.FindChild("InfoText").GetComponent<Text>().text = "로그인을 해주세요~";
			GameObject.Find("PlayButton").GetComponent<PopupOpener>().OpenPopup();

		}
		else
		{
			// The lists are replaced on every press, so a second press does not append the same
			// books again.
			BookID = new List<string>();
			BookName = new List<string>();
			StartDateTime = new List<string>();
			EndDateTime = new List<string>();
			BookImage = new List<string>();

			//회원아이디가 있으면 책목록창 띄우는 코루틴 실행
			StartCoroutine(getBook());
		}

	}

    //책목록을 체크하는 코루틴
    private IEnumerator getBook()
    {
        Debug.Log("로딩시작");
        WWW www = new WWW(Common.BOOKLISTURL + "?MemberID=" + WWW.EscapeURL(PlayerPrefs.GetString("MemberID")));

        Debug.Log(Common.BOOKLISTURL + "?MemberID=" + WWW.EscapeURL(PlayerPrefs.GetString("MemberID")));

        yield return www;
        Debug.Log("로딩끝");
        if (www.error == null)
        {
            //넘어온 코드 에러코드가 0이면 목록창을 띄운다
            LitJson.JsonData code = LitJson.JsonMapper.ToObject(www.text);

            // ErrNum "0" lists the books, "2" shows the server message in the play-button popup,
            // and anything else is only logged.
            if (code["ErrNum"].ToString().Equals("0"))
            {
                //넘어온 책수량을 잡아둠
                BookCode = new JsonData[code["Books"].Count];

                // BookCode and the five lists share one index per book, and later lookups by
                // position depend on that.
                for (int i = 0; i < code["Books"].Count; i++)
                {

                    //넘어온 배열값을 넣음
                    BookCode[i] = code["Books"][i];

                    BookID.Add(code["Books"][i]["BookID"].ToString());
                    BookName.Add(code["Books"][i]["BookName"].ToString());
                    StartDateTime.Add(code["Books"][i]["StartDateTime"].ToString());
                    EndDateTime.Add(code["Books"][i]["EndDateTime"].ToString());
                    BookImage.Add(code["Books"][i]["BookImage"].ToString());

                    //마지막 책 번호를 제일 위에 띄우기때문에 가장 마지막에 제일 처음 값과 적용시킴
                    if (i == code["Books"].Count - 1)
                        nowBookID = code["Books"][i]["BookID"].ToString();

                }

                //이미지가 있으면 이미지를 띄우는 코루틴을 실행
                if (BookImage.Count > 0 && BookImage[0]!= string.Empty)
                {
                    // Sized to match BookImage so Image1 can fill each slot by the same index.
                    image1 = new Sprite[BookImage.Count];

                    StartCoroutine(Image1(BookImage));
                }
                else
                {
                    image1 = new Sprite[BookImage.Count];
                    viewBookList();
                }
            }
            else if (code["ErrNum"].ToString().Equals("2"))
            {
                transform.parent.parent.FindChild("CenterGroup").FindChild("PlayButton").GetComponent<PopupOpener>().popupPrefab.transform.FindChild("InfoText").GetComponent<Text>().text = code["ErrMsg"].ToString();
                transform.parent.parent.FindChild("CenterGroup").FindChild("PlayButton").GetComponent<PopupOpener>().OpenPopup();
            }
            else
            {
                Debug.Log(www.text);
            }
        }
        else
        {
            Debug.Log("ERROR: " + www.error);
        }
    }

    //이미지를 다운로드하는 코루틴
    private IEnumerator Image1(List<string> url)
	{
		// Covers are downloaded one after another; a failed download leaves that slot null and the
		// loop continues.
		for (int i = 0; i < url.Count; i++)
		{
			WWW www = new WWW(url[i]);

			yield return www;

			if (www.error == null)
			{
				image1[i] = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0.5f, 0.5f), 100);
			}
			else
			{
				Debug.Log("ERROR: " + www.error);
			}
		}

		// The list opens only after every cover request has finished, so each row can take its
		// sprite straight away.
		viewBookList();
	}

    //목록창에서 책목록 오브젝트를 차례대로 띄워주는 펑션
    private void viewBookList()
	{
		//목록창 오픈
		this.gameObject.GetComponent<PopupOpener>().OpenPopup();
		
		for(int i=0; i< BookID.Count; i++)
		{
			// Each row comes from the BookListSub prefab and is placed under the Content of the
			// open BookList popup.
			GameObject Book_List = Instantiate(Resources.Load("Prefab/BookListSub") as GameObject);

			Book_List.transform.FindChild("BookID").GetComponent<Text>().text = BookID[i];
			Book_List.transform.FindChild("BookName").GetComponent<Text>().text =  BookName[i];
			Book_List.transform.FindChild("StartDateTime").GetComponent<Text>().text = "유효기간 " + StartDateTime[i];
			Book_List.transform.FindChild("EndDateTime").GetComponent<Text>().text = "~ " + EndDateTime[i];
			Book_List.transform.FindChild("BookImage").GetComponent<Image>().sprite = image1[i];

			Book_List.transform.SetParent(GameObject.Find("BookList(Clone)").transform.FindChild("ScrollView").FindChild("Content"));
		}
	}

	/// <summary>
	/// Reached through SendMessage from BookListBtn. bookCheck is 1 when the chosen book is the one
	/// already in use, otherwise 0 with the chosen book's number kept in Common.BookID and its JSON
	/// in Common.book.
	/// </summary>
	private void CheckBook(string BookID)
	{
        Debug.Log("북아이디" + BookID);

        //시스템에서 사용하는 Common에 클릭한 책의 정보를 넘김
        if (BookID.Equals(Common.BookID))
		{
			//현재 시스템에 사용중인 책과 선택한 책이 같으면 변수에 1 입력
			Common.bookCheck = 1;
		}
		else
		{
			//다른책이면 선택된 책을 통째로 넣고 변수에 0을 입력
			for (int i = 0; i < BookCode.Length; i++)
			{
				if (BookCode[i]["BookID"].ToString().Equals(BookID))
				{
					Common.book = BookCode[i];
					Common.BookID = BookID;
					
					break;
				}
			}
			
			Common.bookCheck = 0;
		}

		//책목록창을 닫음
		GameObject.Find("BookList(Clone)").GetComponent<Ricimi.Popup>().Close();
	}
}
