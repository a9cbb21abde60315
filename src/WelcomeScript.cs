/*
 * Types a welcome message out character by character, fades in child icons as the reveal passes
 * '*' markers in it, then shows a continue prompt and, on a mouse click, unpauses the game and
 * destroys itself. The first Update turns each marker into a space and records its index. Later
 * frames compare progress with those indices, pairing the nth icon with the nth marker.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class WelcomeScript : _Mono
{
    public string welcomeText;
    public string welcomeContinueText;

    Text textUi;
    Text textUi2;

    public bool finished;

    public float progress;
    public float progress2;

    bool iconsParsed;

    List<_Mono> icons;

    int[] iconPositions;

    string finishedStr = "<click to continue>";

	// Use this for initialization
	void Start ()
    {
        textUi = GameObject.Find("WelcomeText").GetComponent<Text>();
        textUi2 = GameObject.Find("WelcomeContinueText").GetComponent<Text>();
        icons = new List<_Mono>();
        List<_Mono> iconsTemp = new List<_Mono>();
        iconsTemp.AddRange(transform.GetComponentsInChildren<_Mono>());
        // GetComponentsInChildren also returns components on this object itself, so the first
        // entry is dropped as this script's own component.
        iconsTemp.RemoveAt(0);
        foreach (_Mono icon in iconsTemp)
        {
            icon.alpha = 0f;
            icons.Add(icon);
        }
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (!iconsParsed)
        {
            List<string> strings = new List<string>();
            strings.AddRange(welcomeText.Split('*'));
            iconPositions = new int[strings.Count];
            iconsParsed = true;
            int pos = 0;
            welcomeText = String.Empty;
            for (int i = 0; i < strings.Count; i++)
            {
                // Example: "Hi*there" splits into "Hi" and "there", giving positions 2 and 8, the
                // indices of the spaces in "Hi there ".
                pos += strings[i].Length;
                iconPositions[i] = pos;
                pos++;

                welcomeText += strings[i];
                welcomeText += " ";
            }
        }
        else
        {
            // The last position follows the final segment, which has no marker after it, so it is
            // skipped. Icon alpha grows by 0.3 per revealed character past its marker.
            for (int i = 0; i < iconPositions.Length - 1; i++)
            {
                if (progress > iconPositions[i])
                {
                    icons[i].alpha = (progress - iconPositions[i]) * 0.3f;
                }
            }

        }

        if (progress < welcomeText.Length)
        {
            // Reveals 30 characters per second until the whole text is reached.
            progress += Time.deltaTime*30f;
            if (Mathf.FloorToInt(progress) % 3 == 0)
            {
                gameObject.GetComponent<AudioSource>().Play();
            }
        } else
        {
            finished = true;
        }
        if (welcomeText != String.Empty)
        {
            // Everything from the reveal index on is wrapped in a black colour tag, so the full
            // string is always laid out and only its colour changes.
            textUi.text = welcomeText.Insert(Mathf.Clamp(Mathf.FloorToInt(progress), 0, welcomeText.Length), "<color=black>");
            textUi.text = textUi.text.Insert(textUi.text.Length, "</color>");
        }

        if (finished)
        {
            if (progress2 < finishedStr.Length)
            {
                progress2++;
            }
            textUi2.text = finishedStr.Insert(Mathf.Clamp(Mathf.FloorToInt(progress2), 0, finishedStr.Length), "<color=black>");
            textUi2.text = textUi2.text.Insert(textUi2.text.Length, "</color>");
        }

        // In speedy mode a click is accepted once more than one character is revealed, without
        // waiting for finished.
        if (((!Globals.gamePlayManagerScript.speedy) && finished) || ((Globals.gamePlayManagerScript.speedy) && (progress > 1)))
        {
            if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1))
            {
                Globals.gamePlayManagerScript.paused = false;
                textUi2.text = String.Empty;
                textUi.text = String.Empty;
                Destroy(gameObject);
            }
        }
    }
}
