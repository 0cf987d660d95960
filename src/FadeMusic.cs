/*
 * Lowers the volume of this object's AudioSource linearly toward a target over a set duration.
 */
using UnityEngine;

public class FadeMusic : MonoBehaviour {

	private AudioSource _player;

	private bool fading;
	private float duration;
	private float reducePerSec;

	// Use this for initialization
	void Awake () {
		_player = gameObject.GetComponent<AudioSource> ();
	}
	
	// Update is called once per frame
	void Update () {
		if (fading) {
			float deltaTime = Time.deltaTime;
			_player.volume -= (deltaTime * reducePerSec);
			duration -= deltaTime;
			if (duration <= 0f)
				fading = false;
		}
	}

	public void StartFading(float _dur, float _target){
		float originalVol = _player.volume;
		// From volume 0.8 to target 0 over 5 seconds, this gives 0.16 per second.
		reducePerSec = (originalVol-_target)/_dur;
		duration = _dur;
		fading = true;
	}

}
