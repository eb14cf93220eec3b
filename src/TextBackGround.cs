using UnityEngine;

public class TextBackGround : MonoBehaviour {
    public GUIText foreground;
    public Color color = Color.black;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	    // Mirrors the foreground text's visibility and string every frame, drawn in the backing
	    // colour as its background copy.
	    if(guiText.enabled != foreground.enabled)
        {
            guiText.enabled = foreground.enabled;
        }
        if (guiText.enabled)
        {
            guiText.material.color = color;
            guiText.text = foreground.text;        
        }

	}
}
