/*
 * Picks a random track on Awake and plays it. Every checkTime seconds, it sets the pitch from how
 * far the player's interval is from the queue wave's. The pitch is exactly 1 within buffer, and
 * otherwise it is shifted by the difference.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;
using System;

[RequireComponent(typeof(AudioSource))]
public class SoundPitch : MonoBehaviour
{
	// Scoring config
	public float checkTime = 1f;
	public float buffer = 0.1f;

	public AudioSource audio;
	public QueueWave queue;
	public Tapping inputController;
	public List<AudioClip> audioTracks;

	// Internal
	private float accumulatedTime = 0;
	private System.Random rnd;

	void Awake() {
		rnd = new System.Random();

		audio.clip = audioTracks[rnd.Next(audioTracks.Count)];
		audio.Play();
	}

	void Update()
	{
        accumulatedTime += Time.deltaTime;

		if (accumulatedTime > checkTime)
		{
			if (Mathf.Abs(1f - queue.playerGoal - ( 1f - inputController.currentInterval )) < buffer )
			{
				audio.pitch = 1f;
			}
			else
			{
				// Above 0.4 the pitch is 1 + goal - interval; otherwise it is 1 + interval - goal.
				// For example, goal 0.5 with interval 0.7 gives 0.8, and goal 0.3 with interval
				// 0.5 gives 1.2.
				if(queue.playerGoal > .4) {
					audio.pitch = 1 - ((1f - queue.playerGoal) - (1f - inputController.currentInterval));
				}
				else {
					audio.pitch = 1 + (1f - queue.playerGoal) - (1f - inputController.currentInterval);
				}
			}

			accumulatedTime = 0f;
		}
	}
}
