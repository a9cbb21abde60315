/*
 * Turns each text entry in events into an event object at start-up. Each entry is split into
 * description, location, timing and impact sections, plus optional good and bad messages. Fields
 * and impacts are found by keyword, the result can be logged, and the filled-in EventManagerScript
 * goes into the game play manager's events list.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class EventTrackerScript : MonoBehaviour {

	public string[] events;
	public bool printOutput = true;
	public GameObject eventPrefab;

	void Start () {

		string[] fieldsArray = {"Climate", "Urban", "Ecology", "Agriculture"};
		string[] impactArray = {"Agriculture", "Water", "Urban", "Nature"};

		foreach(string s in events)
		{
			// Sections are separated by "---", and empty sections are dropped, so an empty section
			// shifts every section after it.
			string[] items = s.Split(new string[] {"---"}, StringSplitOptions.RemoveEmptyEntries);

			Globals.Assert(items.Length >= 4, "Sane file length");

			string description = items[0];
			string[] loc = items[1].Split(',');
			Globals.Assert(loc.Length == 2, "Sane location length");

			int[] intloc = new int[loc.Length];

			int counter;
			for (counter = 0; counter < loc.Length; counter++){
				// A value that fails to parse is left as 0 by TryParse.
				Int32.TryParse(loc[counter].Trim(), out intloc[counter]);
			}

			string[] time = items[2].Split(',');

			Globals.Assert(time.Length == 4, "Sane time length");

			// The time section is start year, start month, forecast months and preparation months,
			// in that order.
			int sYear, sMonth, fTime, pTime;
			Int32.TryParse(time[0].Trim(), out sYear);
			Int32.TryParse(time[1].Trim(), out sMonth);
			Int32.TryParse(time[2].Trim(), out fTime);
			Int32.TryParse(time[3].Trim(), out pTime);

			List<GamePlayManagerScript.Fields> fields = new List<GamePlayManagerScript.Fields>();
			List<GamePlayManagerScript.Impact> impacts = new List<GamePlayManagerScript.Impact>();

			// A field is added whenever its keyword appears anywhere in the description. Its
			// position in fieldsArray is used as the enum value, so this order must match
			// GamePlayManagerScript.Fields.
			for(counter = 0; counter < fieldsArray.Length; counter++){
				if(description.Contains(fieldsArray[counter]))
					fields.Add((GamePlayManagerScript.Fields) counter);
			}

			Globals.Assert(fields.Count >= 1, "Requires at least one field. Description: " + description);

			// Impacts are matched the same way, but against the fourth section instead of the
			// description.
			for(counter = 0; counter < impactArray.Length; counter++){
				if(items[3].Contains(impactArray[counter]))
					impacts.Add((GamePlayManagerScript.Impact) counter);
			}

			string goodMessage = string.Empty;
			string badMessage = string.Empty;

			// Messages come as a pair: any extra section requires exactly six sections, with the
			// fifth as the good message and the sixth as the bad one.
			if(items.Length > 4){
				Globals.Assert(items.Length == 6, "Sane file length for existing messages");
				goodMessage = items[4];
				badMessage = items[5];
			}

			if(printOutput){
				Debug.Log("---New Event---");
				Debug.Log("At location " + intloc[0] + ", " + intloc[1]);
				Debug.Log("Start at year " + sYear + " in month " + sMonth + ", with " + pTime + " to prepare and " + fTime + " months to strike.");
				string fieldStr = "Requires field of: ";
				foreach (GamePlayManagerScript.Fields f in fields){
					fieldStr += fieldsArray[(int) f] + " ";
				}
				Debug.Log(fieldStr);
				string impactStr = "Impact field of: ";
				foreach (GamePlayManagerScript.Impact i in impacts){
					impactStr += impactArray[(int) i] + " ";
				}
				Debug.Log(impactStr);
				if(goodMessage != string.Empty)
					Debug.Log("Good message: " + goodMessage);
				if(badMessage != string.Empty)
					Debug.Log("Bad message: " + badMessage);
			}

			GameObject go = Instantiate(eventPrefab);
			EventManagerScript ems = go.GetComponent<EventManagerScript> ();
			ems.startX = intloc[0];
			ems.startY = intloc[1];
			ems.description = description;
			ems.badMessage = badMessage;
			ems.goodMessage = goodMessage;
			ems.fields = fields;
			ems.impacts = impacts;
			ems.startMonth = sMonth;
			ems.startYear = sYear;
			ems.forecastMonths = fTime;
			ems.preparationMonths = pTime;
			Globals.gamePlayManagerScript.events.Add(ems);
		}

	}
}
