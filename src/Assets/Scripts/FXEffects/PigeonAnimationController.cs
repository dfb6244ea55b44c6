/*
 * Gives a perched pigeon random idle behaviour. Every 1–5 seconds it fires the Idle or Preen
 * animator trigger or turns to face the other way, each with a one-in-three chance. Flight stops
 * this, after which Update does nothing.
 */
using UnityEngine;

public class PigeonAnimationController : MonoBehaviour
{
    private const float animMin = 1.0f;
    private const float animMax = 5.0f;
    
    public Animator AnimatorControl;

    private AnimatorStateInfo _anim;

    private float _timer;
    private float _timerGoal;

    private Vector3 _startScale;
    private Vector3 _animScale;

    private bool _isFlying;

    // Use this for initialization
    void Start()
    {
        _timerGoal = UnityEngine.Random.Range(animMin, animMax);
    }

    // Update is called once per frame
    void Update()
    {
        if (_isFlying == true)
        { }
        else
        {
            _timer += Time.deltaTime;

            if (_timer > _timerGoal)
            {
                _timer = 0.0f;

                _timerGoal = UnityEngine.Random.Range(animMin, animMax); // randomize for future;

                // Integer Random.Range excludes the max, so randAnim is 0, 1 or 2; the comparisons
                // below convert it to float.
                int randAnim = UnityEngine.Random.Range(0, 3);

                if (randAnim == 0.0f)
                {
                    AnimatorControl.SetTrigger("Idle");
                }
                else if (randAnim == 1.0f)
                {
                    AnimatorControl.SetTrigger("Preen");
                }
                else
                {
                    transform.Rotate(0, 180, 0);
                }
            }

            _anim = AnimatorControl.GetCurrentAnimatorStateInfo(0);
        }

    }

    void ScalePigeon(float def)
    {
    }

    public void Flight()
    {
        _isFlying = true;
    }
}
