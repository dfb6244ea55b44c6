using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;


/// <summary>
/// Animates a duck in a pond. Each click starts a run that steps through DuckSpriteList every 0.05
/// s, rising from hidden on one click and sinking back on the next. Each run ends with one of three
/// quack sounds picked at random. _CurIndex is the frame shown, with -1 meaning hidden, and
/// _submerged sets the direction of the next run.
/// </summary>
public class BG_PondFX : MonoBehaviour {

    public List<Sprite> DuckSpriteList;
    public Image DuckImage;

    private float _timerGoal = 0.05f;
    private float _timer;

    private int _CurIndex = -1;
    private bool _submerged = true;
    private bool _isActive;


    // Use this for initialization
    void Start () {

    }
	
	// Update is called once per frame
	void Update () {

        if (_isActive)
            _timer += Time.deltaTime;

        if(_timer > _timerGoal)
        {
            _timer = 0.0f;

            if (_submerged)
                _CurIndex += 1;
            else
                _CurIndex -= 1;

            // A rising run goes from -1 up to 4, and a sinking run goes back down to -1. Index 4
            // is also drawn, so DuckSpriteList needs at least five sprites.
            if (_CurIndex > 3)
            {
                _submerged = false;
                _isActive = false;
                // Random.Range with ints excludes the upper bound, so r is 1, 2 or 3, one for each
                // quack.
                int r = Random.Range(1, 4);
                if (r == 1)
                {
                    AudioManager.Instance.PlaySFX(SFX.Quack1, 1.0f);
                }
                else if (r == 2)
                {
                    AudioManager.Instance.PlaySFX(SFX.Quack2, 1.0f);
                }
                else
                {
                    AudioManager.Instance.PlaySFX(SFX.Quack3, 1.0f);
                }
            }
            else if (_CurIndex < 0)
            {
                _submerged = true;
                _isActive = false;
                int r = Random.Range(1, 4);
                if (r == 1)
                {
                    AudioManager.Instance.PlaySFX(SFX.Quack1, 1.0f);
                }
                else if (r == 2)
                {
                    AudioManager.Instance.PlaySFX(SFX.Quack2, 1.0f);
                }
                else
                {
                    AudioManager.Instance.PlaySFX(SFX.Quack3, 1.0f);
                }
            }
            if (_CurIndex == -1)
            {
                DuckImage.color = Color.clear;
            }
            else
            {
                DuckImage.color = Color.white;
                DuckImage.sprite = DuckSpriteList[_CurIndex];
            }
        }

    }

    public void HandleClick()
    {
        // Clicking mid-run only plays the click sound; the run's direction can't change until it
        // ends.
        if (!_isActive)
            _isActive = true;
        AudioManager.Instance.PlaySFX(SFX.Click1, 1.0f);
    }
}
