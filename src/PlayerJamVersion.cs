using UnityEngine;

/// <summary>
/// The jam version of Player, for ThingJamVersion things.
/// </summary>
public class PlayerJamVersion : MonoBehaviour {
    public const int grabbableLayerMask = 1 << 8;
    public ThingJamVersion currentlyHighlightedThing;
    public ThingJamVersion currentlySelectedThing;
    public bool usingLaptop;

    void FindThingInLineOfSight()
    {
        RaycastHit theHit;
        Ray checkRay = Camera.main.ViewportPointToRay(Vector3.one * 0.5f);
        ThingJamVersion t = null;

        if (Physics.Raycast(checkRay, out theHit, Mathf.Infinity, grabbableLayerMask))
        {
            // The hit collider may be on a child, so walk up the hierarchy to the first thing.
            for (Transform hitTransform = theHit.transform; hitTransform && !t; hitTransform = hitTransform.parent)
                t = hitTransform.GetComponent<ThingJamVersion>();
        }

        currentlyHighlightedThing = t;
    }

    // Update is called once per frame
    void Update()
    {
        if (!currentlySelectedThing)
            FindThingInLineOfSight();

        if (Input.GetMouseButtonDown(0))
        {
            if (currentlySelectedThing)
            {
                currentlySelectedThing.transform.parent = null;
                currentlySelectedThing.PlayerDropped();
                currentlySelectedThing = null;
            }
            else if (currentlyHighlightedThing)
            {
                currentlyHighlightedThing.PlayerGrabbed();
                currentlyHighlightedThing.transform.parent = Camera.main.transform;
                currentlySelectedThing = currentlyHighlightedThing;
            }
        }

        if (Input.GetKeyUp(KeyCode.Escape))
            Application.LoadLevel(0);
    }
}
