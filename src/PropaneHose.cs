using UnityEngine;

public class PropaneHose : MonoBehaviour {
    public Transform propanePuddlePrefab;
    /// <summary>
    /// Static, so only one puddle spawns however many hose joints break. Start resets it on each
    /// load.
    /// </summary>
    public static bool puddleSpawned = false;

    // Use this for initialization
    void Start () {
        puddleSpawned = false;
    }
    
    // Update is called once per frame
    void Update () {

    }
    void OnJointBreak(float force)
    {
        Debug.Log("Joint broke!");
        if (!puddleSpawned)
        {
            Object.Instantiate(propanePuddlePrefab);
            puddleSpawned = true;
        }
    }
}
