/*
 * Keeps a pigeon icon alive for a timed trip toward a goal. SetUp stores the goal at depth 80 and
 * sets the duration to distance over 40 units per second, so 200 units gives 5 s. Update waits 0.5
 * s, then counts that duration and destroys the object. Start pins the icon at depth 80 and stops
 * it from blocking UI raycasts.
 */
using UnityEngine;

public class UILerpPigeonToWealthFX : MonoBehaviour
{
    private float LerpSpeed = 40.0f;

    private float _preTime = 0.5f;
    private float _timer;
    private float _timeToGoal;

    private int _index;

    private Vector3 _startPos;
    private Vector3 _goalPos;

    private int _lerpType;

    // Use this for initialization
    void Start()
    {
        GetComponent<UnityEngine.UI.Image>().raycastTarget = false;

        _startPos = transform.position;
        _startPos.z = 80.0f;

        transform.position = _startPos;

        _lerpType = UnityEngine.Random.Range(0, 2);
    }

    // Update is called once per frame
    void Update ()
    {
        _timer += Time.deltaTime;

        if (_index == 0 && _timer > _preTime)
        {
            _index = 1;
            _timer = 0;
        }

        if (_index > 0)
        {
            if (_timer < _timeToGoal)
            {
                float ratio = _timer / _timeToGoal;
            }
            else
            {
                Destroy(gameObject);
            }
        }
    }

    public void SetUp(Vector3 goal)
    {
        _goalPos = goal;

        _goalPos.z = 80.0f;

        float dist = Vector3.Distance(_goalPos, gameObject.transform.position);
        _timeToGoal = dist / LerpSpeed;
    }
}
