/*
 * Produces a goal value that wanders randomly. A coroutine picks a goal in minGoal..maxGoal and an
 * approach speed, waits a random time and repeats. Meanwhile, Update eases currentGoal toward the
 * chosen target.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Queue : MonoBehaviour
{
    private float goalT;
	private float interpSpeed;

    public float minChangeGoalRate = 1;
    public float maxChangeGoalRate = 10;
    public float minChangeGoalSpeed = 0.1f;
	public float maxChangeGoalSpeed = 2;
    public float minGoal = 0.1f;
	public float maxGoal = 1;

    private float changeGoalRate = 5;
    private const float speedScale = 0.1f;
    public float currentGoal = 1;
    private float targetGoal = 1;

    void Start()
    {
        StartCoroutine(ChangeGoals());
    }

    private IEnumerator ChangeGoals()
    {
        while (enabled)
        {
            // The first goal is picked immediately. The first wait uses the initial changeGoalRate
            // of 5 seconds, and later waits are random.
            ChangeGoal(Random.Range(minGoal, maxGoal), Random.Range(minChangeGoalSpeed, maxChangeGoalSpeed) );
            yield return new WaitForSeconds(changeGoalRate);
            changeGoalRate = Random.Range(minChangeGoalRate, maxChangeGoalRate);
        }
    }

    public void ChangeGoal(float newGoal, float speed)
    {
        targetGoal = newGoal;
		interpSpeed = speed * speedScale;
        goalT = 0;
    }

    void Update()
    {
        if(currentGoal != targetGoal) {
            // goalT grows every frame, and Lerp starts from the already moved currentGoal, so the
            // approach speeds up. At goalT 1, currentGoal equals the target and updates stop. For
            // example, speed 1 gives interpSpeed 0.1, so goalT reaches 1 after 10 seconds.
            goalT = Mathf.Clamp(goalT + Time.deltaTime * interpSpeed, 0, 1);
            currentGoal = Mathf.Lerp(currentGoal, targetGoal, goalT);
        }
    }
}
