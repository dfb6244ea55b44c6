/*
 * Plays a random pigeon animation after a random pause of 0.1 to 0.5 seconds taken from
 * UnityEngine.Random; each pick uses LoadingController's System.Random to fire Idle, Preen or
 * Turn. The timer then stays at zero until EndAnimation is called again.
 */
using UnityEngine;

public class SplashPigeon : MonoBehaviour {

	private const float TIME_MIN = 0.1f;
	private const float TIME_MAX = 0.5f;

	public Animator Animator;
	public RectTransform RectTransform;
	public LoadingController LoadingController;
	private float _timer;

	void Start () 
	{
		EndAnimation ();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (_timer > 0) 
		{
			_timer -= Time.deltaTime;

			if (_timer <= 0) 
			{
				_timer = 0;
				ChooseNextAnimation ();
			}

		}
		
	}

	private void ChooseNextAnimation()
	{

        // Next(0, 3) excludes 3, so each of the three cases can be chosen.
        switch (LoadingController.Random.Next(0, 3))
		{
            case 0:
                Animator.SetTrigger("Idle");
                break;
            case 1:
                Animator.SetTrigger("Preen");
                break;
            case 2:
                Animator.SetTrigger("Turn");
                break;
           
        }
    }

	public void EndAnimation()
	{
		_timer = Random.Range (TIME_MIN, TIME_MAX);
	}
	
}
