using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Plays a train passing on click. The object slides over 1.5 seconds from where it was clicked
/// toward a point a third of the screen width left and down, carrying a staggered row of train
/// images. It then snaps back and hides the trains. The component destroys its own object at Start
/// unless _isAndroid is set.
/// </summary>
public class BG_TrainFX : MonoBehaviour {

    public List<Image> TrainList;

    private float _timerGoal = 1.5f;
    public bool _isAndroid;

    private RectTransform _rectTransform;
    private Vector3 _startPos;
    private Vector3 _goalPos;
    private float _timer;
    private bool _active;

    void Start()
    {
        _active = false;
        _rectTransform = GetComponent<RectTransform>();
        _startPos = this.transform.position;
        _goalPos = _startPos;
        _goalPos.x -= Screen.width / 3.0f;
        _goalPos.y -= Screen.width / 3.0f;
        _timerGoal = 1.5f;
        if(!_isAndroid)
            Destroy(this.gameObject);
    }

    // Update is called once per frame
    void Update ()
    {
        if (_active)
        {
            this.transform.position = Vector3.Lerp(_startPos, _goalPos, (_timer / _timerGoal));
            _timer += Time.deltaTime;
            if (_timer > _timerGoal)
            {
                _timer = 0.0f;
                _active = false;
                // Lerp at t = 0 returns _startPos, so this snaps the object back before its
                // anchored position is zeroed.
                this.transform.position = Vector3.Lerp(_startPos, _goalPos, (_timer / _timerGoal));
                _rectTransform.anchoredPosition = new Vector2(0, 0);
                foreach(Image train in TrainList)
                {
                    train.gameObject.SetActive(false);
                }
            }
        }
    }

    public void HandleClick()
    {
        if (!_active)
        {
            _active = true;
            AudioManager.Instance.PlaySFX(SFX.Subway1, 1.0f);

            AchievementsView.Instance.AchievementEvent(AchievementType.TRAINFX_FOUND);
            _startPos = this.transform.position;
            _goalPos = _startPos;
            _goalPos.x -= Screen.width / 3.0f;
            _goalPos.y -= Screen.width / 3.0f;
            for (int i = 0; i < TrainList.Count; i++)
            {
                TrainList[i].gameObject.SetActive(true);
                // Train 0 sits 1.25 screen widths across and a hundredth of the screen height up.
                // Each later train i is shifted by i times its own rect x (× 1.3) and rect y (÷
                // 1.25).
                TrainList[i].transform.localPosition = new Vector3((Screen.width * 1.25f) - i * TrainList[i].rectTransform.rect.x * 1.3f, (Screen.height / 100.0f) - i * (TrainList[i].rectTransform.rect.y / 1.25f), 0.0f);
            }
        }
    }
}
