// Stand-in for the game's analytics service: logs each analytics card as JSON instead of sending it.
using Newtonsoft.Json;
using UnityEngine;

public class AnalyticManager : MonoBehaviour
{
    public static AnalyticManager Instance;

    void Awake()
    {
        Instance = this;
    }

    public void SendLog(object card)
    {
        Debug.Log("Analytics: " + JsonConvert.SerializeObject(card));
    }
}
