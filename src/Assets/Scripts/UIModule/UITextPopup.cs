using UnityEngine;
using UnityEngine.UI;

public class UITextPopup : MonoBehaviour
{
    private float timeCount;
    private Vector3 curPos;
    //offset it travels by
    private Vector3 targPos;
    public Text textObj;

    // Start is called before the first frame update
    void Start()
    {
        timeCount = 0;
        curPos = this.transform.position;
        // Starts 5 units above spawn and rises 30 more.
        curPos += new Vector3(0, 5, 0);

        targPos = new Vector3(0, 30f, 0);

    }

    // Update is called once per frame
    void Update()
    {
        // Fade and rise finish at one second, since Lerp clamps; the object lives until 1.1.
        timeCount += Time.deltaTime;
        GetComponent<Text>().color = Color.Lerp(Color.black, Color.clear, timeCount);
        transform.position = Vector3.Lerp(curPos, targPos + curPos, timeCount);

        if(timeCount > 1.1f)
        {
            Destroy(this.gameObject);
        }

    }

    public void SetValue(int val)
    {
        textObj.text = "+" + val.ToString();
    }
}
