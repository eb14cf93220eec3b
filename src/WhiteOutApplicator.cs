/*
 * Tracks whether this applicator sits inside the bottle's trigger and hides its renderer while it
 * rests there ungrabbed. When it is released inside the bottle, its grabbable parent is reattached
 * to the bottle at the saved local position. While it is held, it takes over the bottle's
 * highlight scaling.
 */
using UnityEngine;

public class WhiteOutApplicator : MonoBehaviour {
	public bool inBottle;
	public Transform bottle;
	public Thing bottleThing;
	public bool wasGrabbed;
	public Thing myThing;
	public Vector3 inBottlePosition;
	public Player player;
	// Use this for initialization
	void Start () {
		// The Thing is on the parent, so grabbing and reparenting act on the parent transform.
		myThing = transform.parent.GetComponent<Thing>();
		bottleThing = bottle.GetComponent<Thing>();
		// This is captured at Start while the applicator is seated in the bottle, and reused later
		// to snap it back.
		inBottlePosition = transform.parent.localPosition;
		player = FindObjectOfType(typeof(Player)) as Player;
	}
	
	// Update is called once per frame
	void Update () {
		if(inBottle && !myThing.grabbed){
			renderer.enabled = false;
		} else {
			renderer.enabled = true;
		}
		
		// wasGrabbed carries the previous frame's state, so the release is detected on the first
		// frame after grabbed turns false.
		if(wasGrabbed){
			if(player.currentlyHighlightedThing != myThing){
				Debug.Log("Hmmm");
			}
			if(!myThing.grabbed){
				if(inBottle){ // Only parent to bottle and snap position if it's in the bottle
					transform.parent.parent = bottle;
					transform.parent.localPosition = inBottlePosition;
				}

				wasGrabbed = false;
			}
		} else {
			if(myThing.grabbed){
				wasGrabbed = true;
			}
		}
		
		
		// While it is held, the bottle shows its enlarged scale only when the applicator is inside
		// it.
		if(myThing.grabbed){
			bottleThing.setScaleOnHighlight = false;
			if(inBottle){
				bottle.localScale = bottleThing.bigScale;
			} else {
				bottle.localScale = bottleThing.normalScale;
			}
		} else {
			bottleThing.setScaleOnHighlight = true;
		}
	}
	
	void OnTriggerEnter(Collider other) {
		if(!other.CompareTag("bottle"))
			return;

		inBottle = true;
	}
	
	void OnTriggerExit(Collider other) {
		if(!other.CompareTag("bottle"))
			return;

		inBottle = false;
	}
}
