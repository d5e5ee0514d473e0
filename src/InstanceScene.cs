/*
 * Waits timeNextScene seconds, then loads nextSceneName, starts music, lowers the sound volume and
 * opens the leaderboard; it also wraps PlayerPrefs integer storage.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class InstanceScene : MonoBehaviour {
	public float timeNextScene;
	public string nextSceneName;
	void Awake(){
		DontDestroyOnLoad (this.gameObject);

	}
	void Start(){
		Invoke ("NextScene", timeNextScene);
	
		
	}


	void NextScene(){
		My_GoogleAnalytics.Instance.What_Scene_Enter ("main");

		SceneManager.LoadScene (nextSceneName);
		SoundManager.PlayMusic ("african_son");
		SoundManager.SetSoundVolume (0.25f);
      
        Social.ShowLeaderboardUI();
    }

	public static void WriteReg(string name, int value) {
        PlayerPrefs.SetInt (name, value);
    }

    public static int ReadReg(string name) {
        // Returns 0 for a key that was never written.
        return PlayerPrefs.GetInt (name);
    }
	

}
