/*
 * Shrinks the camera viewport once, at start, so the picture keeps a fixed aspect ratio and is
 * centred between bars.
 */
using UnityEngine;

public class AspectAdaptor : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
		float originalRatio = 1.7777778f;
		float deviceRatio = (float) Screen.width / (float) Screen.height;

		float ratioWRTOriginalRatio = deviceRatio / originalRatio;

		var cam = GetComponent<Camera>();
		// A 4:3 screen gives 1.333 / 1.778 = 0.75, so the height is 0.75 with bars of 0.125 above
		// and below.
		if (ratioWRTOriginalRatio < 1.0f){
			

			var rect = cam.rect;
			rect.width = 1.0f;
			rect.height = ratioWRTOriginalRatio;
			rect.x = 0;
			rect.y = (1.0f - ratioWRTOriginalRatio) / 2.0f;

			cam.rect = rect;
		}
		else {
			float scaleWidth = 1.0f / ratioWRTOriginalRatio;
			
			var rect = cam.rect;
			rect.width = scaleWidth;
			rect.height = 1.0f;
			rect.x = (1.0f - scaleWidth) / 2.0f;
			rect.y = 0;

			cam.rect = rect;
		}
	}
}
