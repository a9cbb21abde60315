using UnityEngine;

public class TitleScrollScript : _Mono {

    

    // Use this for initialization
    void Start () {
        // Fixes the window at 1024×576 and keeps the current fullscreen state.
        Screen.SetResolution(1024, 576, Screen.fullScreen);
    }
	
	// Update is called once per frame
	void Update () {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
        // Decreases 0.25 per frame until it reaches 0 or below, so the speed follows the frame
        // rate.
        if (ys > 0)
        {
            ys -= 0.25f;
        }
	}
}
