/*
 * Drives the first-person player. Each frame it raycasts from the screen centre for a grabbable
 * Thing and highlights it. A left click picks up the highlighted Thing by parenting it to the
 * camera, or drops the held one. In a web build it also checks where the game is hosted and may
 * blink a banner.
 */
using UnityEngine;

public class Player : MonoBehaviour {
    /// <summary>
    /// Only colliders on layer 8 are hit by the grab raycast.
    /// </summary>
    public const int grabbableLayerMask = 1 << 8;
    public Thing currentlyHighlightedThing;
    public Thing currentlySelectedThing;
    public CharacterMotor motor;
    public Transform clownNose;
    public bool usingLaptop;

    public MouseLook mouseLookX;
    public MouseLook mouseLookY;

    public GUIStyle messageStyle, middleMouseStyle;
    bool showPirateMsg;
    float pirateMsgOffTime;
    float pirateMsgOnTime = 9f;
    float pirateMsgTransitionDelay;
    bool pirateMsgOn;

    // Use this for initialization
    void Start () {
        Screen.lockCursor = true;
        // pirateMsgOffTime is never set, so it is 0. The delay starts at 0 and the banner turns on
        // in the first frame, stays on for 9 s, then is off for just one frame.
        pirateMsgTransitionDelay = pirateMsgOffTime;

        if (Application.isWebPlayer)
        {
            // A build that fails the genuine check is sent back to level 0.
            if (Application.genuineCheckAvailable && !Application.genuine)
            {
                Application.LoadLevel(0);
            }

            // The banner is shown if either the loaded file name or the full URL differs from the
            // expected ones. The URL is compared case-insensitively.
            if (Application.srcValue != "postjam.unity3d")
            {
                showPirateMsg = true;
            }

            if (string.Compare(Application.absoluteURL, "http://www.jamstudio.example/jams/ld27/postjam/postjam.unity3d", true) != 0
                && string.Compare(Application.absoluteURL, "http://jamstudio.example/jams/ld27/postjam/postjam.unity3d", true) != 0)
            {
                showPirateMsg = true;
            }
        }

        motor = GetComponent<CharacterMotor>();
    }

    void FindThingInLineOfSight()
    {
        RaycastHit theHit;
        // Viewport point (0.5, 0.5) is the centre of the screen.
        Ray checkRay = Camera.main.ViewportPointToRay(Vector3.one * 0.5f);
        bool hitSomething = Physics.Raycast(checkRay, out theHit, Mathf.Infinity, grabbableLayerMask);

        if (hitSomething)
        {
            Transform hitTransform = theHit.transform;
            Thing t = null;
            // The collider that was hit may belong to a child, so the loop walks up the parents
            // until one carries a Thing, or runs out of parents.
            while (hitTransform)
            {
                t = hitTransform.GetComponent<Thing>();
                if (t)
                    break;

                hitTransform = hitTransform.parent;
            }

            if (!t)
            {
                Debug.LogWarning("Couldn't find <Thing> on " + theHit.collider.name);
            }

            currentlyHighlightedThing = t;

        }
        else
        {
            currentlyHighlightedThing = null;
        }
    }

    // Update is called once per frame
    void Update()
    {
        pirateMsgTransitionDelay -= Time.deltaTime;

        if (pirateMsgTransitionDelay <= 0f)
        {
            pirateMsgOn = !pirateMsgOn;
            if (pirateMsgOn)
                pirateMsgTransitionDelay = pirateMsgOnTime;
            else
                pirateMsgTransitionDelay = pirateMsgOffTime;
        }
        
        if (usingLaptop)
            return;

        // While something is held, the highlight is frozen and no new raycast is done.
        if (!currentlySelectedThing)
        {    
            FindThingInLineOfSight();
        }


        if (Input.GetMouseButtonDown(0))
        {
            // If the cursor was unlocked, the click only locks it again and does nothing else.
            if (!Screen.lockCursor)
            {
                Screen.lockCursor = true;
                return;
            }

            bool hasValidSelectedThing = currentlySelectedThing != null;
            if (hasValidSelectedThing)
            {
                // With scaleParent the Thing sits under a scaling parent, so that parent's parent
                // is re-parented instead.
                if (currentlySelectedThing.scaleParent)
                    currentlySelectedThing.transform.parent.parent = null;
                else
                    currentlySelectedThing.transform.parent = null;

                currentlySelectedThing.PlayerDropped();
                currentlySelectedThing = null;

            }
            else if (currentlyHighlightedThing)
            {
                currentlyHighlightedThing.PlayerGrabbed();
                if (currentlyHighlightedThing.scaleParent)
                    currentlyHighlightedThing.transform.parent.parent = Camera.main.transform;
                else
                    currentlyHighlightedThing.transform.parent = Camera.main.transform;

                currentlySelectedThing = currentlyHighlightedThing;
            }            
        }

        if (Input.GetKeyUp(KeyCode.Escape))
            Application.LoadLevel(0);
    }

    void OnGUI()
    {
        if (showPirateMsg && pirateMsgOn)
        {
            int oldDepth = GUI.depth;
            // A negative depth draws the banner in front of GUI that uses higher depths. The old
            // depth is restored afterwards.
            GUI.depth = -75;
            GUI.Box(new Rect(20, Screen.height - 90, Screen.width - 40, 25), "RIPPED from JamStudio.example    >:(", messageStyle);
            GUI.depth = oldDepth;
        }
    }
}
