/*
 * Runs the main game loop. Each LateUpdate it syncs the sprite animation pause state and handles
 * mouse clicks on objects in the Clickable layer, which select a character, an event or the map,
 * or send the selected character to an event. It then advances a month clock, and every step ticks
 * the live events, the characters and the success message queue. Tutorial popups are first made
 * ready and then shown at most once each, and any popup sets paused. When the year reaches
 * finalYear, the ending objects fade in and a spawned ending object receives the closing texts,
 * including a score summary built from the impact counters and victories.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI; 
using DG.Tweening;


public class GamePlayManagerScript : _Mono {
       
    //projects = what we actively did projects in that field
    //impact = whether the result was _0 or _1
    public int[] totalProjects = new int[(int)Fields.NUM_FIELDS];
    public int[] projects = new int[(int)Fields.NUM_FIELDS];

    /// <summary>
    /// At the end of the game these are read as accomplished / possible pairs for each impact
    /// category in the score breakdown.
    /// </summary>
    public int[] totalImpact = new int[(int)Impact.NUM_IMPACTS];
    public int[] impact = new int[(int)Impact.NUM_IMPACTS];


    public enum Fields {
        CLI= 0,
        UBN,
        ECO,
        AGR,
        NUM_FIELDS
    }


    public enum Impact
    {
        FOOD = 0,
        WATER,
        CITY,
        NATURE,
        NUM_IMPACTS
    }

    /// <summary>
    /// Grows by one every 12 month steps; the game ends in the step where it becomes equal to
    /// finalYear.
    /// </summary>
    public int year = Globals.startYear;
    public int finalYear { get; set; }
    /// <summary>
    /// Runs from 1 to 12; it holds 13 only briefly inside a month step before wrapping.
    /// </summary>
    public int month = 1;
    public int eventElapsed = 0;
    public int eventFinished = 0;
    /// <summary>
    /// Shown out of eventsNum in the summary and compared with the rating thresholds.
    /// </summary>
    public int victories = 0;
    public Text yearText;
    public ScrollingTextScript menuText;
    /// <summary>
    /// The click handler keeps at most one of selectedChar and selectedEvent set: selecting one
    /// clears the other, and each bool mirrors whether its reference is set.
    /// </summary>
    public CharacterManagerScript selectedChar = null;
    public bool isCharacterSelected = false;
    public EventManagerScript selectedEvent = null;
    public bool isEventSelected = false;
    /// <summary>
    /// These hold last frame's isEventSelected and paused so that PauseOrResumeAnimation acts only
    /// on changes.
    /// </summary>
    public bool prevIsEventSelected = false;
    /// <summary>
    /// Seconds gathered toward the next month step; reset whenever the game is paused or an event
    /// is open.
    /// </summary>
    private float countDown = 0.0f;
    /// <summary>
    /// Entries may be null or destroyed Unity objects; loops over this list skip them with the null
    /// and Equals(null) checks.
    /// </summary>
    public List<EventManagerScript> events; 
    public List<CharacterManagerScript> characters;
    /// <summary>
    /// Each entry becomes one line of the ending, placed between the intro line and the character
    /// epilogues.
    /// </summary>
    public List<string> eventStrings;
    /// <summary>
    /// Set by tutorial and message popups and at game end; while true, clicks are ignored and the
    /// month clock is held.
    /// </summary>
    public bool paused = false;
    public bool prevPaused = false;

    public GameObject endingObject;

    public GameObject wsPrefab;

    /// <summary>
    /// Its alpha is 0.2 while the game is paused or an event is selected, and 0 otherwise.
    /// </summary>
    public _Mono dimScreen;

    public bool pauseDuringTutorialEnabled { get; set; }
    /// <summary>
    /// While true, month steps still run Tick but the month counter does not move.
    /// </summary>
    public bool inTutorialPauseDuration { get; set; }
    /// <summary>
    /// Shortens a month step to 0.1 s and makes ScrollingTextScript treat any text as fully typed.
    /// </summary>
    public bool speedy { get; set; }

    /// <summary>
    /// Countdown to the next colour toggle of the year digits in the final years: the first toggle
    /// comes after 1 s, then one every 0.6 s.
    /// </summary>
    private float yearFlashTimer = 1f;
    private bool yearVisiable = true;
    /// <summary>
    /// With finalYear 2035 and this value 2, the year flashes during 2033 and 2034.
    /// </summary>
    private int yearStartDiff = 2;
    /// <summary>
    /// ScrollingTextScript checks this flag before typing its deselect prompt.
    /// </summary>
    public bool eventPauseEnabled = true;
    /// <summary>
    /// Denominator of the adaptation count in the summary; the top rating needs 16 of these.
    /// </summary>
    private int eventsNum = 17;


    /// <summary>
    /// Parallel to tutorialEvents: the title at index i is the key for the text at the same index.
    /// </summary>
    public string[] tutorialEventTitles;
    [TextArea(3, 30)]
    public string[] tutorialEvents;
    private Dictionary<string, int> tutorialEventToId = new Dictionary<string, int>();
    /// <summary>
    /// A tutorial appears only when its ready flag is set and its shown flag is not.
    /// </summary>
    private bool[] tutorialShown;
    private bool[] tutorialReady;
    private int numEvents = 0;
    /// <summary>
    /// Set once the final year is reached; it stops further month steps and drops the colour tag
    /// from the year text.
    /// </summary>
    private bool gameDone = false;
    private bool screenDone;

    public _Mono[] endingFadeInObjs;

    public Text welcomeText;
    public Text welcomeContinueText;

    private float _endingAlpha;
    /// <summary>
    /// Tween target for the ending fade. Reading returns the first fade object's alpha, so the
    /// array must not be empty. Writing sets every object to the value and fades the year text the
    /// opposite way: 0.25 gives the objects alpha 0.25 and the year text a grey of 0.75 with alpha
    /// 0.75.
    /// </summary>
    private float endingAlpha
    {
        get
        {
            return endingFadeInObjs[0].alpha;
        }
        set
        {
            foreach(_Mono og in endingFadeInObjs)
            {
                og.alpha = value;
                yearText.color = new Color(1 - value, 1 - value, 1 - value, 1 - value);
            }
        }
    }

    // Use this for initialization
    void Start () {
        eventStrings = new List<string>();
        finalYear = 2035;
        speedy = false;


        
        pauseDuringTutorialEnabled = true;
        inTutorialPauseDuration = false;



        // The count comes from tutorialEvents, so tutorialEventTitles needs at least as many
        // entries, and Dictionary.Add throws on a duplicate title.
        numEvents = tutorialEvents.Length;
        tutorialReady = new bool[numEvents];
        tutorialShown = new bool[numEvents];
        for (int i = 0; i < numEvents; i++)
        {
            tutorialShown[i] = false;
            tutorialReady[i] = false;
            tutorialEventToId.Add(tutorialEventTitles[i], i);
        }

        // The welcome tutorial is readied and shown at once, which sets paused from the first
        // frame.
        TutorialReady("WELCOME");
        TutorialShow("WELCOME");
    }


    /// <summary>
    /// Spawns a popup from wsPrefab with the given text and pauses. It keeps no once-only
    /// bookkeeping, so every call spawns another popup.
    /// </summary>
    public void messageShow(string s)
    {
        GameObject welcomeMessageObj = Instantiate(wsPrefab);
        WelcomeScript welcomeScript = welcomeMessageObj.GetComponent<WelcomeScript>();
        welcomeScript.welcomeText = s;
        paused = true;
    }



    /// <summary>
    /// The dictionary indexer throws KeyNotFoundException for a title that is not in
    /// tutorialEventTitles; TutorialShow and TutorialReady do the same.
    /// </summary>
    public bool isTutorialShown(string s)
    {
        int i = tutorialEventToId[s];
        return tutorialShown[i];
    }

    /// <summary>
    /// Returns true and pauses only on the first call after the title was made ready; earlier or
    /// repeated calls log and return false.
    /// </summary>
    public bool TutorialShow(string s)
    {
        int i = tutorialEventToId[s];
        if (!tutorialShown[i] && tutorialReady[i]) 
        {
            GameObject welcomeMessageObj = Instantiate(wsPrefab);
            WelcomeScript welcomeScript = welcomeMessageObj.GetComponent<WelcomeScript>();
            welcomeScript.welcomeText = tutorialEvents[i];
            paused = true;
            tutorialShown[i] = true;
            return true;
        }
        Debug.Log("This tutorial is not ready or not shown");
        return false;
    }

    /// <summary>
    /// Returns true only on the first call for a title; later calls change nothing.
    /// </summary>
    public bool TutorialReady(string s)
    {
        int i = tutorialEventToId[s];
        if(!tutorialReady[i])
        {
            tutorialReady[i] = true;
            return true;
        }
        return false;
    }


    /// <summary>
    /// Only when paused or isEventSelected differs from last frame does it search the scene for
    /// every SpriteAnimationManagerScript to pause or resume them and set the dim overlay; the
    /// previous values are stored on every call.
    /// </summary>
    private void PauseOrResumeAnimation()
    {
        if(prevPaused != paused || prevIsEventSelected != isEventSelected)
        {
            UnityEngine.Object[] managers = GameObject.FindObjectsOfType(typeof(SpriteAnimationManagerScript));
            
            if(paused || isEventSelected)
            {
                dimScreen.alpha = 0.2f;
                foreach(SpriteAnimationManagerScript s in managers)
                {
                    s.PauseAnimation(true);
                }
            }
            else
            {
                dimScreen.alpha = 0f;
                foreach (SpriteAnimationManagerScript s in managers)
                { 
                  s.ResumeAnimation();
                }
            }
        }

        prevPaused = paused;
        prevIsEventSelected = isEventSelected; 
    }
	
	// Update is called once per frame
	void LateUpdate () {



        // Runs before the click handling below, so animations react to a click's selection change
        // one frame later.
        PauseOrResumeAnimation();


        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }

        string c = "white";
        // In the last yearStartDiff years before finalYear the year digits alternate between black
        // and white; outside that window they stay white.
        if (Globals.gamePlayManagerScript.finalYear - yearStartDiff <= Globals.gamePlayManagerScript.year && Globals.gamePlayManagerScript.year < Globals.gamePlayManagerScript.finalYear)
        {
            yearFlashTimer -= Time.deltaTime;
            if (yearFlashTimer < 0)
            {
                yearFlashTimer = 0.6f;
                yearVisiable = !yearVisiable;
            }
            c = yearVisiable ? "black" : "white";
        }

        // After the game ends the colour tag is dropped, so the year shows in the Text component's
        // own colour.
        yearText.text = gameDone == false ?  "YEAR\n<color="+ c+">" + year + "</color>" : "YEAR\n" + year; 

        // Left and right buttons act the same.
        if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1)) {
            if (!paused)
            {
                // The screen position becomes a world XY; Scout casts a ray at that point.
                var wloc = (Vector2)(Camera.main.ScreenToWorldPoint(Input.mousePosition));

                Clickable c1 = this.Click(wloc.x, wloc.y);
                if (c1 != null)
                {
                    // While the selected event's description is still typing, the click is
                    // swallowed, so the player must wait for the text to finish.
                    bool readingEvent = isEventSelected && !menuText.textFinished();
                    Debug.Log("Not reading event: " + !readingEvent);

                    if (!readingEvent)
                    {


                        // Records that the event selected before this click was read to the end,
                        // so selecting it again later passes finished to setText and shows the
                        // whole text at once.
                        if (isEventSelected && menuText.textFinished())
                        {
                            selectedEvent.eventDescriptionFinished = true;
                        }

                        //IF YOU CLICKED ON A FORECAST
                        if (isEventSelected && selectedEvent.eventId == 0)
                        {
                            // These checks see the event that was selected before this click, so
                            // leaving a fully read event with id 0 or 1 readies and shows its
                            // follow-up tutorial once.
                            TutorialReady("NEW_FORECAST_READ");
                            TutorialShow("NEW_FORECAST_READ");

                        }
                        else if (isEventSelected && selectedEvent.eventId == 1)
                        {
                            TutorialReady("SECOND_FORECAST");
                            TutorialShow("SECOND_FORECAST");
                        }

                        // A clicked character becomes the only selection. In the old style the
                        // previous character goes back to Idle and the new one plays Active.
                        if (c1.nickname == "Character")
                        {
                            if (isCharacterSelected && !Globals.newStyle)
                            {
                                selectedChar.GetComponent<SpriteAnimationManagerScript>().PlayAnimation("Idle");
                            }
                            isCharacterSelected = true;
                            selectedChar = c1.GetComponent<CharacterManagerScript>();

                            if (!Globals.newStyle)
                            {
                                selectedChar.GetComponent<SpriteAnimationManagerScript>().PlayAnimation("Active");
                            }

                            isEventSelected = false;
                            selectedEvent = null;
                        }
                        else if (c1.nickname == "Event")
                        {
                            if (isCharacterSelected)
                            {
                                EventManagerScript evt = c1.GetComponent<EventManagerScript>();
                                // An occupied event ignores the click, and the character stays
                                // selected.
                                if (!evt.isOccupied)
                                {
                                    // The first click on an unchecked event only opens its
                                    // description and drops the character; only an event that is
                                    // already checked accepts the character.
                                    if (!evt.isChecked)
                                    { //select event for description
                                        if(!Globals.newStyle)
                                        {
                                            selectedChar.GetComponent<SpriteAnimationManagerScript>().PlayAnimation("Idle");
                                        }
                                        selectedChar = null;
                                        isCharacterSelected = false;

                                        isEventSelected = true;
                                        selectedEvent = c1.GetComponent<EventManagerScript>();
                                        evt.isChecked = true;
                                        evt.GetComponent<SpriteAnimationManagerScript>().PlayAnimation("Exclamation");
                                    }
                                    else
                                    { //move character to event
                                        // A character is relevant when its field is in the event's
                                        // field list. Move is called either way, but only a
                                        // relevant character occupies the event.
                                        bool relevant = false;
                                        foreach (Fields f in evt.fields)
                                        {
                                            if (selectedChar.field == f)
                                            {
                                                relevant = true;
                                            }
                                        }

                                        selectedChar.Move(evt, relevant);

                                        if (relevant)
                                        {
                                            // Frees any other event this character held, so a
                                            // character occupies at most one event.
                                            foreach (EventManagerScript e in events)
                                            {
                                                if (e != null && !e.Equals(null))
                                                {
                                                    if (e.isOccupied && e.chara.Equals(selectedChar))
                                                    {
                                                        e.isOccupied = false;
                                                        e.chara = null;
                                                    }
                                                }
                                            }

                                            evt.isOccupied = true;
                                            evt.chara = selectedChar;
                                        }

                                        // The character is deselected after the move whether or
                                        // not it was relevant.
                                        isCharacterSelected = false;
                                        if (!Globals.newStyle)
                                        {
                                            selectedChar.GetComponent<SpriteAnimationManagerScript>().PlayAnimation("Idle");
                                        }
                                        selectedChar = null;

                                    }
                                }
                            }
                            else
                            {
                                // With no character selected, a click on any event, occupied or
                                // not, selects it and marks it checked.
                                isEventSelected = true;
                                EventManagerScript e = c1.GetComponent<EventManagerScript>();
                                selectedEvent = e;
                                e.isChecked = true;
                                e.GetComponent<SpriteAnimationManagerScript>().PlayAnimation("Exclamation");
                            }
                        }
                        else if (c1.nickname == "Map")
                        {
                            if (isCharacterSelected && !Globals.newStyle)
                            {
                                selectedChar.GetComponent<SpriteAnimationManagerScript>().PlayAnimation("Idle");
                            }

                            // A map click clears both selections.
                            isEventSelected = false;
                            selectedEvent = null;
                            isCharacterSelected = false;
                            selectedChar = null;

                        }

                        // Character text appears complete at once; event text types out unless
                        // that event was already read to the end.
                        if (isCharacterSelected)
                        {
                            menuText.setText(selectedChar.charDescription, true);
                            Debug.Log("Charracter " + selectedChar.charName + " selected.");
                        }
                        else if (isEventSelected)
                        {
                            menuText.setText(selectedEvent.description, selectedEvent.eventDescriptionFinished);
                            Debug.Log("Event " + selectedEvent.eventName + " selected.");
                        }
                        else if (isCharacterSelected && isEventSelected)
                        {
                            Debug.LogError("WARNING: EVENT AND CHARACTER BOTH SELECTED");
                        }
                        else
                        {
                            Debug.Log("clearing text");
                            menuText.setText(string.Empty, false);
                        }
                    }
                }
            }
        }

        
        // The clock runs only while nothing pauses the game and no event is open; either one drops
        // the partial month, so the next month starts from zero.
        if(!isEventSelected && !paused)
        {
            countDown += Time.deltaTime;
        }
        else
        {
            countDown = 0f;
        }

        // Seconds per month step: 0.5, so a year takes 6 s, or 0.1 in speedy mode, which is 1.2 s
        // a year.
        float TIME_PER_MONTH = 0.5f;
        if(speedy)
        {
            TIME_PER_MONTH = 0.1f;
        }

        // The block runs only before the game is done, and Tick at its end runs on every step,
        // even one where a tutorial pause keeps the month from moving.
        if ( countDown >= TIME_PER_MONTH && !gameDone) { 
            if (!inTutorialPauseDuration)
            {
                month += 1;
            }
            countDown = 0.0f; 
            // One step after month 12 wraps to January of the next year; with finalYear 2035, the
            // step after December 2034 gives January 2035 and ends the game.
            if(month == 13)
            {
                year += 1;
                month = 1;
                if(year == finalYear)
                {
                    // gameDone blocks further month steps, and paused blocks clicks and the clock,
                    // before the 3 s ending fade begins.
                    gameDone = true;
                    paused = true;
                    //reveal text about finishing
                    Sequence s = DOTween.Sequence();
                    // Tweens endingAlpha from its current value to 1 over 3 seconds; the callback
                    // that builds the ending runs after the fade completes.
                    s.Append(DOTween.To(() => endingAlpha, x => endingAlpha = x, 1f, 3f));
                    s.AppendCallback(() =>
                    {
                        // Centres both welcome texts horizontally and keeps their y and z.
                        welcomeText.rectTransform.localPosition = new Vector3(0, welcomeText.rectTransform.localPosition.y, welcomeText.rectTransform.localPosition.z);
                        welcomeContinueText.rectTransform.localPosition = new Vector3(0, welcomeContinueText.rectTransform.localPosition.y, welcomeContinueText.rectTransform.localPosition.z);

                        string summary = "SCORE BREAKDOWN:\n";
                        summary += "Food resources: " + impact[(int)Impact.FOOD] + " / " + totalImpact[(int)Impact.FOOD] + " accomplished.\n";
                        summary += "Water resources: " + impact[(int)Impact.WATER] + " / " + totalImpact[(int)Impact.WATER] + " accomplished.\n";
                        summary += "Urban resources: " + impact[(int)Impact.CITY] + " / " + totalImpact[(int)Impact.CITY] + " accomplished.\n";
                        summary += "Natural resources: " + impact[(int)Impact.NATURE] + " / " + totalImpact[(int)Impact.NATURE] + " accomplished.\n";
                        summary += "Total adaptations: " + victories + " / " + eventsNum + ".\n\n";
                        // Later checks overwrite earlier ones, so the bands are 0-3, 4-6, 7-9,
                        // 10-12, 13-15 and 16 or more; 11 victories passes the 4, 7 and 10 checks
                        // and ends on the 10 message.
                        string adjective = "Ouch. Try harder next time!" ;
                        if (victories >= 4)
                            adjective = "With a bit more practice, you might be able to save us!";
                        if (victories >= 7)
                            adjective = "Not bad! Almost a hero.";
                        if (victories >= 10)
                            adjective = "Impressive! A standard hero.";
                        if (victories >= 13)
                            adjective = "A worthy hero! The Earth thanks you for your effort.";
                        if (victories >= 16)
                            adjective = "You are an epic hero!";
                        summary += adjective;
                        summary += "\nThank you for playing!";
                        Debug.Log(summary);

                        
                        // The slots are 1 intro, one per eventStrings entry, 4 epilogues, the
                        // summary and FINAL, which is 7 + count; with 3 event strings the array
                        // holds 10 entries, indices 0 to 9.
                        string[] strings = new string[7 + eventStrings.Count];
                        strings[0] = "You have reached the end of this adventure! Having prevented great economic and natural catastrophes, our four heroes part ways.";

                        // templ is pre-incremented before each write, so the event strings start
                        // at index 1, right after the intro.
                        int templ = 0;
                        for(int i = 0; i < eventStrings.Count; i++)
                        {
                            strings[++templ] = eventStrings[i];
                        }

                        // Both branches write exactly four epilogue lines, which keeps the array
                        // size correct.
                        if (Globals.newStyle)
                        {
                            strings[++templ] = "Rick, having encountered several breakthroughs during his work, now heads a national initiative to artificially summon lightning storms from his fingertips.";
                            strings[++templ] = "Cierra, inspired by video games, returned to aeronautical engineering and has taken up an interest in airships.";
                            strings[++templ] = "Eleanor formed the world's first advanced school for animals.";
                            strings[++templ] = "Satisfied with his work revolutionizing agriculture, Theodore retired to become a farmer-cowboy living alongside the new strains of wheat he developed.";
                        } else
                        {
                            strings[++templ] = "Lydia, having encountered several breakthroughs during her work, now heads a national initiative to artificially summon lightning storms from her fingertips.";
                            strings[++templ] = "Cid, inspired by video games, returned to aeronautical engineering and has taken up an interest in airships.";
                            strings[++templ] = "Terra formed the world's first advanced school for animals.";
                            strings[++templ] = "Nobody knew where Moog went. He dissapeared without a trace.";
                        }
                        strings[++templ] = summary;
                        strings[++templ] = "FINAL";

                        GameObject ending = Instantiate(endingObject);
                        EndingScript scr = ending.GetComponent<EndingScript>();
                        // The ending object receives the whole array through its welcomeText
                        // field, with FINAL as the last entry.
                        scr.welcomeText = strings;

                    });
                    s.Play();

                }
            }

            Tick(); } }

    /// <summary>
    /// One month step: ticks every live event, steps every character in the list and lets the
    /// success message queue deliver anything due in the current year and month.
    /// </summary>
    void Tick()
    {
        foreach(EventManagerScript e in events)
        {
            if(e != null && !e.Equals(null))
            {
                e.Tick();
            }
        }

        foreach(CharacterManagerScript c in characters)
        {
            c.Step();
        }

        Globals.successMessageManagerScript.Tick();
    }

    public Clickable Click(float xpos, float ypos)
    {
        Debug.Log("Click at " + xpos + ", " + ypos);
        Clickable result = Scout(xpos, ypos);
        if(result != null)
        {
            Debug.Log("Clicked on " + result.nickname);
        }
        return result;
    }

    /// <summary>
    /// Returns the Clickable on the collider hit at the world point, or null when nothing is hit; a
    /// hit collider without a Clickable logs an error and also gives null.
    /// </summary>
    public Clickable Scout(float xpos, float ypos)
    {
        RaycastHit hitobj;
        // The ray starts at z=100 and points toward -z with no length limit; the mask 1 << layer
        // index limits it to the Clickable layer, and Raycast reports the nearest hit along the
        // ray.
        Physics.Raycast(new Vector3(xpos, ypos, 100), new Vector3(0, 0, -1), out hitobj, Mathf.Infinity, 1 << LayerMask.NameToLayer("Clickable"));
        // The hit struct stays at its default when nothing is hit, so a null collider means no
        // hit.
        if(hitobj.collider == null)
        {
            Debug.Log("null");
            return null;
        }
        
        if(hitobj.collider.GetComponent<Clickable>() == null)
        {
            Debug.LogError("Collider did not have a clickable object");
        }

        return hitobj.collider.GetComponent<Clickable>();
    }
}
