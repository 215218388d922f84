using UnityEngine;
using UnityEngine.UI;

//목록창에서 클릭시 선택된 책을 넘겨주는 스크립트
public class BookListBtn : MonoBehaviour {

	public Text BookID;
	
	//클릭시 선택된 책번호 메세지를 목록창으로 보냄
	public void Click()
	{
		// The walk up five parents depends on the exact nesting of the popup hierarchy;
		// SendMessage also reaches CheckBook even though it is private.
		transform.parent.parent.parent.parent.parent.FindChild("BottomLeftButtons").FindChild("BookList").SendMessage("CheckBook", BookID.text);
	}
}
