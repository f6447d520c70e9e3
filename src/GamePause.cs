/*
 * Toggles pause by freezing Time.timeScale when its collider is clicked. The state lives in
 * statics shared by every instance, and the game-start event resets it to running.
 */
using UnityEngine;

public class GamePause : MonoBehaviour {
	
	public static GamePause _instance=null;
	public static GameState gameState;
	public static bool pause;
	void Awake(){
		_instance=this;
	}
	void Start () {
		GameEventManager.GameStart+=GameStart;
		GameEventManager.GameOver+=GameOver;
	}
	void OnDestroy(){
		GameEventManager.GameStart-=GameStart;
		GameEventManager.GameOver-=GameOver;
	}
	
	void OnMouseUpAsButton(){
		_instance.transfromGameState ();
		// This is set on every click, whether pausing or resuming, and only GameStart clears it.
		pause=true;
	}
	public void transfromGameState(){
		if(gameState==GameState.Runing){
			
			pauseGame();
		}
		else if(gameState==GameState.Pause){
		
			continueGame();
		}
	}
	
	public  void pauseGame(){
		Time.timeScale=0;
		gameState=GameState.Pause;
	}
	public void continueGame(){
		Time.timeScale=1.0f;
		gameState=GameState.Runing;
	}
	
	
	void GameStart(){
		continueGame();
		pause=false;
	}
	void GameOver(){
	
	}
}
