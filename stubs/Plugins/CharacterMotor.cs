// Stand-in for the Standard Assets CharacterMotor script: only the member the game scripts use.
// Walking is the host's `move` command; canControl tells whether the player may walk.
using UnityEngine;

public class CharacterMotor : MonoBehaviour {
    public bool canControl = true;
}
