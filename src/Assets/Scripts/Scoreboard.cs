/*
 * Scores how closely the player's tap interval tracks the queue wave. Every checkTime seconds the
 * score rises by addScore on a match within buffer, otherwise it falls by minusScore. Each new
 * score is broadcast as score / 100 and recorded in saturationList. Play ends when the score drops
 * below 1 or the music clip's length has elapsed. The final score is the mean of the recorded
 * scores times seconds played, and it is passed to Game.Over.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Marked serializable so the float event can be wired up in the Inspector.
/// </summary>
[System.Serializable]
public class ScoreEvent : UnityEvent<float> { }

public class Scoreboard : MonoBehaviour
{
	public Tapping inputController;
	public QueueWave queue;

	public Game game;

	// Scoring config
	public int startScore = 100;
	public float buffer = 0.1f;
	public float checkTime = 1f;

	public float minusScore = 1f;
	public float addScore = 1f;
	public float gameTimeLength = 60f;

	public ScoreEvent scoreEvent;

	public List<float> saturationList;
	public float playedTime;

	public AudioSource sound;

    /// Internal
	private float playerInput;
	private float accumulatedTime = 0;
	private float currentScore;
	private float finalScore;
	private bool gameOver;

    /// <summary>
    /// Init
    /// </summary>
	void Start()
	{
		currentScore = startScore;
		// The initial score is broadcast once, so listeners start from startScore / 100.
		scoreEvent.Invoke( currentScore / 100f );

		// set the game length to the same as it takes to play the music
		gameTimeLength = sound.clip.length;
	}

	void Update()
	{
        // calculate playing time
		accumulatedTime += Time.deltaTime;
		playedTime += Time.deltaTime;

		playerInput = (1f - inputController.currentInterval) * GetColor.multiplier;

		// Both sides are 1 minus an interval, so the test is whether the difference is under
		// buffer. For example, goal 0.6 with interval 0.65 and buffer 0.1 counts as a match.
		if (accumulatedTime > checkTime)
		{
            // check score position
			if ((1f - queue.playerGoal) * GetColor.multiplier - buffer < playerInput && playerInput < (1f - queue.playerGoal) * GetColor.multiplier + buffer)
			{
				currentScore += addScore;
                scoreEvent.Invoke(currentScore / 100f);
				saturationList.Add (currentScore);
			}
			else
			{
				currentScore = currentScore - minusScore;

                scoreEvent.Invoke(currentScore / 100f);
				saturationList.Add (currentScore);
			}

			accumulatedTime = 0f;
		}

		if (currentScore < 1f || playedTime > gameTimeLength)
		{
			// The gameOver flag makes the ending run once, even though its condition stays true on
			// later frames.
			if(!gameOver) {
				gameOver = true;

				foreach (float score in saturationList) {
					finalScore = finalScore + score;
				}
                Debug.Log("finalScore before averaging: " + finalScore);
                Debug.Log("SaturationList Count: " + saturationList.Count);
				// For example, recorded scores 100, 101 and 102 over 61 seconds give a mean of
				// 101, times 61, for 6161.
				finalScore = ( finalScore / saturationList.Count ) * playedTime;

                Debug.Log("Final score: " + finalScore);

				// stop sound
				sound.Stop();

				game.Over( finalScore );
			}
		}
	}

    public float getCurrentScore() {
        return currentScore;
    }
}
