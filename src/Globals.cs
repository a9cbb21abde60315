/*
 * Provides static references to the game and success message managers, which are found by object
 * name in the scene on first use and then cached. It also holds small helpers for assertion
 * logging, one-shot sounds and swapping click wording for tap wording, plus two shared settings.
 */
using System;
using UnityEngine;


public static class Globals
{
    //Probably important so many things build off this
    private static GamePlayManagerScript _gamePlayManagerScript;
    public static GamePlayManagerScript gamePlayManagerScript {
        get {
            // Unity's null check also counts a destroyed component as null, so the lookup runs
            // again after the old manager is gone; if no object named GamePlayManager exists, Find
            // returns null and the GetComponent call throws.
            if(_gamePlayManagerScript == null)
            {
                _gamePlayManagerScript = GameObject.Find("GamePlayManager").GetComponent<GamePlayManagerScript>();
            }
        
            return _gamePlayManagerScript;
        }
    }

    private static SuccessMessageScript _successMessageManagerScript;
    public static SuccessMessageScript successMessageManagerScript
    {
        get
        {
            if (_successMessageManagerScript == null)
            {
                _successMessageManagerScript = GameObject.Find("SuccessMessageManagerScript").GetComponent<SuccessMessageScript>();
            }

            return _successMessageManagerScript;
        }
    }


    //lord who guards us from the gibberish of assert
    public static bool printAssertMessages = true;


    /// <summary>
    /// Only logs: a false statement never throws or stops execution.
    /// </summary>
    public static void Assert(bool statement, string context = "")
    {
        if(printAssertMessages && context != string.Empty)
        {
            Debug.Log(context);
        }
        if (!statement)
        {
            Debug.LogError("Assertion failed");
        }
    }


    public static void PlayOneShot(AudioClip ac)
    {
        // The temporary GameObject is destroyed after the clip's length, once the sound has
        // finished.
        GameObject gObject = new GameObject();
        AudioSource source = gObject.AddComponent<AudioSource>();
        source.volume = 0.5f;
        source.PlayOneShot(ac);
        GameObject.Destroy(gObject, ac.length);
    }


    public static string replaceWithMobileText(string text)
    {

        string result = text.Replace("CLICK", "TAP");
        result = result.Replace("Click", "Tap");
        result = result.Replace("click", "tap");
        return result;
    }

    public static bool newStyle = true;

    public static int startYear = 2016;

}
