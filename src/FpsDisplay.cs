/*
 * Shows the mean of the per-frame rates 1/deltaTime over each batch of 10 frames, e.g. ten 0.02 s
 * frames show 50.
 */
using UnityEngine;
using UnityEngine.UI;

public class FpsDisplay : MonoBehaviour
{

	public Text fpsText;
	private float rateTally;
	private int updateCount;
	private int framesToAggregate = 10;

	void Update()
	{
		updateCount++;
		rateTally += 1.0f / Time.deltaTime;
		if(updateCount == framesToAggregate)
		{
			fpsText.text = "FPS: " + Mathf.RoundToInt(rateTally / updateCount);
			updateCount = 0;
			rateTally = 0.0f;
		}
	}
}
