/*
 * Builds the Day scene's grid of day tiles for the current book. getReady fetches the member's
 * book list, stores the chosen book in Common.book, and passes it to nowJson or pastJson depending
 * on Common.bookCheck. Both builders create one prefab tile for each entry in the book's Days
 * array and write the DayID on it. nowJson also fills progress stars.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using LitJson;

//프로젝트 Day 씬에 사용하는 스크립트
public class DayScene : MonoBehaviour
{

	//미리 만들어둔 오브젝트 3개의 종류
	public GameObject PastLevel;
	public GameObject NowLevel;
	public GameObject FutureLevel;

	/// <summary>
	/// Prefab chosen for the current day; the loops compare it with the three prefabs to decide
	/// which labels to fill.
	/// </summary>
	private GameObject levelobject;

    // Use this for initialization
    void Start()
    {
        //설정의 음악 설정값을 체크해서 음악이 설정된 상태이면 소리재생
        if (PlayerPrefs.GetInt("music_on") == 1)
            GameObject.Find("BackgroundMusic").GetComponent<AudioSource>().volume = 1;

        // Tiles appear only after the request finishes; if the request fails, the error is logged
        // and no tiles are built.
        StartCoroutine(getReady());
	}

	//시작시 호출되는 코루틴
	private IEnumerator getReady()
	{
		//회원의 책목록 정보를 가저옴
		WWW www = new WWW(Common.BOOKLISTURL + "?MemberID=" + WWW.EscapeURL(PlayerPrefs.GetString("MemberID")));
		yield return www;

		if (www.error == null)
		{

			// The reply needs a Books array, and each book needs its own Days array for the
			// builders below.
			JsonData code = LitJson.JsonMapper.ToObject(www.text);
			
			//변수가 1이면 책목록 마지막번호의 책을 적용시킴
			if (Common.bookCheck == 1)
			{
				//적용시킨책의 번호를 Common에 저장해둠
				Common.book = code["Books"][code["Books"].Count - 1];
				//페스트가 아닌 나우 & 퓨쳐목록 생성
				nowJson(Common.book);
			}
			else
			{
				//마지막복습이 아닌경우 입력해둔 북아이디와 같은 책을 목록에서 찾아냄
				for (int i = 0; i < code["Books"].Count; i++)
				{
					if (code["Books"][i]["BookID"].Equals(Common.BookID))
					{
						// The first match is used; if nothing matches, Common.book keeps the value
						// it already had when pastJson reads it.
						Common.book = code["Books"][i];

						break;
					}
				}

				//나우 & 퓨쳐가 없는 페스트만 생성
				pastJson(Common.book);
			}
		}
		else
		{
			Debug.Log("ERROR: " + www.error);
		}
	}

	//마지막복습이 아닌경우 전부 페스트텍스트만 띄움
	private void pastJson(JsonData book)
	{
		for (int i = 0; i < book["Days"].Count; i++)
		{
			// Every day is shown as a Past tile here, whatever its progress.
			levelobject = PastLevel;

			GameObject cloned = Instantiate(levelobject, Vector3.zero, Quaternion.identity) as GameObject;
			// Child 3 of the Past prefab holds the DayID label, so reordering the prefab's
			// children breaks this line.
			cloned.transform.GetChild(3).GetComponent<Text>().text = book["Days"][i]["DayID"].ToString();

			// Indices 0 to 9 go to Page1; index 10 and every later day go to Page2.
			if (i < 10)
				cloned.transform.SetParent(transform.FindChild("Levels").FindChild("Page1"));
			else
				cloned.transform.SetParent(transform.FindChild("Levels").FindChild("Page2"));
		}
	}

	//최근학습을 누른경우, 퓨쳐만 카운트가 2인것으로 통일해서 적용시킴
	private void nowJson(JsonData book)
	{
		// When Days[0] has exactly two members, day 0 becomes the Now tile and every later day
		// becomes a Future tile, without looking at progress.
		if (book["Days"][0].Count == 2)
		{
			//첫번째는 나우, 나머지는 퓨쳐로 생성
			for (int i = 0; i < book["Days"].Count; i++)
			{
				if (i == 0)
					levelobject = NowLevel;
				else
					levelobject = FutureLevel;

				GameObject cloned = Instantiate(levelobject, Vector3.zero, Quaternion.identity) as GameObject;
				if (levelobject == PastLevel)
				{
					cloned.transform.GetChild(3).GetComponent<Text>().text = book["Days"][i]["DayID"].ToString();
				}
				else if (levelobject == NowLevel)
				{
					cloned.transform.GetChild(0).GetChild(6).GetComponent<Text>().text = book["Days"][i]["DayID"].ToString();

					// Stars fill at 30, 60 and 90. For example, a DayProgress of 75 fills Star1
					// and Star2 but not Star3.
					if (Convert.ToInt16(book["Days"][i]["DayProgress"].ToString()) >= 30)
					{
						cloned.transform.FindChild("Level").FindChild("Stars").FindChild("Stars").FindChild("Star1").GetComponent<Image>().fillAmount = 1;

						if (Convert.ToInt16(book["Days"][i]["DayProgress"].ToString()) >= 60)
						{
							cloned.transform.FindChild("Level").FindChild("Stars").FindChild("Stars").FindChild("Star2").GetComponent<Image>().fillAmount = 1;

							if (Convert.ToInt16(book["Days"][i]["DayProgress"].ToString()) >= 90)
								cloned.transform.FindChild("Level").FindChild("Stars").FindChild("Stars").FindChild("Star3").GetComponent<Image>().fillAmount = 1;
						}
					}
				}
				
				if (i < 10)
					cloned.transform.SetParent(transform.FindChild("Levels").FindChild("Page1"));
				else
					cloned.transform.SetParent(transform.FindChild("Levels").FindChild("Page2"));
            }
		}
		else
		{
			for (int i = 0; i < book["Days"].Count; i++)
			{
				// Each day is classified on its own: two fields gives a Future tile, any progress
				// other than the exact string "100" gives a Now tile, and "100" gives a Past tile.
				if (book["Days"][i].Count == 2)
					levelobject = FutureLevel;
				else if (!book["Days"][i]["DayProgress"].ToString().Equals("100"))
					levelobject = NowLevel;
				else
					levelobject = PastLevel;

				// Future tiles get no DayID and no stars.
				GameObject cloned = Instantiate(levelobject, Vector3.zero, Quaternion.identity) as GameObject;
				if (levelobject == PastLevel)
				{
					cloned.transform.GetChild(3).GetComponent<Text>().text = book["Days"][i]["DayID"].ToString();
				}
				else if (levelobject == NowLevel)
				{
					cloned.transform.GetChild(0).GetChild(6).GetComponent<Text>().text = book["Days"][i]["DayID"].ToString();

					if (Convert.ToInt16(book["Days"][i]["DayProgress"].ToString()) >= 30)
					{
						cloned.transform.FindChild("Level").FindChild("Stars").FindChild("Stars").FindChild("Star1").GetComponent<Image>().fillAmount = 1;

						if (Convert.ToInt16(book["Days"][i]["DayProgress"].ToString()) >= 60)
						{
							cloned.transform.FindChild("Level").FindChild("Stars").FindChild("Stars").FindChild("Star2").GetComponent<Image>().fillAmount = 1;

							if (Convert.ToInt16(book["Days"][i]["DayProgress"].ToString()) >= 90)
								cloned.transform.FindChild("Level").FindChild("Stars").FindChild("Stars").FindChild("Star3").GetComponent<Image>().fillAmount = 1;
						}
					}
				}

				if(i < 10)
					cloned.transform.SetParent(transform.FindChild("Levels").FindChild("Page1"));
				else
					cloned.transform.SetParent(transform.FindChild("Levels").FindChild("Page2"));
			}
		}
	}
}
