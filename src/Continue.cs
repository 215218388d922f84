/*
 * Handles two buttons: ContinueNext only logs, while ContinueCancle loads the Day scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

using Ricimi;

public class Continue : MonoBehaviour
{
	public void ContinueNext()
	{
		//다음버튼 클릭시 로그 출력
		Debug.Log("다음 스텝버튼");
	}

	public void ContinueCancle()
	{
		SceneManager.LoadScene("Day");
	}
}
