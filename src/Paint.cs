/*
 * A trigger volume that captures a primed grenade touching it, takes it out of physics and then
 * eases it toward its own position every frame.
 */
using UnityEngine;

public class Paint : MonoBehaviour {
    public bool containsGrenade;
    public Transform grenade;
    public float grenadeSpeed = 0.25f;
    
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (!containsGrenade)
            return;
        // The Lerp factor is grenadeSpeed * deltaTime, so the grenade covers a fraction of the
        // remaining gap each frame rather than moving at a fixed speed. At 0.25 and 60 fps that is
        // about 0.4% per frame.
        grenade.position = Vector3.Lerp(grenade.position, transform.position, grenadeSpeed * Time.deltaTime);
	}
    
    void HandleGrenade(Collider other)
    {
        // Once one grenade is held, every later one is ignored.
        if (containsGrenade || !other.CompareTag("grenade"))
            return;

        var hg = other.GetComponent<Handgrenade>();
        if (!hg || !hg.primed)
            return;

        // The grenade becomes a sibling of this object, and kinematic so physics stops fighting
        // the Lerp.
        other.transform.parent = transform.parent;
        other.rigidbody.isKinematic = true;
        this.grenade = other.transform;
        containsGrenade = true;
        hg.connectedPaint = this;
    }
    void OnTriggerEnter(Collider other)
    {
        HandleGrenade(other);
    }
    void OnTriggerStay(Collider other)
    {
        HandleGrenade(other);
    }
    void OnTriggerExit(Collider other)
    {
        HandleGrenade(other);
    }
}
