/*
 * Hides its sprite, then blinks it for five seconds while the game year equals startingYear, and
 * leaves it fully opaque after that.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class WorldChangeScript : _Mono
{
    float timer = 0f;
    float timer2 = 0f;

    string text;

    public int startingYear;

	bool started = false;

    float mul = 1f;

	// Use this for initialization
	void Start ()
    {
        alpha = 0f;
	}
	
	// Update is called once per frame
	void Update ()
    {
		if (startingYear == Globals.gamePlayManagerScript.year)
		{
            timer -= Time.deltaTime;
            timer2 += Time.deltaTime;

			if (timer < 0f && timer2 < 5f)
			{
				mul *= -1f;
                // mul flips between -1 and 1, giving phases of 0.2 and 0.6 seconds, and alpha is
                // set to mul.
                timer = (mul*0.2f + 0.4f);
                alpha = mul;
			} else if (timer2 >= 5f)
            {
                alpha = 1f;
            }
            
		}
    }
}
