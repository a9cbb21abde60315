/*
 * Brings a character onto the map once the game calendar reaches its first year and month, then
 * moves it between events with DOTween. Start or Step arms the character. Update does the single
 * arrival: it places the character, shows a welcome popup and pauses the game. Move sends the
 * character to an event, then either keeps it there or returns it to lastPosition.
 */
using UnityEngine;
using DG.Tweening;

public class CharacterManagerScript : _Mono {

	[TextArea(3,20)]
	public string charDescription;
	public string charName;

	public GamePlayManagerScript.Fields field;
	public bool onTheMove = false;
	private bool calledUpon = false;
	public int firstYear, firstMonth;
	public int startingX, startingY;
	public Sprite welcomeSprite, newStyleSprite;
	public GameObject wsPrefab;
	public Vector3 lastPosition;
	[TextArea(3,20)]
	public string welcome;

	private bool hasStarted = false;

	void Start () {
		// Parks the character far off the map until its arrival frame.
		xy = new Vector2(-1000,-1000);
		if(firstYear == Globals.startYear)
			calledUpon = true;
	}
	
	// Update is called once per frame
	public void Update () {
	
		// hasStarted lets this run at most once, and the paused check delays arrival until the
		// game is running.
		if(!Globals.gamePlayManagerScript.paused && calledUpon && Globals.gamePlayManagerScript.year == firstYear && Globals.gamePlayManagerScript.month == firstMonth && !hasStarted){
			// Adding 0.5 centres the character in its grid cell, e.g. startingX 3 gives x 3.5.
			x = startingX + 0.5f;
			y = startingY + 0.5f;
			GameObject go = Instantiate(wsPrefab);
			go.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = Globals.newStyle ? newStyleSprite : welcomeSprite;
			go.GetComponent<WelcomeScript>().welcomeText = welcome;
			gameObject.GetComponent<AudioSource>().Play();
			Debug.LogWarning(charName);
			Globals.gamePlayManagerScript.paused = true;
			calledUpon = false;
			Debug.Log("paused");
			lastPosition = xyz;
			hasStarted = true;
			if(Globals.newStyle)
				gameObject.GetComponent<SpriteAnimationManagerScript>().PlayAnimation("IdleNew", 0);
		}

	}

	public void Step(){
		Debug.LogWarning(Globals.gamePlayManagerScript.year + ":" + firstYear + "  " + Globals.gamePlayManagerScript.month + ":" + firstMonth);
		// Arms characters whose first year is not the start year, which Start leaves unarmed.
		if(Globals.gamePlayManagerScript.year == firstYear && Globals.gamePlayManagerScript.month == firstMonth && !hasStarted) {
			calledUpon = true;
			Debug.LogWarning("CALLED2");
		}

	}

	public void Move(EventManagerScript ems, bool isRightJob){
		onTheMove = true;

		var sequence = DOTween.Sequence();

		sequence.Append(transform.DOMove(new Vector3(ems.x, ems.y, z), 0.3f));
		// A wrong job waits 0.8 s and then returns to lastPosition, 1.4 s in all; a right job
		// makes the event the new return point.
		if(isRightJob == false){
			sequence.AppendInterval(0.8f);
			sequence.Append(transform.DOMove(lastPosition, 0.3f));
		}else{
			lastPosition = new Vector3(ems.x, ems.y, z);
		}

		sequence.AppendCallback(Stop);
	}

	public void Stop(){
		onTheMove = false;
	}
}
