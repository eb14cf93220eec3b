using UnityEngine;

public class PaintedLight : MonoBehaviour {
    public PaintOnBrush myPaint;
    public Renderer normalRenderer;
    public float paintedIntensity = 0.33f;
    public Color paintedColor = Color.grey;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	    // Once the linked paint is visible, the light is dimmed and recoloured and the normal look
	    // is hidden. It is never switched back.
	    if(myPaint.renderer.enabled)
        {
            light.intensity = paintedIntensity;
            light.color = paintedColor;
            normalRenderer.enabled = false;            
        }
	}
}
