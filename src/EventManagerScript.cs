/*
 * Runs one forecast event on the map. It stays hidden until the calendar reaches its start date,
 * then counts down a forecast timer and a preparation timer on each Tick. It ends in Victory if
 * preparation reaches zero first and in Failure if the forecast does. Both outcomes update shared
 * counters on the game play manager, play a sound and destroy the event object, and the
 * isDestroyed flag stops either outcome from running twice.
 */
using UnityEngine;
using System.Collections.Generic;

public class EventManagerScript : _Mono {

	public string eventName;
	public bool isOccupied = false;
	public CharacterManagerScript chara;
	public string problem;
	public string strategy;
	public float forecastMonths, preparationMonths;
	public int forecastMonthsCountdown, preparationMonthsCountdown;
	public List<GamePlayManagerScript.Fields> fields;
	public List<GamePlayManagerScript.Impact> impacts;
	public string goodMessage = string.Empty, badMessage = string.Empty;
	private AudioSource auds;
	public bool hasStarted = false;
	public bool eventDescriptionFinished = false;
	public int startYear, startMonth, startCountdown;
	public int startX, startY;
	public bool isChecked = false;
	private bool isDestroyed = false;
	public int eventId;
	private _Mono forecastBar, preparationBar;

	public Sprite exclaimation;
	public string description;
	public AudioClip createSound, winSound, failSound;
	public GameObject failPrefab;

	// Use this for initialization
	void Start () {
		auds = gameObject.GetComponent<AudioSource>();
		x = -100;
		y = -100;
		// Months from the game's start to this event, e.g. a start year equal to Globals.startYear
		// and startMonth 3 give 2.
		startCountdown = (startYear - Globals.startYear) * 12 + startMonth - 1;
		forecastBar = transform.GetChild(0).gameObject.GetComponent<_Mono>();	// The progress bar
		preparationBar = transform.GetChild(1).gameObject.GetComponent<_Mono>();	// The progress bar
		
		// The totals count every loaded event, while Victory adds to the matching projects and
		// impact counts only on success.
		foreach (GamePlayManagerScript.Fields f in fields){
			Globals.gamePlayManagerScript.totalProjects[(int) f]++;
		}

		foreach ( GamePlayManagerScript.Impact i in impacts){
			Globals.gamePlayManagerScript.totalImpact[(int) i]++;
		}
	}

	public bool BeingWorkedOn(){
		//We need to make sure that:
		if(chara != null && Mathf.Abs(chara.x - x) <= 1.0f && Mathf.Abs(chara.y - y) <= 1.0f)/*The chara is working on this*/{
			foreach ( GamePlayManagerScript.Fields f in fields){
				if(chara.field == f){
					return true;
				}
			}
		}
		
		return false;
	}

	public void Tick(){
		if(hasStarted == false && Globals.gamePlayManagerScript.year == startYear && Globals.gamePlayManagerScript.month == startMonth){
			hasStarted = true;
			auds.PlayOneShot(createSound);
			// Places the event at the centre of its grid cell.
			x = startX + 0.5f;
			y = startY + 0.5f;
			preparationMonthsCountdown = Mathf.RoundToInt(preparationMonths);
			forecastMonthsCountdown = Mathf.RoundToInt(forecastMonths);
			// Ids follow activation order starting at 0, and the second event to activate turns on
			// the tutorial pause when that is enabled.
			eventId = Globals.gamePlayManagerScript.eventElapsed;
			Globals.gamePlayManagerScript.eventElapsed++;
			Globals.gamePlayManagerScript.TutorialReady("NEW_FORECAST_APPEARS");
			Globals.gamePlayManagerScript.TutorialShow("NEW_FORECAST_APPEARS");
			if(Globals.gamePlayManagerScript.eventElapsed == 2 && Globals.gamePlayManagerScript.pauseDuringTutorialEnabled == true)
				Globals.gamePlayManagerScript.inTutorialPauseDuration = true;	
		}
		// Activation and the first countdown happen in the same Tick, so forecastMonths 5 leaves 4
		// after the starting tick.
		if(hasStarted == true){
			//First lower the forecastMonthsCountdown and preparationMonthsCountdown
			forecastMonthsCountdown--; 
			
			// Preparation counts down only on ticks where the character is in place, so with
			// preparationMonths 0 Victory runs on the first tick.
			if(BeingWorkedOn())
				preparationMonthsCountdown--; 
			
			/*Then check that preparationMonthsCountdown > 0 and forecastMonthsCountdown > 0*/
			if(preparationMonthsCountdown > 0)
				preparationBar.xs = preparationMonthsCountdown / preparationMonths;
			else
				Victory();
			// Victory is checked first, so if both timers end on the same tick the event succeeds
			// and Failure then returns early. During the tutorial pause the forecast can go below
			// zero, and the event then fails on the first tick after the pause ends unless
			// preparation finishes first.
			if(forecastMonthsCountdown > 0)
				forecastBar.xs = forecastMonthsCountdown / forecastMonths;
			else if(!Globals.gamePlayManagerScript.inTutorialPauseDuration)
				Failure();
			/*If they are ever at 0, we need to call defeat or victory*/
		}
	}

