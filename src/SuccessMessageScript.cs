/*
 * Stores messages with a delivery year and month. On each Tick from the game manager's month step,
 * it shows through messageShow every message whose date equals the current year and month.
 */
using System.Collections.Generic;
using UnityEngine;

public class SuccessMessageScript : MonoBehaviour
{
    class SuccessMessage
    {
        public int deliverYear;
        public int deliverMonth;
        public string message;

        public SuccessMessage(int dy, int dm, string m)
        {
            deliverYear = dy;
            deliverMonth = dm;
            message = m;
        }
    }

    List<SuccessMessage> messages;

    // Use this for initialization
    void Start()
    {
        messages = new List<SuccessMessage>();
    }

    public void AddMessage(int startYear, int startMonth, int forecastMonths, string s)
    {
        // Starting in October with 5 months ahead gives month (10 + 5) % 12 = 3 and, since 15 >
        // 12, the next year; a sum of exactly 12 maps to December of the same year.
        int deliverYear = startYear + forecastMonths / 12;
        int deliverMonth = (startMonth + forecastMonths % 12) % 12;
        if(deliverMonth == 0)
        {
            deliverMonth = 12;
        }
        if (startMonth + forecastMonths % 12 > 12)
        {
            deliverYear++;
        }
        messages.Add(new SuccessMessage(deliverYear, deliverMonth, s));
    }

    public void Tick()
    {
        foreach(SuccessMessage m in messages)
        {
            if(m.deliverYear == Globals.gamePlayManagerScript.year && m.deliverMonth == Globals.gamePlayManagerScript.month)
            {
                Globals.gamePlayManagerScript.messageShow(m.message);
            }
        }
    }
}
