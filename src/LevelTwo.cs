/*
 * Plays level two's ending, which either GrassCaughtFire or AllGrassCut (called from LawnMower)
 * starts. Each entry point sets activated, records timeInLevel in Menu.levelTwoInfo and fades out
 * the player camera. Update then counts phaseTimeLeft down and advances phase, usually every
 * phaseInterval. The fire route reveals its text line by line and marks the ten-second solution.
 * The mowing route skips ahead in the win animation and joins at pause1. Both end by loading the
 * next scene or the menu.
 */
using UnityEngine;

public class LevelTwo : MonoBehaviour {
	
	public Camera winCam;
	public Animation winAnim;
	public enum endingPhase {
		postActivation,
		noText,
		umText,
		noGrassText,
		uhText,
		iShouldLeaveText,
		pause1,
		pause2,
		loadNext,
		postActivationNoFire,
		noFirePause1
	}
	public bool activated;
	public Player player;
	public GUIText doneText;
	public endingPhase phase;
	public float phaseInterval = 2f;
	public float phaseTimeLeft;
	public float timeInLevel;
	public Fader playerCameraFader;
	public Fader endCameraFader;

	void Start () {
		player = FindObjectOfType( typeof( Player ) ) as Player;
		Menu.levelJustPlayed = 2;
		Menu.levelTwoInfo.tenSecondSolutionFound = false;
		playerCameraFader.FadeIn();
	}
	
	void Update () {
		if( activated ) {
			phaseTimeLeft -= Time.deltaTime;
			if( phaseTimeLeft <= 0 ) {
				// GrassCaughtFire leaves phase as it is, so the fire route starts at
				// postActivation by default and loads about 16.5 seconds after activation with
				// phaseInterval 2.
				switch( phase ) {
				case( endingPhase.postActivation ):
					player.enabled = false;
					Camera.main.enabled = false;
					playerCameraFader.state = Fader.State.idle;
					playerCameraFader.renderer.enabled = false;
					endCameraFader.fadeInDelay = 0.5f;
					endCameraFader.FadeIn();
					winCam.enabled = true;
					winAnim.Play();
					phase = endingPhase.noText;
					endCameraFader.transform.parent.LookAt( winCam.transform.position );
					break;
				case( endingPhase.noText ):
					doneText.text = "Um....\n\n\n\n\n";
					doneText.enabled = true;
					phase = endingPhase.umText;
					break;
				case( endingPhase.umText ):
					doneText.text = "Um....\nThat will get rid of the tall grass...\n\n\n\n\n";
					phase = endingPhase.noGrassText;
					break;
				case( endingPhase.noGrassText ):
					doneText.text = "Um....\nThat will get rid of the tall grass...\nUh...\n\n\n\n\n";
					phase = endingPhase.uhText;
					break;
				case( endingPhase.uhText ):
					doneText.text = "Um....\nThat will get rid of the tall grass...\nUh...\nI should probably leave now.\n\n\n\n";
					phase = endingPhase.iShouldLeaveText;
					break;
				case( endingPhase.iShouldLeaveText ):
					doneText.text = "Um....\nThat will get rid of the tall grass...\nUh...\nI should probably leave now.\n\n\n\nTEN-SECOND SOLUTION DISCOVERED!";
					phase = endingPhase.pause1;
					break;
				case( endingPhase.pause1 ):
					doneText.enabled = true;
					phase = endingPhase.pause2;
					break;
				case( endingPhase.pause2 ):
					phase = endingPhase.loadNext;
					break;
				case( endingPhase.loadNext ):
					if( Menu.playLevelsConsecutively ) {
						Application.LoadLevel( Application.loadedLevel + 1 );
					} else {
						Menu.currentPage = Menu.WebPage.resultsPage;
						Application.LoadLevel( 0 );
					}
					break;
				// The clip starts 10 seconds in, and this case keeps its 1-second timer by
				// returning before the reset below; the sequence then joins pause1 and loads about
				// 8 seconds after AllGrassCut.
				case( endingPhase.postActivationNoFire ):
					phase = endingPhase.noFirePause1;
					winAnim.Play();
					winAnim[ winAnim.clip.name ].time = 10;
					Camera.main.enabled = false;
					endCameraFader.FadeIn();
					winCam.enabled = true;
					playerCameraFader.state = Fader.State.idle;
					phaseTimeLeft = 1f;
					endCameraFader.transform.parent.position = winCam.transform.position + winCam.transform.forward;
					endCameraFader.transform.parent.LookAt( winCam.transform.position );
					return;
				case( endingPhase.noFirePause1 ):
					doneText.enabled = true;
					phase = endingPhase.pause1;
					break;
				}
				phaseTimeLeft = phaseInterval;
			}
		} else {
			// Time counts at half speed, so 20 real seconds are recorded as 10.
			timeInLevel += Time.deltaTime * 0.5f;
		}
	}
	
	public void GrassCaughtFire() {
		// Whichever of fire or finished mowing comes first wins, and LawnMower's repeated
		// AllGrassCut calls return early the same way.
		if( activated ) {
			return;
		}
		activated = true;
		phaseTimeLeft = 0.5f;
		Menu.levelTwoInfo.tenSecondSolutionFound = true;
		Menu.levelTwoInfo.timeTaken = timeInLevel;
		playerCameraFader.fadeOutInterval = 0.5f;
		playerCameraFader.FadeOut();
	}
	
	public void AllGrassCut() {
		if( activated ) {
			return;
		} activated = true;
		phaseTimeLeft = 1f;
		Menu.levelTwoInfo.timeTaken = timeInLevel;
		phase = endingPhase.postActivationNoFire;
		player.enabled = false;
		playerCameraFader.FadeOut();
	}
}
