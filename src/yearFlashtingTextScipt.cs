using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class yearFlashtingTextScipt : MonoBehaviour
{
    float timer = 0f;
    float timer2 = 0f;

    string text;

    bool started = false;

    int yearStartDiff = 20;

    Text t;
    string tt;

    float mul = 1f;

	// Use this for initialization
	void Start ()
    {
        // Requires a Text component on the same object.
        t = gameObject.GetComponent<Text>();
	}
	
	// Update is called once per frame
	void Update ()
    {
	}
}
