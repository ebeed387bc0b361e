/*
 * Draws three IMGUI buttons that reload the current scene or load the previous or next one in
 * build order, wrapping around at both ends. It also shows an FPS readout, which Update recomputes
 * about once a second as frames divided by elapsed time.
 */
using UnityEngine;

// This example component provides an interface for the demo scenes in this asset
[ExecuteInEditMode]
[AddComponentMenu("Space Graphics Toolkit/SGT Demo GUI")]
public class SgtDemoGui : MonoBehaviour
{
	private float counter;

	private int frames;

	private float fps;

	protected virtual void Update()
	{
		counter += Time.deltaTime;
		frames += 1;

		if (counter >= 1.0f)
		{
			// Example: 61 frames over 1.02 seconds gives about 59.8.
			fps     = (frames / counter);
			counter = 0.0f;
			frames  = 0;
		}
	}
	
	protected virtual void OnGUI()
	{
		const float inter   = 5.0f;
		const float height  = 50.0f;

		// Each button is 100 wide and 50 tall, at heights of 50, 105 and 160.
		var reloadRect      = new Rect(inter, inter * 10 + height * 0, inter * 20, height);
		var prevRect        = new Rect(inter, inter * 11 + height * 1, inter * 20, height);
		var nextRect        = new Rect(inter, inter * 12 + height * 2, inter * 20, height);

		if (GUI.Button(reloadRect, "Reload"))
		{
			Application.LoadLevel(Application.loadedLevel);
		}

		if (GUI.Button(prevRect, "Prev"))
		{
			var prevIndex = Application.loadedLevel - 1;

			if (prevIndex < 0)
			{
				prevIndex = Application.levelCount - 1;
			}
			
			Application.LoadLevel(prevIndex);
		}

		if (GUI.Button(nextRect, "Next"))
		{
			var nextIndex = Application.loadedLevel + 1;

			if (nextIndex >= Application.levelCount)
			{
				nextIndex = 0;
			}
			
			Application.LoadLevel(nextIndex);
		}

		SgtTooltip.DrawText("FPS: " + fps.ToString("0"), TextAnchor.UpperLeft, 15);
	}
}
