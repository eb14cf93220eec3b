/*
 * Lets an object be highlighted, grabbed and moved by the player, and draws its on-screen prompts.
 * Start caches the normal and enlarged scales, collects the transform hierarchy into childList,
 * and builds the prompt strings and the rectangles sized to fit them. Each frame, a grabbed object
 * keeps its grab rotation and moves with the mouse wheel, while an ungrabbed one swaps between its
 * two scales depending on whether the player highlights it. PlayerGrabbed and PlayerDropped set
 * the grabbed flag, and OnGUI reads the Player's highlighted and selected things to choose which
 * prompts to show.
 */
using System.Collections.Generic;
using UnityEngine;

public class Thing : MonoBehaviour {

	public float scaleFactor = 1.5f;
	public List<Transform> childList = new List<Transform>();
	public float distanceFromWall = 0.1f;
	public bool dontGoThroughStuff = true;

	public List<Transform> bottlePartsList = new List<Transform>();

	public const int grabbableLayerMask = 1 << 8; // 256 for layer 8, grabbable
	public const int paintMask = 1 << 9; // 512 for layer 9, paint

	public bool setScaleOnHighlight = true;
	public Player player;
	public Vector3 normalScale;
	public Vector3 bigScale;
	public Vector3 grabOffset;
	public bool grabbed;
	public bool isLaptop;
	public bool isWhiteOut;
	public bool isGrenade;
	public bool rotateWithPlayer;
	public float distanceChangeFactor = 0.333f;
	public float maxDistanceFromPlayerWhenGrabbed;
	
	public bool isApplicator;
	
	public Quaternion grabbedRotation;
	
	public string pickupString;
	public string dropOffString;
	public string useString;

	public string changeDistanceString;
	
	public Rect pickupRect;
	public Rect dropOffRect;
	public Rect useRect;
	
	public Rect distanceRect;
	
	public float extraX;
	
	public bool scaleParent;
	
	/// <summary>
	/// Adds all children of this Transform to the childList recursively
	/// </summary>
	/// <param name='currentNode'>
	/// The current node
	/// </param>
	private void AddChildrenToList(Transform currentNode)
	{
		// The node is added before its children, so the list is in pre-order with this transform
		// first.
		childList.Add(currentNode);
		
		foreach(Transform child in currentNode) //Loop for all childs of the current transform node
		{
			AddChildrenToList(child); // Call the method on all childs. Method is not called on the current node
		}
	}
	
	
	// Use this for initialization
	void Start () {
		player = FindObjectOfType(typeof(Player)) as Player;
		normalScale = transform.localScale;
		// For example, a localScale of (1,1,1) with scaleFactor 1.5 gives a bigScale of
		// (1.5,1.5,1.5).
		bigScale = normalScale * scaleFactor;

		// The scales are taken from the parent here because Update resizes the parent in this
		// mode, so a parent transform is required.
		if (scaleParent) {
			normalScale = transform.parent.localScale;
			bigScale = normalScale * scaleFactor;

		}

		AddChildrenToList(transform);
		
		pickupString = "LMB - pickup " + name;
		dropOffString = "LMB - drop " + name;
		
		useString = "RMB - use " + name;
		
		// Later checks overwrite earlier ones, so an object flagged as both white-out and grenade
		// gets the grenade text.
		if(isWhiteOut)
			useString = "RMB - use white-out";
		
		if (isGrenade) {
			useString = "RMB - pull pin";
		}
		
		changeDistanceString = "MW - change " + name + " distance";

		
		// The widths come from text measured with the Player's styles, so a Player must exist in
		// the scene before this runs.
		Vector2 guiSize = player.messageStyle.CalcSize(new GUIContent(pickupString));
		pickupRect = new Rect(15.0f, Screen.height - 60.0f, guiSize.x + extraX, 40.0f);
		
		guiSize = player.messageStyle.CalcSize(new GUIContent(dropOffString));
		// The drop box adds only half of extraX: with 200-pixel-wide text and extraX of 40, the
		// pickup box is 240 wide and the drop box is 220.
		dropOffRect = new Rect(15.0f, Screen.height - 60.0f, guiSize.x + extraX * 0.5f, 40.0f);
		
		guiSize = player.messageStyle.CalcSize(new GUIContent(useString));
		
		useRect = new Rect(Screen.width - 150.0f, Screen.height - 60.0f, guiSize.x, 40.0f);
		
		guiSize = player.middleMouseStyle.CalcSize(new GUIContent(changeDistanceString));
		// The box is centred horizontally and copies y and height from dropOffRect, so both
		// prompts sit in the same row.
		distanceRect = new Rect(Screen.width * 0.5f - guiSize.x * 0.5f, dropOffRect.y, guiSize.x, dropOffRect.height);
		
		
		
	}
	
