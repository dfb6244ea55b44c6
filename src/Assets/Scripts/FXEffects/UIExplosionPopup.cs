/*
 * Plays a one-shot burst: three layers grow from about half size while fading from gray to clear.
 * The object destroys itself when the fade completes. The time value rises by 1.4 per second, so
 * the effect lasts about 0.71 s.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIExplosionPopup : MonoBehaviour {

    public GameObject explosion0;
    public GameObject explosion1;
    public GameObject explosion2;
    public GameObject rotPiece;

    private float timeStamp;

	// Use this for initialization
	void Start ()
    {
        timeStamp = 0;
        Quaternion quat = rotPiece.transform.localRotation;
        // Writes a random value into the raw quaternion z component, giving the piece a random
        // tilt each time it spawns.
        quat.z = Random.Range(0.0f, 1.0f);
        rotPiece.transform.localRotation = quat;
    }
	
	// Update is called once per frame
	void Update ()
    {
        timeStamp += Time.deltaTime * 1.4f;

        explosion0.transform.localScale = Vector3.Lerp(0.5f*Vector3.one, 1.3f * Vector3.one, timeStamp);
        explosion1.transform.localScale = Vector3.Lerp(0.6f * Vector3.one, 1.4f * Vector3.one, timeStamp);
        explosion2.transform.localScale = Vector3.Lerp(0.5f * Vector3.one, 1.2f * Vector3.one, timeStamp);

        explosion0.GetComponent<Image>().color = Color.Lerp(Color.gray, Color.clear,timeStamp);
        explosion1.GetComponent<Image>().color = Color.Lerp(Color.gray, Color.clear,timeStamp);
        explosion2.GetComponent<Image>().color = Color.Lerp(Color.gray, Color.clear,timeStamp);

        // The lerps clamp at 1, so the last frame shows the full size and full transparency before
        // destruction.
        if (timeStamp > 1.0f)
            Destroy(gameObject);
        

    }
}
