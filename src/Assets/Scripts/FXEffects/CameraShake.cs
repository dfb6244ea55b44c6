/*
 * Jitters the main camera's local position for a moment after Activate, then restores it. Update
 * counts the timer down each frame and moves the camera randomly around the position Activate
 * saved.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour
{
    public static CameraShake Instance;

    private const float _shakeTime = 0.3f;
    private const float _shakeAmount = 10f;

    private float _timer;
    private Vector3 _startPos;

    void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        if (_timer > 0)
        {
            _timer -= Time.deltaTime;
            if (_timer > 0)
            {
                Camera.main.transform.localPosition = _startPos + new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0) * _shakeAmount;
            }
            else
            {
                Camera.main.transform.localPosition = _startPos;
            }
        }
    }

    /// <summary>
    /// Shakes the main camera for a moment.
    /// </summary>
    public void Activate()
    {
        // Saving only when idle keeps a repeat call during a shake from taking a jittered position
        // as the rest point.
        if (_timer <= 0)
        {
            _startPos = Camera.main.transform.localPosition;
        }
        _timer = _shakeTime;
    }
}
