/*
 * Plays the game through the Play helper's scene loads and host-style commands (wait seconds,
 * click or rclick at a world point, key), then asserts on the scripts' public state, label texts,
 * sprite alphas and the log. FirstEvent is the shared lead-in for tests that need a live event on
 * the map. The other tests load the title or Main scene themselves.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Fields = GamePlayManagerScript.Fields;
using Impact = GamePlayManagerScript.Impact;

public class GameTests
{
	static GamePlayManagerScript game { get { return Play.game; } }

	// Main, with the heroes of January and February welcomed and the first event on the map.
	static EventManagerScript FirstEvent()
	{
		Play.MainScene();
		Play.Run(() => game.events[0].hasStarted && Play.Popup() == null);
		return game.events[0];
	}

	[Fact]
	public void TitleBlinksThenLoadsMainOnALeftClickAboutOnARightClickAndQuitsOnEscape()
	{
		// Starts from 800 by 600 full screen. After 0.1 s the title is expected to have set a 1024
		// by 576 window.
		Screen.SetResolution(800, 600, true);
		Play.Title();
		Play.Do("wait 0.1");
		Assert.Equal((1024, 576, false), (Screen.width, Screen.height, Screen.fullScreen));
		Assert.True(Play.Get<TitleScrollScript>("Logo").ys <= 0);
		Assert.Equal("", Play.Text("StartText"));
		// The prompt is blank at 0.1 s, shown by 2.7 s and blank again by 3.5 s, so it blinks.
		Play.Do("wait 2.6");
		Assert.Equal("CLICK TO START - RIGHT CLICK: ABOUT", Play.Text("StartText"));
		Play.Do("wait 0.8");
		Assert.Equal("", Play.Text("StartText"));
		// After a left click the sound plays, but the scene changes only between 0.6 and 0.8 s
		// later.
		Play.Do("click 0 0", "wait 0.6");
		Assert.True(Play.Get<AudioSource>("StartText").isPlaying);
		Assert.Equal("Title", Engine.scene);
		Play.Do("wait 0.2");
		Assert.Equal("Main", Engine.scene);

		Play.Title();
		Play.Do("rclick 0 0", "wait 0.8");
		Assert.Equal("About", Engine.scene);
		Play.Title();
		Play.Do("key Escape");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void AboutReturnsToTitleOnALeftClick()
	{
		Play.Title();
		// In About a right click does nothing. A left click returns to Title within the click's
		// own step, with no wait.
		Play.Do("rclick 0 0", "wait 0.8", "rclick 0 0");
		Assert.Equal("About", Engine.scene);
		Play.Do("click 0 0");
		Assert.Equal("Title", Engine.scene);
	}

	[Fact]
	public void ClockCountsMonthsRollsYearsFlashesTheYearAndStopsWhilePaused()
	{
		Play.MainScene();
		Play.Close();
		game.year = 2017;
		game.month = 12;
		// 0.55 s is enough to roll December 2017 into January 2018, and the year shows in white.
		Play.Do("wait 0.55");
		Assert.Equal((2018, 1), (game.year, game.month));
		Assert.Equal("YEAR\n<color=white>2018</color>", Play.Text("YearText"));
		game.speedy = true;
		Play.Do("wait 0.3");
		Assert.Equal(4, game.month);
		game.speedy = false;

		game.year = 2033;
		// In 2033 the year flashes: black at 0.1 s, then white again a second later.
		Play.Do("wait 0.1");
		Assert.Equal("YEAR\n<color=black>2033</color>", Play.Text("YearText"));
		Play.Do("wait 1");
		Assert.Equal("YEAR\n<color=white>2033</color>", Play.Text("YearText"));

		game.paused = true;
		SpriteRenderer rick = Play.Get<SpriteRenderer>("Rick");
		// The frame is read after the pause has had 0.1 s to take hold. Over the next 1.25 s the
		// screen dims to alpha 0.2 while the month and the sprite stay put.
		Play.Do("wait 0.1");
		Sprite frame = rick.sprite;
		int month = game.month;
		Play.Do("wait 1.25");
		Assert.Equal((0.2f, month), (Play.Get<SpriteRenderer>("DimScreen").color.a, game.month));
		Assert.Same(frame, rick.sprite);
		game.paused = false;
		Play.Do("wait 0.25");
		Assert.Equal(0f, Play.Get<SpriteRenderer>("DimScreen").color.a);
		Assert.NotSame(frame, rick.sprite);
		Play.Do("key Escape");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void HintsShowOnceWhenReadyAndPopupsTypeFadeInIconsAndCloseOnAClick()
	{
		Play.MainScene();
		WelcomeScript welcome = Play.Popup();
		Assert.True(game.paused && game.isTutorialShown("WELCOME"));
		// Typing speed is measured by how far the <color=black> marker moves: 29 to 31 characters
		// in one second.
		int typed = Play.Text("WelcomeText").IndexOf("<color=black>");
		Play.Do("wait 1");
		Assert.InRange(Play.Text("WelcomeText").IndexOf("<color=black>") - typed, 29, 31);
		// A click during typing leaves the popup open. Once the text and continue prompt are
		// complete, a second click destroys the popup and unpauses the game.
		Play.Do("click -3 -3");
		Assert.False(welcome == null);
		Play.Do("wait 5");
		Assert.Equal("<click to continue><color=black></color>", Play.Text("WelcomeContinueText"));
		Play.Do("click -3 -3");
		Assert.True(welcome == null);
		Assert.False(game.paused);
		// TutorialShow gives false both for a hint already shown and for GOOD_LUCK, which comes
		// only after two events are done.
		Assert.False(game.TutorialShow("WELCOME"));
		Assert.False(game.TutorialShow("GOOD_LUCK"));

		Play.Do("wait 0.1");
		Assert.StartsWith("Meet Rick", Play.Popup().welcomeText);
		// The hero popup's portrait child starts at alpha 0 and is fully faded in by 1.5 s.
		SpriteRenderer portrait = Play.Popup().transform.GetChild(0).GetComponent<SpriteRenderer>();
		Assert.Equal(0f, portrait.color.a);
		Play.Do("wait 1.5");
		Assert.True(portrait.color.a >= 1f);
		Play.Close();
		game.messageShow("Hello");
		Assert.True(game.paused);
		Play.Do("wait 0.1");
		Assert.Equal("Hello ", Play.Popup().welcomeText);
	}

	[Fact]
	public void EventListBecomesHiddenEventsWithFieldsImpactsAndTotalsAndReportsAMalformedEntry()
	{
		Play.MainScene();
		Play.Do("wait 0.1");
		Assert.Equal(17, game.events.Count);
		EventManagerScript floods = game.events[2];
		Assert.Equal(new[] { Fields.CLI, Fields.UBN }, floods.fields);
		Assert.Equal(new[] { Impact.WATER, Impact.CITY }, floods.impacts);
		// The third entry has two fields and two impacts. It starts in August 2018 with 10
		// forecast and 4 preparation months at cell (7, 3), and is still off the board at x -100.
		Assert.Equal((2018, 8, 10f, 4f, 7, 3), (floods.startYear, floods.startMonth, floods.forecastMonths, floods.preparationMonths, floods.startX, floods.startY));
		Assert.StartsWith("Flash floods", floods.badMessage);
		Assert.Equal(-100f, floods.x);
		// Over the 17 events the per-field totals add up to 22 projects and 33 impact.
		Assert.Equal(new[] { 7, 4, 5, 6 }, game.totalProjects);
		Assert.Equal(new[] { 7, 10, 8, 8 }, game.totalImpact);

		EventTrackerScript tracker = new GameObject("Tracker").AddComponent<EventTrackerScript>();
		tracker.eventPrefab = Play.Get<EventTrackerScript>("EventTracker").eventPrefab;
		// A malformed entry is reported through Globals.Assert's Assertion failed line but still
		// adds an eighteenth event.
		tracker.events = new[] { "NO FIELD\nA quiet year.---1,2---2020,1,8,3---Water" };
		Play.Do("wait 0.1");
		Assert.Contains("Assertion failed", Play.log.ToString());
		Assert.Equal(18, game.events.Count);
	}

	[Fact]
	public void EventsAppearShrinkAndAreWonWhileTheSecondHoldsTheCalendarUntilTwoAreDone()
	{
		EventManagerScript first = FirstEvent();
		Assert.Equal((2016, 3, 4.5f, 4.5f), (game.year, game.month, first.x, first.y));
		Assert.True(first.GetComponent<AudioSource>().isPlaying);
		Assert.True(game.isTutorialShown("NEW_FORECAST_APPEARS"));
		Play.Do("wait 0.5");
		// Half a second in, child 0 (the forecast bar) is at 6/8 width, while the preparation bar
		// is still full.
		Assert.Equal((6 / 8f, 1f), (first.transform.GetChild(0).localScale.x, first.transform.GetChild(1).localScale.x));

		CharacterManagerScript rick = game.characters[0], eleanor = game.characters[1];
		rick.xy = first.xy;
		first.chara = rick;
		Play.Run(() => game.events[1].hasStarted);
		EventManagerScript second = game.events[1];
		Assert.True(game.inTutorialPauseDuration);
		eleanor.xy = second.xy;
		second.chara = eleanor;
		Play.Do("wait 1.1");
		// 1.1 s later the first event is won and destroyed. The month is 5, there is one victory,
		// its message is kept and one project is counted at index 0.
		Assert.True(first == null);
		Assert.Equal((5, 1), (game.month, game.victories));
		Assert.Contains("The coast kept cool through the great heat wave of 2016.", game.eventStrings);
		Assert.Equal(new[] { 1, 0, 0, 0 }, game.projects);
		Play.Run(() => second == null);
		Assert.True(game.isTutorialShown("GOOD_LUCK"));
		// Once the second event is also won, GOOD_LUCK is shown and the hold lifts, with the
		// calendar at July 2018.
		Assert.Equal((2018, 7, 2, false), (game.year, game.month, game.victories, game.inTutorialPauseDuration));
	}

	[Fact]
	public void WithoutTheTutorialHoldAWonEventsMessagePopsUpWhenItWouldHaveStruckAndAMissedOneFails()
	{
		EventManagerScript first = FirstEvent();
		// With the hold off, the won event's message pops up in November 2016, when it would have
		// struck.
		game.pauseDuringTutorialEnabled = false;
		game.characters[0].xy = first.xy;
		first.chara = game.characters[0];
		Play.Run(() => game.year == 2016 && game.month == 11);
		Assert.Equal("The coast kept cool through the great heat wave of 2016. ", Play.Popup().welcomeText);

		EventManagerScript second = game.events[1];
		Vector2 cell = second.xy;
		// The unattended second event fails by July 2018. Its FailMarker copy sits on its cell and
		// is gone after 2.1 s, past the 2 s timer set on the template.
		Play.Run(() => second == null);
		Assert.Equal((1, 2018, 7), (game.victories, game.year, game.month));
		Assert.Contains("The wetlands dried out, and the marsh birds never came back.", game.eventStrings);
		GameObject marker = GameObject.Find("FailMarker");
		Assert.Equal(cell, (Vector2) marker.transform.position);
		Play.Do("wait 2.1");
		Assert.True(marker == null);
	}

	[Fact]
	public void HeroArrivesInItsFirstMonthWithItsPopupSoundPauseAndIdleNewAnimation()
	{
		Play.MainScene();
		Play.Close();
		Play.Do("wait 0.1");
		CharacterManagerScript rick = game.characters[0];
		Assert.Equal((3.5f, 5.5f), (rick.x, rick.y));
		Assert.True(game.paused);
		Assert.True(rick.GetComponent<AudioSource>().isPlaying);
		// The portrait child was built with rick_welcome, yet the copy shows rick_portrait, the
		// hero's newStyleSprite.
		Assert.Equal("rick_portrait", Play.Popup().transform.GetChild(0).GetComponent<SpriteRenderer>().sprite.name);
		Assert.StartsWith("rick_idle_", rick.spriteRenderer.sprite.name);
		Assert.Equal(-1000f, game.characters[1].x);
	}

	[Fact]
	public void ClicksSelectHeroesOpenEventsSendHeroesAndClearOnTheMap()
	{
		EventManagerScript first = FirstEvent();
		CharacterManagerScript rick = game.characters[0], eleanor = game.characters[1];
		// Clicks are world points: (4.5, 4.5) is the event, (12.5, 6.5) Eleanor's cell, (3.5, 5.5)
		// Rick's cell and (0.5, 0.5) an empty corner of the map.
		Play.Do("click 4.5 4.5");
		Assert.Equal((true, first), (game.isEventSelected, game.selectedEvent));
		Assert.Equal("exclamation_0", first.spriteRenderer.sprite.name);
		Play.Do("click 12.5 6.5");
		Assert.False(game.isCharacterSelected);
		Play.Do("wait 3", "click 12.5 6.5");
		Assert.Equal((true, eleanor, false), (game.isCharacterSelected, game.selectedChar, game.isEventSelected));
		Assert.True(game.isTutorialShown("NEW_FORECAST_READ"));
		Play.Do("click 0.5 0.5");
		Assert.True(game.isCharacterSelected);
		Play.Close();

		// Eleanor reaches the event by 0.4 s but is back on her cell 1.2 s later, leaving the
		// event free. Rick, sent the same way, stays and occupies it.
		Play.Do("click 4.5 4.5", "wait 0.4");
		Assert.Equal((4.5f, 4.5f), (eleanor.x, eleanor.y));
		Play.Do("wait 1.2");
		Assert.Equal((12.5f, 6.5f, false), (eleanor.x, eleanor.y, first.isOccupied));

		Play.Do("click 3.5 5.5", "click 4.5 4.5", "wait 0.4");
		Assert.Equal((4.5f, 4.5f, true, rick), (rick.x, rick.y, first.isOccupied, first.chara));
		Play.Do("wait 1.2", "click 12.5 6.5");
		Assert.True(game.isCharacterSelected);
		Play.Do("click 0.5 0.5");
		Assert.False(game.isCharacterSelected || game.isEventSelected);

		// A collider-only box at z 50 on the same point does not hide the map from Scout.
		new GameObject("Wall").AddComponent<BoxCollider>().transform.position = new Vector3(0.5f, 0.5f, 50);
		Assert.Equal("Map", game.Scout(0.5f, 0.5f).nickname);
	}

	[Fact]
	public void MenuTypesEventsWithASizedTitleShowsHeroesWholeAndHidesWhenEmpty()
	{
		EventManagerScript first = FirstEvent();
		Play.Do("click 4.5 4.5", "wait 0.5");
		// The title line shows in capitals at size 13, and the description types behind a black
		// marker.
		Assert.StartsWith("<size=13>HEAT WAVE</size>\nClima<color=black>", Play.Text("MenuText"));
		Assert.Equal(1f, Play.Get<SpriteRenderer>("Menu").color.a);
		Play.Do("wait 2.5");
		Assert.Equal("<size=13>HEAT WAVE</size>\n" + first.description.Split('\n')[1] + "<color=black></color>", Play.Text("MenuText"));
		Assert.Equal("<DESELECT TO UNPAUSE><color=black></color>", Play.Text("MenuFinishedText"));
		Play.Do("click 3.5 5.5");
		Play.Close();
		Assert.Equal("<size=13>RICK, CLIMATOLOGIST</size>\nReads the sky and the seas. Sent to Climate forecasts.<color=black></color>", Play.Text("MenuText"));
		Play.Do("click 0.5 0.5", "wait 0.1");
		Assert.Equal("", Play.Text("MenuText"));
		Assert.Equal(0f, Play.Get<SpriteRenderer>("Menu").color.a);

		// A description with no newline becomes the title alone, and selecting the event again
		// does not retype it.
		first.description = "Heat wave ahead.";
		first.eventDescriptionFinished = false;
		Play.Do("click 4.5 4.5", "wait 1");
		Assert.Equal("<size=13>Heat wave ahead.</size><color=black></color>", Play.Text("MenuText"));
		Play.Do("click 0.5 0.5", "click 4.5 4.5");
		Assert.Equal("<size=13>Heat wave ahead.</size><color=black></color>", Play.Text("MenuText"));
	}

	[Fact]
	public void EndingFadesInThenTypesEachPageOnAClickAndReturnsToTitle()
	{
		Play.MainScene();
		Play.Close();
		game.year = 2034;
		game.month = 12;
		game.eventStrings.Add("A message.");
		// From December 2034 the game pauses, and after 2 s the ending screen and year text are
		// about half faded in.
		Play.Do("wait 0.5", "wait 1.5");
		Assert.True(game.paused);
		Assert.InRange(Play.Get<SpriteRenderer>("EndingScreen").color.a, 0.4f, 0.6f);
		Assert.InRange(Play.Get<UnityEngine.UI.Text>("YearText").color.a, 0.4f, 0.6f);
		Play.Do("wait 1.6");
		EndingScript ending = (EndingScript) Object.FindObjectsOfType(typeof(EndingScript)).Single();
		string[] pages = ending.welcomeText;
		Assert.Equal(8, pages.Length);
		Assert.Equal("A message.", pages[1]);
		Assert.StartsWith("Rick", pages[2]);
		Assert.StartsWith("Satisfied with his work", pages[5]);
		Assert.Contains("Total adaptations: 0 / 17.\n\nOuch. Try harder next time!", pages[6]);
		// Each of the 7 pages is typed in full, then advanced by a click. After the seventh click
		// the title scene is back.
		for (int i = 0; i < 7; i++)
		{
			Play.Run(() => ending.finished);
			Assert.Equal(pages[i] + "<color=black></color>", Play.Text("WelcomeText"));
			Play.Do("click 0 0");
		}
		Assert.Equal("Title", Engine.scene);
	}

	[Fact]
	public void AnimationsPlayAtTheirRateLoopOrStopPauseResumeAndReportUnknownNames()
	{
		Play.Title();
		GameObject go = new GameObject("Animated");
		SpriteRenderer renderer = go.AddComponent<SpriteRenderer>();
		foreach (string name in new[] { "Spin", "Pop" })
		{
			SpriteAnimationScript a = go.AddComponent<SpriteAnimationScript>();
			a.animationName = name;
			a.rate = 10;
			a.loop = name == "Spin";
			a.loopTimes = 2;
			a.sprites = new[] { new Sprite { name = name + "0" }, new Sprite { name = name + "1" }, new Sprite { name = name + "2" } };
		}
		SpriteAnimationManagerScript player = go.AddComponent<SpriteAnimationManagerScript>();
		// Each wait adds 0.1 s to the animation timer, which is one step at rate 10, then reports
		// the sprite showing.
		string Frames(int n) { return string.Join(" ", Enumerable.Range(0, n).Select(i => { Play.Do("wait 0.1"); return renderer.sprite.name; })); }

		// Spin loops twice over 3 frames. Steps 1 to 5 show frames 1, 2, 0, 1, 2, and from step 6
		// (3 × 2) it holds its last frame.
		Assert.Equal("Spin1 Spin2 Spin0 Spin1 Spin2 Spin2 Spin2", Frames(7));
		// Pop does not loop. It shows frame 1 at once, stays there while paused, then moves to
		// frame 2 and holds it.
		player.PlayAnimation("Pop", 1);
		Assert.Equal("Pop1", renderer.sprite.name);
		player.PauseAnimation(true);
		Assert.Equal("Pop1 Pop1", Frames(2));
		player.ResumeAnimation();
		Assert.Equal("Pop2 Pop2", Frames(2));
		player.PlayAnimation("Dance");
		Assert.Contains("No animation named Dance on Animated", Play.log.ToString());
	}

	[Fact]
	public void FiresShowInTheirYearAndGoAndWorldChangeFlashesThenStays()
	{
		Play.MainScene();
		Play.Close();
		game.year = 2021;
		// In their year the fires are hidden at 0.3 s, fully shown a second later, and destroyed
		// 0.8 s after that.
		SpriteRenderer fire = Play.Get<SpriteRenderer>("Fire"), coast = Play.Get<SpriteRenderer>("FloodedCoast");
		Play.Do("wait 0.3");
		Assert.Equal(0f, fire.color.a);
		Play.Do("wait 1");
		Assert.Equal(1f, fire.color.a);
		Play.Do("wait 0.8");
		Assert.True(fire == null);

		game.year = 2027;
		Play.Do("wait 0.1");
		// The coast's alpha starts below zero, at -1, then reaches 1 and stays there.
		Assert.Equal(-1f, coast.color.a);
		Play.Do("wait 0.6");
		Assert.Equal(1f, coast.color.a);
		Play.Do("wait 5");
		Assert.Equal(1f, coast.color.a);
	}

	[Fact]
	public void CameraIsLetterboxedOrPillarboxedTo16By9AndFpsIsAveraged()
	{
		Play.Title();
		Play.Do("wait 0.1");
		Screen.SetResolution(1024, 768, false);
		Play.Do("click 0 0", "wait 0.8");
		Rect rect = Camera.main.rect;
		// 1024 by 768 is 4:3, so a 16:9 view is 576 pixels high. That is 0.75 of the screen, with
		// 0.125 left above and below.
		Assert.Equal((0f, 0.125f, 1f, 0.75f), (rect.x, rect.y, rect.width, rect.height));

		Screen.SetResolution(2520, 1080, false);
		Camera wide = new GameObject("Wide").AddComponent<Camera>();
		wide.gameObject.AddComponent<AspectAdaptor>();
		Play.Do("wait 0.1");
		// At 2520 by 1080 the view is 1920 pixels wide, or 0.7619 of the screen, leaving 0.1190 on
		// each side.
		Assert.Equal(0.1190476f, wide.rect.x, 5);
		Assert.Equal(0.7619048f, wide.rect.width, 5);
		Assert.Equal((0f, 1f), (wide.rect.y, wide.rect.height));
		Assert.Equal("FPS: 60", Play.Text("FpsText"));
	}

	[Fact]
	public void GlobalsCacheLookupsAssertOnlyLogsAndHelpersWork()
	{
		Play.MainScene();
		GamePlayManagerScript first = game;
		Play.Do("wait 0.1");
		Assert.Equal(8, game.characters[0].gameObject.layer);
		Play.Do("key Escape");
		Play.MainScene();
		// Each Main load gives a new manager, and the one found afterwards belongs to the current
		// scene.
		Assert.NotSame(first, game);
		Assert.Same(Play.Get<GamePlayManagerScript>("GamePlayManager"), game);

		Globals.Assert(false, "context");
		Assert.EndsWith("context\nAssertion failed\n", Play.log.ToString().Replace("\r", ""));
		Globals.PlayOneShot(new AudioClip());
		AudioSource source = Engine.objects.Last().GetComponent<AudioSource>();
		Assert.Equal((0.5f, true), (source.volume, source.isPlaying));
		// Only CLICK, Click and click are replaced, while cLick stays.
		Assert.Equal("TAP to start. Tap here, tap there, cLick.", Globals.replaceWithMobileText("CLICK to start. Click here, click there, cLick."));

		_Mono mono = new GameObject("Mono").AddComponent<_Mono>();
		mono.xyz = new Vector3(1, 2, 3);
		mono.xys = new Vector2(4, 5);
		mono.angle = 90;
		mono.alpha = 0.5f;
		// With no renderer on the object, the alpha set reads back as 0.
		Assert.Equal((1f, 2f, 3f, 4f, 5f, 90f, 0f), (mono.x, mono.y, mono.z, mono.xs, mono.ys, mono.angle, mono.alpha));
	}

	[Fact]
	public void AnEventWonAndDueInTheSameMonthIsOnlyWon()
	{
		EventManagerScript first = FirstEvent();
		// A Failure right after Victory in the same month counts once, as a win, with no failure
		// message or FailMarker.
		first.Victory();
		first.Failure();
		Play.Do("wait 0.1");
		Assert.Equal((1, 1), (game.eventFinished, game.victories));
		Assert.DoesNotContain("The heat wave of 2016 caught the coast unprepared.", game.eventStrings);
		Assert.Null(GameObject.Find("FailMarker"));
	}

	[Fact]
	public void TheEndingsContinuePromptShowsWholeOnAShortPage()
	{
		Play.MainScene();
		Play.Close();
		// A copy of the ending template with a one-word page shows the whole continue prompt
		// within 1 s.
		GameObject ending = Object.Instantiate(game.endingObject);
		ending.GetComponent<EndingScript>().welcomeText = new[] { "Short.", "FINAL" };
		Play.Do("wait 1");
		Assert.Equal("<click to continue><color=black></color>", Play.Text("WelcomeContinueText"));
	}
}
