/*
 * Ends level one once PaintOnBrush.needsPaintList is empty. It shows doneText and waits through
 * two timed states. Then it stores the time and the tenSecondSolution flag in Menu.levelOneInfo
 * and loads the next scene or the menu.
 */
using UnityEngine;

public class LevelOne : MonoBehaviour {

	public enum State {
		unbeaten,
		levelWon,
		done
	}
	public State state;

	public GUIText doneText;
	public float winPhaseDelay = 0f;
	public static bool tenSecondSolution;
	public float playTime;

	void Start () {
		// The flag is static and survives scene loads, so it is cleared for each new run.
		LevelOne.tenSecondSolution = false;
		Menu.levelJustPlayed = 1;
	}

	// Update is called once per frame
	void Update () {
		// The timer stops once painting is finished and the ending steps start.
		if( state == State.unbeaten ) {
			playTime += Time.deltaTime * 0.75f;
		}
	
		if( PaintOnBrush.needsPaintList.Count <= 0 ) {
			doneText.enabled = true;
			winPhaseDelay -= Time.deltaTime;
			// winPhaseDelay starts at 0, so the first step happens at once and the scene loads
			// about 1.5 + 4.2 = 5.7 seconds later.
			if( winPhaseDelay <= 0 ) {
				switch( state ) {
				case( State.unbeaten ):
					winPhaseDelay = 1.5f;
					state = State.levelWon;
					break;
				case( State.levelWon ):
					if( tenSecondSolution ) {
						doneText.text = "DONE!\n\n\nTEN-SECOND\nSOLUTION DISCOVERED!";
					}
					winPhaseDelay = 4.2f;
					state = State.done;
					break;
				case( State.done ):
					Menu.levelOneInfo.levelBeaten = true;
					Menu.levelOneInfo.tenSecondSolutionFound = tenSecondSolution;
					Menu.levelOneInfo.timeTaken = playTime;
					if( Menu.playLevelsConsecutively ) {
						Application.LoadLevel( Application.loadedLevel + 1 );
					} else {
						Menu.goToResultsPage = true;
						Application.LoadLevel( 0 );
					}
					break;
				}
			}
		}
	}
}
