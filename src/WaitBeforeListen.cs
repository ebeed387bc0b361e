using UnityEngine;

public class WaitBeforeListen : MonoBehaviour
{
	private AudioListener _listener;
	public float muteDurationInSeconds = 2;
	private float time = 0;

	/// <summary>
	/// Muting starts in Awake so nothing is heard from the first frame. Needs an AudioListener on
	/// this object.
	/// </summary>
	void Awake()
    {
		_listener = GetComponent<AudioListener>();
		_listener.enabled = false;
	}

	// Start is called before the first frame update
	void Start()
    {
		time = 0;
	}

    // Update is called once per frame
    void Update()
    {
		if (time < muteDurationInSeconds)
		{
			time += Time.deltaTime;
		}
		else
		{
			if (!_listener.enabled)
			{
				_listener.enabled = true;
				// Removes only this component once the listener is on; the listener stays enabled.
				Destroy(this);
			}
		}
		
	}
}
