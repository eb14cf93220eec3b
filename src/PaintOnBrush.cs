/*
 * Marks brush surfaces as painted by turning on their renderer, both on contact with Paint and by
 * spreading between two touching surfaces when either is already painted. A static list tracks the
 * win-required surfaces that are still hidden.
 */
using UnityEngine;
using System.Collections.Generic;

public class PaintOnBrush : MonoBehaviour {
    public bool needsPaintForWin;
    public static List<PaintOnBrush> needsPaintList = new List<PaintOnBrush>(); 

    // Use this for initialization
    void Awake () {
        // Awake runs on every instance before any Start, so clearing here resets the shared list
        // for each scene load.
        needsPaintList.Clear();
    }
    void Start () {
        if (needsPaintForWin && !renderer.enabled)
            needsPaintList.Add(this);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    void OnTriggerEnter(Collider other)
    {
        var p = other.GetComponent<Paint>();

        // Not Paint: if two surfaces touch, paint spreads from whichever one is visible to the
        // other.
        if (!p)
        {
            var otherPOB = other.GetComponent<PaintOnBrush>();
            if (otherPOB)
            {
                if (renderer.enabled)
                    UpdateNeedsListAndEnable(otherPOB);    

                if (otherPOB.renderer.enabled)
                    UpdateNeedsListAndEnable(this); 
            }
            return;
        }

        UpdateNeedsListAndEnable(this);        
    }

    /// <summary>
    /// The enabled renderer doubles as the "painted" flag. The early return means each surface
    /// leaves the list at most once.
    /// </summary>
    public void UpdateNeedsListAndEnable(PaintOnBrush pob)
    {
        if(pob.renderer.enabled)
            return;

        if (pob.needsPaintForWin)
            needsPaintList.Remove(pob);

        pob.renderer.enabled = true;        
    }
}
