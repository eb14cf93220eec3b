/*
 * Spawns spark effects where the tank collides with anything other than terrain or the hose.
 */
using UnityEngine;

public class PropaneTank : MonoBehaviour {
    public Transform sparksOne, sparksTwo;
    public Vector3 initialPosition;
    // Use this for initialization
    void Start () {
    }
    
    // Update is called once per frame
    void Update () {

    }
    void OnCollisionEnter(Collision col)
    {
        if (col.collider.CompareTag("terrain") || col.collider.CompareTag("hose"))
            return;

        // One spark effect is spawned per contact point.
        foreach (ContactPoint cp in col.contacts)
        {                
            // The integer Random.Range excludes its maximum, so this returns 0 or 1, which gives a
            // 50/50 choice between the two prefabs.
            if (Random.Range(0, 2) == 1)
                Object.Instantiate(sparksOne, cp.point, Quaternion.identity);
            else
                Object.Instantiate(sparksTwo, cp.point, Quaternion.identity);       
        }
    }
    void OnJointBreak(float force)
    {
        Debug.Log("Joint broke!");    
    }
}
