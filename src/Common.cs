using UnityEngine;
using LitJson;

public class Common : MonoBehaviour
{
	//다운로드시 사용하는 url 정보
	public const string REALURL = "http://www.learning-app.example/app/";
    public const string LOGINURL = REALURL + "set_login.php";
    public const string ACCESSCODEURL = REALURL + "set_book_code.php";
    public const string BOOKLISTURL = REALURL + "get_result_list.php";
    public const string NOWCONTENTURL = REALURL + "get_content.php";
    /// <summary>
    /// SCOREURL and STUDYMANAGERURL point at the same script as NOWCONTENTURL.
    /// </summary>
    public const string SCOREURL = REALURL + "get_content.php";
    public const string STUDYMANAGERURL = REALURL + "get_content.php";

	//다운로드할때 사용하는 랩 mp3 주소
    public const string RAPSOUNDURL = REALURL + "get_rap_sound_v2.php";

	//랩에서 사용하는 설명이 들어간 예약문자
	public const char RESERVEDWORD = '|';

	/// <summary>
	/// Delay in seconds.
	/// </summary>
	public const float DELAY = 1f;

	/// <summary>
	/// These static fields carry the current book, step and count between scenes, because they live
	/// outside any scene object.
	/// </summary>
	public static string nowBook;
	public static string nowSeries;
	public static string nowPattern;
	public static string nowStep;
	public static int nowCount;

	//틀린노트를 사용하는지 안하는지
	public static int wrongNote;

	//책목록에서 누른 책과 현재 표시되는 책이 다른지 체크
	public static int bookCheck;

	//지난복습의 씬 처리를 위해서 체크함
	public static int reviewCheck;

	//책목록 버튼에서 선택된 책번호
	public static string BookID;

	//책목록 버튼에서 선택된 책전체 정보
	public static JsonData book;

	//시작화면에서 모든 책정보를 저장해둠
	public static JsonData totalBook;

	//지난 복습의 진행 정보
	public static string reviewInfo;

}
