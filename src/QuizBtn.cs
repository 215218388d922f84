using UnityEngine;
using UnityEngine.UI;

public class QuizBtn : MonoBehaviour
{
    // Writing 작문 퀴즈 Step1
    public void WritingStep1()
    {
        // The button label is passed as the chosen answer to Writing on the great-grandparent.
        transform.parent.parent.parent.GetComponent<Writing>().stepTwoCheck(transform.FindChild("Text").GetComponent<Text>().text);
    }

    // Writing 작문 퀴즈 Step2
    public void WritingStep2()
    {
        // Destroy is deferred to the end of the frame, so this button's transform and text stay
        // usable below.
        Destroy(gameObject);

        // 정답 문장 구성 텍스트 : solveText + 퀴즈버튼 클릭한 text; 정답 수만큼 + 스페이스
        Text answerText = transform.parent.parent.FindChild("word1").GetComponent<Text>();
        // Each chosen word is appended with a trailing space.
        answerText.text = answerText.text + transform.FindChild("Text").GetComponent<Text>().text + " ";

        // 퀴즈 버튼 수 구하기
        GameObject[] quiz = GameObject.FindGameObjectsWithTag("QuizBtn");

        transform.parent.parent.parent.GetComponent<Writing>().stepOneCheck(quiz.Length);
    }

    // Vocabulary 어휘 Step2 작용
    public void VocabularyStep2()
    {
        transform.parent.parent.parent.SendMessage("Check", transform.FindChild("Text").GetComponent<Text>().text);
    }

    // Test 시험보기 Step1 작용
    public void TestStep1()
    {
        transform.parent.parent.parent.GetComponent<Test>().stepOneCheck(transform.FindChild("Text").GetComponent<Text>().text);
    }

}
