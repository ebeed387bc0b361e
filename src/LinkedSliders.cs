/*
 * Keeps two UI sliders proportional while locked. Turning the lock on captures the ratio of their
 * normalized values, and each change handler sets the other slider from it. Handlers do nothing
 * until more than ten frames have run.
 */
using UnityEngine;
using UnityEngine.UI;

public class LinkedSliders : MonoBehaviour {

	public Slider slider1;
	public Slider slider2;
	private float ratio = 1;
	public bool locked;
	public Image image;
	public Sprite image_locked;
	public Sprite image_unlocked;
	
	// Use this for initialization
	void Start () {
		SetImage();
	}
	
	// Update is called once per frame
	int frameCount;
	void Update () {
		if(frameCount <= 10)
		{
			frameCount = frameCount + 1;
		}
	}

	public void ChangeValue1()
	{
		if((slider2.normalizedValue != (slider1.normalizedValue / ratio)) && locked && (frameCount > 10))
		{
			slider2.normalizedValue = (slider1.normalizedValue / ratio);
		}
	}
	
	public void ChangeValue2()
	{
		if((slider1.normalizedValue != slider2.normalizedValue * ratio) && locked && (frameCount > 10))
		{
			slider1.normalizedValue = slider2.normalizedValue * ratio;
		}
	}

	public void ToggleLocked()
	{
		locked = !locked;
		if(locked)
		{
			if(slider2.normalizedValue == 0)
			{
				// Stands in for division by zero: with slider1 at 0.5, slider2 becomes 0.0005.
				ratio = 1000;
			}
			else
			{
				ratio = slider1.normalizedValue / slider2.normalizedValue;
			}
		}
		SetImage();
	}
	
	public void SetImage()
	{
		image.sprite = locked ? image_locked : image_unlocked;
	}
}
