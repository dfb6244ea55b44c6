/*
 * Pulses the object's scale between its start size and Scale times that size. SetupPulse must run
 * first to capture the start scale. Activate toggles the pulse and Disable restores the start
 * size. Each Update copies the public Timer and IsActive into private fields, so inspector changes
 * apply at once.
 */
using UnityEngine;

public class UICameraSlotPulseFX : MonoBehaviour {

    public bool Loop;
    public bool ActiveAtStart;
    public bool IsActive;
    public bool SmootherStep;
    public bool Exponential;

    public float Timer = 1.0f;
    public float Scale = 1.0f;

    public bool SmoothStep = true;

    private bool _isActive;

    private Vector3 _startScale;
    private Vector3 _goalScale;

    private float _timer;
    private float _timerCap;

    private bool _growing;

    private int _count;

    public void SetupPulse()
    {
        _growing = true;
        _isActive = ActiveAtStart;
        _timerCap = Timer;
        _timer = 0.0f;
        _startScale = transform.localScale;
        _goalScale = _startScale * Scale;

    }

    // Update is called once per frame
    void Update ()
    {      
        _timerCap = Timer;
        _isActive = IsActive;

        if (_isActive)
        {
            // Without Loop, the timer stops after two half-cycles (grow, then shrink). At that
            // point it is 0 and _growing is true again, so the scale holds at the start size.
            if ((Loop == true && _isActive == true) || (_count < 2 && _isActive == true))
                _timer += Time.deltaTime;

            float ratio = _timer / _timerCap;

            // Easing is picked in the order SmoothStep, SmootherStep, Exponential, and SmoothStep
            // defaults to true, so the others apply only when it is off. A ratio of 0.5 stays 0.5
            // under smoothstep but becomes 0.25 under Exponential.
            if (SmoothStep)
            {
                ratio = ratio * ratio * (3f - 2f * ratio);
            }
            else if (SmootherStep)
            {
                ratio = ratio * ratio * ratio * (ratio * (6f * ratio - 15f) + 10f);
            }
            else if (Exponential)
            {
                ratio = ratio * ratio;
            }


            if (_growing == true)
                transform.localScale = Vector3.Lerp(_startScale, _goalScale, ratio);
            else
                transform.localScale = Vector3.Lerp(_goalScale, _startScale, ratio);

            if (_timer > _timerCap)
            {
                _growing = !_growing;
                _timer = 0.0f;
                _count++;
            }
        }
    }

    public void Activate()
    {
        if (IsActive == true)
            Disable();
        else if (IsActive == false)
        {
            // Recomputing the goal lets a changed Scale take effect on the next pulse.
            _goalScale = _startScale * Scale;
            IsActive = true;
            _count = 0;
        }
    }

    public void Disable()
    {
        IsActive = false;
        transform.localScale = _startScale;
    }
}
