/*
 * Types text into a menu label at 30 characters per second with a click sound every third
 * character; the untyped rest is wrapped in black, and the first line up to the cursor is shown at
 * size 13. Once typing is done and an event is selected, a second label types a deselect prompt
 * one character per frame. Typing halts while the game is paused and counts as complete in speedy
 * mode.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollingTextScript : _Mono {

    public Text menuText;
    public Text menuFinishedText;
    public int eventId;

    public AudioClip joinSound;

    public string text {
        get {
            return _fullText;
        }
    }

    private int size;
    private float i;
    private string _fullText = string.Empty;

    /// <summary>
    /// With finished the whole text shows at once; without it, typing restarts from the first
    /// character. Both cases restart the prompt.
    /// </summary>
    public void setText(string fullText, bool finished)
    {
        menuText.text = string.Empty;
        menuFinishedText.text = string.Empty;
        i2 = 0;

        if (!finished)
        {
            
            i = 0;
            _fullText = fullText;
        } else
        {
            _fullText = fullText;
            i = _fullText.Length;
            menuText.text = _fullText.Insert(Mathf.FloorToInt(i), "<color=black>");
            menuText.text = menuText.text.Insert(menuText.text.Length, "</color>");
            int size = menuText.text.IndexOf('\n');
            if (size < 0) size = _fullText.Length;
            menuText.text = menuText.text.Insert(Mathf.Min(size, Mathf.FloorToInt(i)), "</size>");
            menuText.text = menuText.text.Insert(0, "<size=13>");
        }
    }

    private string finishedStr = "<DESELECT TO UNPAUSE>";
    private int i2;

    public bool textFinished()
    {
        if(Globals.gamePlayManagerScript.speedy)
        {
            return true;
        }
        return i >= _fullText.Length;
    }

    void Update()
    {
        
        if (!textFinished() && !Globals.gamePlayManagerScript.paused)
        {
            // At i = 5.9, typed is 1; a 0.02 s frame adds 0.6, giving i = 6.5 and floor(6.5 / 3) =
            // 2, so the sound plays.
            int typed = Mathf.FloorToInt(i / 3);
            i += Time.deltaTime * 30;
            if(Mathf.FloorToInt(i / 3) != typed)
            {
                this.gameObject.GetComponent<AudioSource>().Play();
            }
            if (_fullText != string.Empty)
            {
                menuText.text = _fullText.Insert(Mathf.Clamp(Mathf.FloorToInt(i), 0, _fullText.Length), "<color=black>");
                menuText.text = menuText.text.Insert(menuText.text.Length, "</color>");
                // For "Flood\nRain" at i = 8 the newline is at 5, so </size> goes at min(5, 8) and
                // only "Flood" is enlarged; at i = 3 only "Flo" is.
                int size = menuText.text.IndexOf('\n');
                if (size < 0) size = _fullText.Length;
                menuText.text = menuText.text.Insert(Mathf.Min(size, Mathf.FloorToInt(i)), "</size>");
                menuText.text = menuText.text.Insert(0, "<size=13>");
            }
        } else
        {
            if (Globals.gamePlayManagerScript.eventPauseEnabled && Globals.gamePlayManagerScript.isEventSelected)
            {
                if (i2 < finishedStr.Length)
                {
                    i2 += 1;
                }
                menuFinishedText.text = finishedStr.Insert(i2, "<color=black>");
                menuFinishedText.text = menuFinishedText.text.Insert(menuFinishedText.text.Length, "</color>");
            }
        }


    }
}
