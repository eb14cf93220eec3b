// Stand-in for the Standard Assets MouseLook script: only the member the game scripts use. Looking
// around is the host's `look` command; limitRotationX is set while the player rides the mower.
using UnityEngine;

public class MouseLook : MonoBehaviour {
    public bool limitRotationX;
}
