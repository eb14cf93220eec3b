using UnityEngine;

public class WhiteOutBottle : MonoBehaviour {
	public Thing thing;
	public bool wasGrabbed;
	public Transform applicator;
	public Vector3 applicatorOffset;
	public WhiteOutApplicator whiteOutApplicator;
	public Player player;
	public bool dontSnapApplicator;
	// Use this for initialization
	void Start () {
		thing = GetComponent<Thing>();
		applicatorOffset = applicator.localPosition;
		// The applicator and its direct children are added to the bottle's list. Grandchildren are
		// not added.
		thing.childList.Add(applicator);
		foreach(Transform child in applicator){
			thing.childList.Add(child);
		}
		player = FindObjectOfType(typeof(Player)) as Player;
	}
	
	// Update is called once per frame
	void Update () {
		
		if(wasGrabbed){
			if(!thing.grabbed){ // The thing must have just been released
				
				wasGrabbed = false;
				// dontSnapApplicator is set when the applicator was pulled off, so releasing the
				// bottle then skips the snap back.
				if(!dontSnapApplicator){
					applicator.parent = transform; // Snap it back
					applicator.localPosition = applicatorOffset;
					whiteOutApplicator.inBottle = true; // Know it's in bottle again
				} else {
					dontSnapApplicator = false; // Don't do - reset
				}
			}
		} else {
			// Cleared whenever the bottle is not held, so a stale flag cannot block a later snap.
			dontSnapApplicator = false;
			if(thing.grabbed){
				wasGrabbed = true;
			}
		}
		
		if(player.currentlySelectedThing == thing || player.currentlyHighlightedThing == thing){// It's highlighted or selected by the player

			if(Input.GetMouseButtonDown(1)){ // Right click, pull off handle
				thing.PlayerDropped(); // Drop me
				transform.parent = null; // Detach from parent
				// Reset to its seated spot first, then attached to the camera so it stays in view
				// at that offset.
				applicator.parent = transform;
				applicator.localPosition = applicatorOffset;
				
				applicator.transform.parent = Camera.main.transform;

				whiteOutApplicator.myThing.PlayerGrabbed(); // Grab the white-out applicator
				
				dontSnapApplicator = true; // Don't snap it back on release
				
				// Selection and highlight move to the applicator, so the player's input now acts
				// on it instead of the bottle.
				player.currentlySelectedThing = player.currentlyHighlightedThing = whiteOutApplicator.myThing; // Highlight applicator
				
				
			}
			
		}
	}
}
