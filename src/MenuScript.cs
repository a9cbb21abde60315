using UnityEngine;
using UnityEngine.UI;

public class MenuScript : _Mono {

    public Text menuText;

	// Update is called once per frame
	void Update () {
        // Hides the panel whenever the text is empty, checked every frame.
        if(menuText.text==string.Empty)
        {
            this.alpha = 0f;
        } else
        {
            this.alpha = 1f;
        }
	}
}
