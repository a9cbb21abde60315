/*
 * Runs a title screen: it leaves fullscreen, hides its own text and then blinks it. The first
 * mouse click plays a sound and, after 0.7 s, loads the Main scene on a left click or the About
 * scene on a right click. Whichever button is pressed first locks out the other.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class StartingTextScript : _Mono
{
    float timer;
    float timer2;
    float timer3;
    float timer4;
    bool clicked, rclicked;
    Text t;
    string text;
    float mul = 1f;

    public Text yearText;
    public Text aboutText;

    // Use this for initialization
    void Start()
    {
        if(Screen.fullScreen)
        {
            Screen.fullScreen = false;
        }
        t = this.GetComponent<Text>();
        text = t.text;
        t.text = string.Empty;
    }

    // Update is called once per frame
    void Update()
    {

        timer += Time.deltaTime;
        timer2 += Time.deltaTime;
        // timer2 holds off blinking for 1.8 s. The first toggle then hides the already empty text,
        // so the text first appears at about 2.6 s and switches every 0.8 s after that.
        if (timer > 0.8f && timer2 > 1.8f)
        {
            timer = 0f;
            mul *= -1f;
            if (mul < 0)
            {
                t.text = string.Empty;
            }
            else
            {
                t.text = text;
            }
        }

        if (Input.GetMouseButtonDown(0) && !clicked && !rclicked)
        {
            clicked = true;
            this.gameObject.GetComponent<AudioSource>().Play();
        }

        if (Input.GetMouseButtonDown(1) && !clicked && !rclicked)
        {
            rclicked = true;
            this.gameObject.GetComponent<AudioSource>().Play();
        }

        if (clicked)
        {
            timer3 += Time.deltaTime;
            if (timer3 > 0.7f)
            {
                SceneManager.LoadScene("Main");
            }
        }

        if (rclicked)
        {
            timer4 += Time.deltaTime;
            if (timer4 > 0.7f)
            {
                SceneManager.LoadScene("About");
            }
        }


    }

}
