using UnityEngine;

public class Handgrenade : MonoBehaviour {
    public bool primed;
    public float fuseTime = 4f;
    public Paint connectedPaint;
    Thing thing;
    Player player;

    // Use this for initialization
    void Start () {
        thing = GetComponent<Thing>();
        player = FindObjectOfType(typeof(Player)) as Player;
    }

    // Update is called once per frame
    void Update () {
        if (!primed)
        {
            // The pin is pulled with a right click while the player holds the grenade.
            if (player.currentlySelectedThing == thing && Input.GetMouseButtonDown(1))
                primed = true;
            return;
        }

        fuseTime -= Time.deltaTime;
        if (fuseTime > 0f)
            return;

        // Only a grenade that a Paint caught spreads paint over every patch that still needs it.
        if (connectedPaint)
        {
            foreach (PaintOnBrush pob in PaintOnBrush.needsPaintList.ToArray())
                pob.UpdateNeedsListAndEnable(pob);

            LevelOne.tenSecondSolution = true;
        }
        Destroy(gameObject);
    }
}
