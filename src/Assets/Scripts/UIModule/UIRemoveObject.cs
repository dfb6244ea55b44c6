using UnityEngine;

public class UIRemoveObject : MonoBehaviour
{
    private float _timer;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Without SetUp before the first frame, _timer is 0 and the object is destroyed
        // immediately.
        if(_timer > 0)
        {
            _timer -= Time.deltaTime;
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    public void SetUp(float timer)
    {
        _timer = timer;
    }
}
