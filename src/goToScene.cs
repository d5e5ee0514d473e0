/*
 * Handles the Escape key, scene changes, quitting and pausing. In the scene named main, Escape
 * first shows the exit panel and a second press quits; in other scenes except Instance it pauses
 * and shows the pause panel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class GoToScene : MonoBehaviour {
    public GameObject panelExit;
    public GameObject panelPause;
    public GameObject mainPanel;

	void Update(){
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if (SceneManager.GetActiveScene().name == "main") {
				if (!panelExit.active) {
                    panelExit.SetActive(true);
                    mainPanel.SetActive(false);
                } else if (panelExit.active) {
					ExitGame ();
				}

                
            } else if (SceneManager.GetActiveScene().name != "Instance")
            {
                
                Pause();
                panelPause.SetActive(true);
                mainPanel.SetActive(false);
               
            }

		}
	}
	public void GoTo (string sceneName){
		My_GoogleAnalytics.Instance.What_Scene_Enter (sceneName);

		if (sceneName == "main") {
			Banners_Controller.Instance.Exit_In_Main ();
		} 

		SceneManager.LoadScene (sceneName);
		// timeScale is global and survives scene loads, so it is reset here in case the game was
		// paused.
		Time.timeScale = 1.0f;
			
	}
	public void ExitGame(){
		My_GoogleAnalytics.Instance.Button_Stop_Session ();
		Application.Quit ();
		Time.timeScale = 1.0f;
	}

	public void Pause(){
		// Zero timeScale freezes physics and timed updates; aiming is switched off with it and
		// back on in Resume.
		Time.timeScale = 0.0f;
		GlobalVariables.Instance.SetAiming (false);
	}
	public void Resume(){
		Time.timeScale = 1.0f;
		GlobalVariables.Instance.SetAiming (true);
	}
	private void OnApplicationFocus(bool focusStatus) {
		if (!focusStatus ) {
			// Losing focus pauses only when a ScoreController exists and the game is not over.
			if (ScoreController.Instance && !GlobalVariables.Instance.GetGameOver()) {
                ScoreController.Instance.panelPause.SetActive (true);
                ScoreController.Instance.mainPanel.SetActive(false);
                Pause ();
			}
		}
	}
	
}
