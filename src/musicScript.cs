using UnityEngine;

/// <summary>
/// Plays random clips from musicClips back to back; a clip may repeat.
/// </summary>
public class musicScript : MonoBehaviour {

	public AudioClip[] musicClips;
	
	public AudioSource musicPlaying;

	// Use this for initialization
	void Start () {

		GetComponent<AudioSource>().clip = musicClips[Random.Range(0, musicClips.Length)];
		GetComponent<AudioSource>().Play();
	}
	
	// Update is called once per frame
	void Update () {
		// Also fires while the source is paused or stopped, picking a new clip.
		if (GetComponent<AudioSource>().isPlaying == false) {
			GetComponent<AudioSource>().clip = musicClips[Random.Range(0, musicClips.Length)];
			GetComponent<AudioSource>().Play();
		}
	}
}
