/*
 * Animates a puddle's child meshes growing, and the first trigger contact spawns fire once and
 * tells LevelTwo the grass is burning.
 */
using UnityEngine;

public class PropanePuddle : MonoBehaviour {
    public Transform firePrefab;
    public bool fireSpawned = false;
    public float animationTime;
    
    // Use this for initialization
    void Start () {
        animationTime = animation.clip.length;
    }
    
    // Update is called once per frame
    void Update () {
        animationTime -= Time.deltaTime;
        foreach (Transform child in transform.GetChild(0))
        {
            var newScale = child.localScale;
            // The ratio falls from 1 to 0 as the countdown runs, so y goes from 0.07 to 0.5.
            // Mathf.Lerp clamps the ratio, so once the countdown passes zero the scale stays at
            // 0.5.
            newScale.y = Mathf.Lerp(0.5f, 0.07f, animationTime / animation.clip.length);
            child.localScale = newScale;
        }
        
    }
    void OnTriggerEnter()
    {
        // fireSpawned keeps this to a single explosion, however many triggers enter.
        if (fireSpawned)
            return;

        Debug.Log("Kaboom!");
        fireSpawned = true;
        Object.Instantiate(firePrefab, transform.position, Quaternion.identity);
        (FindObjectOfType(typeof(LevelTwo)) as LevelTwo).GrassCaughtFire();
    }
}