	// Update is called once per frame
	void Update () {
		

		
		if(grabbed){
			
			// The rotation saved in PlayerGrabbed is reapplied every frame, so turning the player
			// does not turn the held object.
			if(!rotateWithPlayer)
				transform.rotation = grabbedRotation;

			float currentMouseWheel = Input.GetAxis("Mouse ScrollWheel");
			
			if(currentMouseWheel != 0.0f)
			{
				// For example, a scroll of 0.1 times 0.333 moves the object about 0.033 units
				// along the camera's forward axis, and a negative scroll pulls it back.
				transform.position +=  Camera.main.transform.forward * currentMouseWheel * distanceChangeFactor;
				
				// MovePosition keeps the rigidbody in step with the transform that was just moved.
				if(rigidbody)
					rigidbody.MovePosition(transform.position);
			}

		}
		else{

			// WhiteOutApplicator switches this flag off on the bottle while the applicator is
			// held, so that it can set the bottle's scale itself.
			if(setScaleOnHighlight){

				if(player.currentlyHighlightedThing == this)
				{
					if (scaleParent) {
						transform.parent.localScale = bigScale;
					} else {
						transform.localScale = bigScale;
					}
				}
				else
				{
					if (scaleParent) {
						transform.parent.localScale = normalScale;
					} else {
						transform.localScale = normalScale;
					}
				}
			}
		}
	}

	public string Identify(){
		return name;
	}
	
	public void OnGUI(){
		
		// Only the highlighted Thing draws prompts, and nothing is drawn while the laptop is in
		// use.
		if(player.usingLaptop)
			return;
		
		
		if(player.currentlyHighlightedThing != this)
			return;
		
		GUI.depth = 100;
		
		if(player.currentlySelectedThing != this){
			
			// Positions are recomputed on every call, so the prompts follow screen size changes
			// that happen after Start.
			pickupRect.y = Screen.height - 60.0f;
			
			GUI.Box(pickupRect, pickupString, player.messageStyle);
			
			if(isLaptop || isWhiteOut){
				
				// The box is right-aligned with a 20-pixel margin: on a 1280-wide screen a
				// 150-wide box starts at x 1110.
				useRect.x = Screen.width - useRect.width - 20.0f;
				useRect.y = Screen.height - 60.0f;
						
				GUI.Box(useRect, useString, player.messageStyle);
			
			}
			
			
		} else {
			
			dropOffRect.y = distanceRect.y = Screen.height - 60.0f;
			
			distanceRect.x = Screen.width * 0.5f - distanceRect.width * 0.5f;
			
			GUI.Box(dropOffRect, dropOffString, player.messageStyle);
			GUI.Box(distanceRect, changeDistanceString, player.middleMouseStyle);
			
			// Once the object is held, grenades also show their use prompt.
			if(isLaptop || isWhiteOut || isGrenade){
				
				useRect.x = Screen.width - useRect.width - 20.0f;
				useRect.y = Screen.height - 60.0f;
						
				GUI.Box(useRect, useString, player.messageStyle);
			
			}
			
			
		}
		
		GUI.depth = 0;
		
	}
	
	
	
	public void PlayerGrabbed(){
		
		// Records the offset and distance from the player at the moment of grabbing.
		grabOffset = transform.position - player.transform.position;
		maxDistanceFromPlayerWhenGrabbed = grabOffset.magnitude;
		
		grabbedRotation = transform.rotation;
		
		grabbed = true;
	}
	
	public void PlayerDropped(){
		grabbed = false;
	}
	
}
