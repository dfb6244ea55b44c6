using UnityEngine;

public class DemoLerp : MonoBehaviour {
    private float currentLerpTime;
    private float lerpTime = 1.5f;

    //defining those two variables. In the lerp process, we move from start (we define a position) to end (we define a position).
    Vector3 startPos;
    Vector3 endPos;

    void Start()
    {
        //defining start and end positions.   
        startPos = new Vector3(0, -3, 0);
        endPos = new Vector3(0, 5, 0);
    }


    void Update()
    {
        //update the timer.
        currentLerpTime += Time.deltaTime;
        // Without this clamp the cosine term would keep cycling and pull the object back toward
        // startPos. The clamp holds it at endPos after 1.5 s.
        if (currentLerpTime > lerpTime)
        {
            currentLerpTime = lerpTime;
        }

        //lerp!
        float perc = currentLerpTime / lerpTime;

        //now use Ease Out formula on percentage!
        perc = 1f - Mathf.Cos(perc * Mathf.PI * 0.5f);

        // At perc 0.5 the eased value is 1 - cos(π/4) ≈ 0.29. Halfway through the time, the object
        // is only about 29% of the way from y -3 to y 5.
        transform.position = Vector3.Lerp(startPos, endPos, perc);
    }
}
