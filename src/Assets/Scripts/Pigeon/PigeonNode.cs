/*
 * A component pairing a numeric node ID with a GameObject reference.
 */
using UnityEngine;
using UnityEngine.UI;

public class PigeonNode : MonoBehaviour
{
    public int NodeID;
    public GameObject Node;
}
