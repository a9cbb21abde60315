/*
 * Shows a sequence of text pages with a typewriter reveal, one page per mouse click, and returns
 * to the title scene on a page reading FINAL. Start sets up the current page and Update reveals
 * it. On a click, Update resets the counters, advances iteration and calls Start again for the
 * next page.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndingScript : MonoBehaviour {

	public int iteration = 0;
	public string[] welcomeText;
	public string welcomeContinueText;
	public bool finished = false, showContinueText = true;
	public float progress = 0.0f, progress2 = 0.0f;

	private Text textUi;
	private Text textUiContinue;
	private string finishedStr = "<click to continue>";
	

	// Use this for initialization
	void Start () {
	textUi = GameObject.Find("WelcomeText").GetComponent<Text>();
	textUiContinue = GameObject.Find("WelcomeContinueText").GetComponent<Text>();
	Globals.gamePlayManagerScript.paused = true; 
	if(welcomeText[iteration] == "FINAL")
		Application.LoadLevel("Title");
	else if(welcomeText[iteration].Contains("SCORE BREAKDOWN")){
			showContinueText = false;
	}
	}
	
	// Update is called once per frame
	void Update () {
		// Reveals about 30 characters per second; the sound plays on every frame whose floored
		// progress is a multiple of 3.
		if(progress < welcomeText[iteration].Length){
			progress += (Time.deltaTime * 30.0f);
			if(Mathf.FloorToInt(progress) % 3 == 0)
				gameObject.GetComponent<AudioSource>().Play();
		}else{
			finished = true;
		}

		if(welcomeText[iteration] != string.Empty)
		{
		// Text after the reveal point is coloured black, e.g. "HELLO" at progress 2 keeps "HE" as
		// it is and wraps "LLO" in a black colour tag.
		textUi.text = welcomeText[iteration].Insert(Mathf.Clamp(Mathf.FloorToInt(progress), 0, welcomeText[iteration].Length), "<color=black>");
		textUi.text = textUi.text.Insert(textUi.text.Length, "</color>");
		}

		if(finished && showContinueText){
			// progress2 grows by one per frame, not by elapsed time.
			if(progress2 < finishedStr.Length)
				progress2++;
			// The prompt is revealed up to its own length, whatever the page's length.
			textUiContinue.text = finishedStr.Insert(Mathf.Clamp(Mathf.FloorToInt(progress2), 0, finishedStr.Length), "<color=black>");
			textUiContinue.text = textUiContinue.text.Insert(textUiContinue.text.Length, "</color>");
		}

		if(progress >= welcomeText[iteration].Length && Input.GetMouseButtonDown(0)){
			textUiContinue.text = string.Empty;
			textUi.text = string.Empty;
			finished = false;
			progress = 0.0f;
			progress2 = 0.0f;
			iteration++;
			Start();
		}

	}
}
