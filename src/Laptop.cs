/*
 * Runs a quiz on a laptop object and ends level three. Right-clicking the laptop while it is the
 * player's selected or highlighted Thing switches to the laptop camera and frees the cursor. OnGUI
 * then shows a compile-error dialog with a ShuffleBag question and its two answers in random
 * order. A right answer removes one error and a wrong one adds two. Reaching zero errors, or an
 * empty PaintOnBrush.needsPaintList, records results in Menu.levelThreeInfo and enables doneText,
 * after which Update steps through timed states before loading scene 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class Laptop : MonoBehaviour {

	[System.Serializable]
	public class CompilerQuestion {
		public string query;
		public string correctAnswer;
		public string wrongAnswer;
	}

	public bool inUse;
	public int errors = 10;
	public Thing myThing;
	public Player player;
	public Camera laptopCamera;
	public Camera mainCam;
	public GUISkin windowsLikeSkin;
	public CompilerQuestion currentQuestion;
	public bool reverseCurrent;
	public GUIText doneText;
	public List< CompilerQuestion > questionList = new List<CompilerQuestion>();
	public Texture2D winTexture;
	public Transform screen;
	public ShuffleBag shuffleBag;
	public float winPhaseDelay = 4.2f;
	public float timeInLevel;

	public enum State {
		unbeaten,
		levelWon,
		done
	}
	public State state;

	void Start () {
		myThing = GetComponent< Thing >();
		player = FindObjectOfType( typeof( Player ) ) as Player;
		mainCam = Camera.main;
		shuffleBag = GetComponent< ShuffleBag >();
		currentQuestion = shuffleBag.GetItem();
		// Random.Range with int bounds excludes the maximum, so this is a 0-or-1 coin flip for
		// button order.
		reverseCurrent = Random.Range( 0, 2 ) == 1;
		Menu.levelJustPlayed = 3;
	}

	void Update () {
	
		// An enabled doneText marks the level as finished, so the else branch stops running and
		// results are written only once.
		if( doneText.enabled ) {
			winPhaseDelay -= Time.deltaTime;
			// On the error route the scene loads after 4.2 + 1.5 + 1.7 = 7.4 seconds; on the
			// painting route the last wait is 4.2, giving 9.9.
			if( winPhaseDelay <= 0 ) {
				switch( state ) {
				case( State.unbeaten ):
					winPhaseDelay = 1.5f;
					state = State.levelWon;
					break;
				case( State.levelWon ):
					if( Menu.levelThreeInfo.tenSecondSolutionFound ) {
						doneText.text = "I don't see any errors.\n\nTEN-SECOND\nSOLUTION DISCOVERED!";
						winPhaseDelay = 4.2f;
					} else {
						winPhaseDelay = 1.7f;
					}
					state = State.done;
					break;
				case( State.done ):
					Menu.currentPage = Menu.WebPage.resultsPage;
					Application.LoadLevel( 0 );
					break;
				}
			}
		} else {
			// Recorded time runs at three quarters of real time, so 20 real seconds count as 15.
			timeInLevel += Time.deltaTime * 0.75f;
			if( PaintOnBrush.needsPaintList.Count <= 0 ) {
				doneText.enabled = true;
				doneText.text = "I don't see any errors.";
				Menu.levelThreeInfo.timeTaken = timeInLevel;
				Menu.levelThreeInfo.tenSecondSolutionFound = true;
			}
			// Checked after the painting branch, so if both hold in one frame the false flag set
			// here is kept.
			if( errors <= 0 ) {
				doneText.enabled = true;
				screen.renderer.material.mainTexture = winTexture;
				StopUsing();
				Menu.levelThreeInfo.timeTaken = timeInLevel;
				Menu.levelThreeInfo.tenSecondSolutionFound = false;
			}
		}

		if( !inUse ) {
			if ( player.currentlySelectedThing == myThing || player.currentlyHighlightedThing == myThing ) {
				if( Input.GetMouseButtonDown( 1 ) ) {
					// Start cached mainCam because Camera.main no longer returns a disabled
					// camera, and StopUsing needs to re-enable it.
					Camera.main.enabled = false;
					laptopCamera.enabled = true;
					player.motor.canControl = false;
					player.usingLaptop = true;
					player.mouseLookX.enabled = player.mouseLookY.enabled = false;
					Screen.lockCursor = false;
					inUse = true;
				}
			}
		} else {
			if( Input.GetKeyUp( KeyCode.Escape ) ) {
				StopUsing();
			}
		}
	}

	void StopUsing() {
		mainCam.enabled = true;
		laptopCamera.enabled = false;
		player.usingLaptop = false;
		player.motor.canControl = true;
		player.mouseLookX.enabled = player.mouseLookY.enabled = true;
		Screen.lockCursor = true;
		myThing.PlayerDropped();
		transform.parent = null;
		player.currentlySelectedThing = null;
		
		inUse = false;
	}

	void OnGUI()
	{
		if ( !inUse || errors == 0 ) {
			return;
		}
		
		GUI.skin = windowsLikeSkin;
		
		// A 350x200 box centred on screen, e.g. at (465, 260) on 1280x720; the content area is
		// inset 15 left and right, 40 top and 10 bottom, giving 320x150.
		Rect rect = new Rect(Screen.width / 2f - 175f, Screen.height / 2f - 100f, 350f, 200f);
		GUI.Box( rect, string.Empty );

		rect.x += 15f;
		rect.width -= 30f;
		rect.y += 40f;
		rect.height -= 50f;

		GUILayout.BeginArea( rect, string.Empty );
		
		GUILayout.Label( "Compile failed at stage 2 with " + errors + " errors!\n" );
		GUILayout.Label( "To fix the current error, please answer:" );
		GUILayout.Label( currentQuestion.query );
		
		GUILayout.Space( 20 );
		
		GUILayout.BeginHorizontal();
		// Both branches wire the same handlers; only which answer sits on the left changes.
		if( reverseCurrent ) {
			if ( GUILayout.Button( currentQuestion.wrongAnswer ) ) {
				Incorrect();
			}
			
			if ( GUILayout.Button( currentQuestion.correctAnswer ) ) {
				Correct();
			}
		} else {
			if ( GUILayout.Button( currentQuestion.correctAnswer ) ) {
				Correct();
			}
			
			if ( GUILayout.Button( currentQuestion.wrongAnswer ) ) {
				Incorrect();
			}
		}
		
		GUILayout.EndHorizontal();
		
		GUILayout.EndArea();

		GUI.skin = null;
	}

	/// <summary>
	/// Starting from 10, each wrong answer costs two more right ones, e.g. one wrong then one right
	/// leaves 11.
	/// </summary>
	void Correct() {
		errors--;
		currentQuestion = shuffleBag.GetItem();
		reverseCurrent = Random.Range( 0, 2 ) == 1;
	}

	void Incorrect() {
		errors += 2;
		currentQuestion = shuffleBag.GetItem();
		reverseCurrent = Random.Range( 0, 2 ) == 1;
	}
}
