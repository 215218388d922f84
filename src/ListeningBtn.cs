using UnityEngine;
using UnityEngine.UI;

//문항에 적힌 선지와 업데이트 할때 인식할 텍스트 입력
public class ListeningBtn : MonoBehaviour {

	public void Click()
    {
        // Sends the button's own label, so the answer check compares against the same text3
        // string.
        transform.parent.parent.parent.SendMessage("Listening_Answer_Check", transform.FindChild("Text").GetComponent<Text>().text);
    }
}
