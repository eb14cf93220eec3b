using UnityEngine;

public class ThingJamVersion : MonoBehaviour {

	public PlayerJamVersion player;
	public Vector3 normalScale, bigScale, grabOffset;
	public float scaleFactor = 1.5f;
	public bool grabbed;
	public bool isLaptop;
	public bool rotateWithPlayer;
	
	// Use this for initialization
	void Start () {
	
		// Update and OnGUI read player every frame, so the scene needs a PlayerJamVersion.
		player = FindObjectOfType(typeof(PlayerJamVersion)) as PlayerJamVersion;
		
		normalScale = transform.localScale;
		// Taken once from the starting scale, e.g. (2,2,2) * 1.5 gives (3,3,3).
		bigScale = normalScale * scaleFactor;
	}
	
	// Update is called once per frame
	void Update () {
	
		if (grabbed)
		{
			// While grabbed the scale is left alone, so it keeps whatever scale it had when picked
			// up.
			if (rotateWithPlayer == false)
				transform.rotation = Quaternion.identity;
		}
		
		// increase a bit of scale if player is looking at us
		else if (player.currentlyHighlightedThing == this)
			transform.localScale = bigScale;
		
		// otherwise normal scale
		else
			transform.localScale = normalScale; 
	}

	// level manager asked us what we are
	public string Identify ()
	{
		return this.name;
	}

	// show player whether we're highlighted, grabbed, doing anything special
	public void OnGUI () 
	{
		if (player.usingLaptop)
			return;
	
		// is it highlighted?
		if (player.currentlyHighlightedThing != this)
			return;

		if (player.currentlySelectedThing != this)
			GUI.Box (new Rect (20, Screen.height - 45, 160, 25), "LMB - pickup " + this.name);
		else
			GUI.Box (new Rect (20, Screen.height - 45, 160, 25), "LMB - drop " + this.name);
		
		if (isLaptop)
			GUI.Box (new Rect (Screen.width - 150,  Screen.height - 45, 130, 25), "RMB - Use laptop");
	}

	// Called by player
	public void PlayerGrabbed ()
	{
		// World-space offset from the player, taken when grabbed.
		grabOffset = transform.position - player.transform.position;
		grabbed = true;
	}

	// Called by player
	public void PlayerDropped ()
	{
		grabbed = false;
	}
	
}
