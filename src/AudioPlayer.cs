/*
 * Drives one AudioSource from play and pause buttons, showing each frame only the button that fits
 * the playing state; Pause calls Stop, so the next Play starts the clip from its beginning.
 */
using UnityEngine;

public class AudioPlayer : MonoBehaviour
{
	public GameObject playButton;

	public GameObject pauseButton;

	public AudioSource mySource;

	private void OnEnable()
	{
		this.mySource.Stop();
	}

	private void OnDisable()
	{
		this.mySource.Stop();
	}

	private void Update()
	{
		this.playButton.SetActive(!this.mySource.isPlaying);
		this.pauseButton.SetActive(this.mySource.isPlaying);
	}

	public void SetAudioSource(AudioClip clip)
	{
		this.mySource.clip = clip;
		this.mySource.Stop();
	}

	public void Play()
	{
		this.mySource.Play();
	}

	public void Pause()
	{
		this.mySource.Stop();
	}
}