	public void Victory(){
		if(!isDestroyed)
		{
		Globals.gamePlayManagerScript.eventFinished++;
		if(goodMessage.Length != 0){
			Globals.gamePlayManagerScript.eventStrings.Add(goodMessage);
			Globals.successMessageManagerScript.AddMessage(startYear, startMonth, Mathf.RoundToInt(forecastMonths), goodMessage);
		}
		// The second event to finish, by either outcome, ends the tutorial pause and sets the
		// calendar to a fixed month and year.
		if(Globals.gamePlayManagerScript.eventFinished == 2){
				Globals.gamePlayManagerScript.TutorialReady("GOOD_LUCK");
				Globals.gamePlayManagerScript.TutorialShow("GOOD_LUCK");
				Globals.gamePlayManagerScript.inTutorialPauseDuration = false;
				Globals.gamePlayManagerScript.month = 7;
				Globals.gamePlayManagerScript.year = 2018;
		}
		Globals.PlayOneShot(winSound);
		Globals.gamePlayManagerScript.victories++;
		if(chara != null && !Globals.newStyle)
			chara.gameObject.GetComponent<SpriteAnimationManagerScript>().PlayAnimation("Victory", 0);
		isDestroyed = true;
		//Increment fields and impact fields in the Globals.gamePlayManagerScript.
		foreach (GamePlayManagerScript.Fields f in fields){
			Globals.gamePlayManagerScript.projects[(int) f]++;
		}

		foreach ( GamePlayManagerScript.Impact i in impacts){
			Globals.gamePlayManagerScript.impact[(int) i]++;
		}
		Destroy(gameObject);
		}
	}

	public void Failure(){
		// Like Victory, does nothing for an event that is already finished.
		if(isDestroyed)
			return;
		if(badMessage.Length != 0)
		Globals.gamePlayManagerScript.eventStrings.Add(badMessage);
		Globals.gamePlayManagerScript.eventFinished++;
		if(Globals.gamePlayManagerScript.eventFinished == 2){
				Globals.gamePlayManagerScript.TutorialReady("GOOD_LUCK");
				Globals.gamePlayManagerScript.TutorialShow("GOOD_LUCK");
				Globals.gamePlayManagerScript.inTutorialPauseDuration = false;
				Globals.gamePlayManagerScript.month = 7;
				Globals.gamePlayManagerScript.year = 2018;
		}
				
		Globals.PlayOneShot(failSound);
		GameObject go = Instantiate(failPrefab);
		// Puts the fail marker at the event's own position.
		_Mono failString = go.AddComponent<_Mono>();
		failString.xy = xy;
		if(!isDestroyed){
			if(chara != null && !Globals.newStyle)
				chara.gameObject.GetComponent<SpriteAnimationManagerScript>().PlayAnimation("Failure", 0);
			isDestroyed = true;
			Destroy(gameObject);
		}
		
	}
}
