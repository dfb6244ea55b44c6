/*
 * Moves a UI element's local position between a start point and a goal whose y is the start y
 * scaled by PositionMod, with smoothstep easing. SetUp records the current position as the start
 * and comes before ActivateLerp. Each Update advances Timer until it passes TimerCap. After that,
 * a queued fire resets the timer and flips InStart, so the next run goes the other way. With Loop
 * set, every finished run flips direction and fires again, so the element swings back and forth.
 */
using UnityEngine;

public class UILerptoPosition : MonoBehaviour
{
    //value of rect stored at start of game
    public Vector3 StartPos;
    //position it will travel to
    public Vector3 GoalPos;

    //timer of lerp time
    public float Timer;
    //final timer count
    public float TimerCap;
    public float PositionMod = 1f;
    public bool InStart;

    public bool Loop;
    private bool _loopLerp;

    private bool _fire;
   
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(Timer > TimerCap)
        {
            // A fire queued by ActivateLerp or by Loop restarts the run and flips InStart, which
            // reverses the direction of the next non-looping run.
            if(_fire)
            {
                Timer = 0;
                _fire = false;
                InStart = !InStart;
            }

            if(Loop)
            {
                _loopLerp = !_loopLerp;
                _fire = true;
            }
        }
        else
        {
            Timer += Time.deltaTime;
            if (Timer > TimerCap) { 
                // Holds Timer just past TimerCap, so this frame draws at the end position and the
                // next Update takes the finished branch.
                Timer = TimerCap + .01f;
            }
            
            float t = Timer / TimerCap;
            // Smoothstep: 0.25 becomes 0.15625 and 0.5 stays 0.5, so the motion starts and ends
            // slowly.
            t = t * t * (3f - 2f * t);

            // Recomputed every frame, so changing PositionMod during a run retargets the goal.
            GoalPos.y = StartPos.y * PositionMod;

            if(Loop)
            {
                if(_loopLerp)
                    transform.localPosition = Vector3.Lerp(GoalPos, StartPos, t);
                else
                    transform.localPosition = Vector3.Lerp(StartPos, GoalPos, t);

            }
            else if (InStart) { 
                transform.localPosition = Vector3.Lerp(StartPos, GoalPos, t);
            }
            else
            {
                transform.localPosition = Vector3.Lerp(GoalPos, StartPos, t);
            }
        }
    }

    //Sets up essentials for the Lerp-> must be called outside to set all variables and then call ActivateLerp;
    public void SetUp(float newMod, float timeCap, bool startComplete) { 
        PositionMod = newMod;
        TimerCap = timeCap;
        StartPos = this.transform.localPosition;

        GoalPos = StartPos;

        if (startComplete)
        {
            // A timer of twice the cap counts as finished, so the element rests at the goal with
            // InStart true until it is fired.
            Timer = timeCap * 2;
            InStart = true;
            GoalPos.y = StartPos.y * PositionMod;
            transform.localPosition = GoalPos;
        }
    }

    public void ActivateLerp(bool loop = false) { 
        _fire = true;
        if (loop)
        {
            Loop = true;
        }
    }

    /// <summary>
    /// Snaps to the end of a run and cancels any queued fire. True places the element at GoalPos
    /// when InStart is set and at StartPos otherwise; false places it at GoalPos.
    /// </summary>
    public void SetToComplete(bool complete) { 
        if(complete)
        {
            transform.localPosition = StartPos;
            _fire = false; Timer = TimerCap * 2;
            if (InStart)
            {
                transform.localPosition = GoalPos;
            }
            else
            {
                transform.localPosition = StartPos;
            }
        }
        else
        {
            transform.localPosition = GoalPos;
            _fire = false; Timer = TimerCap * 2;
        }
    }

    public bool CheckIfReady()
    {
        return InStart;
    }

}
