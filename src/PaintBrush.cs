using UnityEngine;

public class PaintBrush : MonoBehaviour {
    public bool hasPaint;
    public bool needsPaintForWin;
    
    // Use this for initialization
    void Awake () {
        
    }
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    /// <summary>
    /// Any collider carrying Paint marks the brush as loaded. Nothing here ever clears it.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        var p = other.GetComponent<Paint>();

        if (!p)
            return;

        hasPaint = true;
    }
}
