using UnityEngine;

public class RidingMowerTrigger : MonoBehaviour {
    
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    void OnTriggerEnter()
    {
        // Any collider entering calls PlayerHoppedOn on this object and its ancestors.
        gameObject.SendMessageUpwards("PlayerHoppedOn");
    }
}
