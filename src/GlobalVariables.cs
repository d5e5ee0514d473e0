/*
 * Holds the game-over and aiming flags in a scene-wide singleton; Instance points to the last
 * object whose Awake ran.
 */
using UnityEngine;

public class GlobalVariables : MonoBehaviour {
	public static GlobalVariables Instance;
	public bool IsGameOver = false;
	public bool IsAiming = true;

	void Awake()
	{
		Instance = this;
	}

	public void SetGameOver(bool gameover)
	{
		IsGameOver = gameover;
	}

	public bool GetGameOver()
	{
		return IsGameOver;
	}

	public void SetAiming(bool aiming)
	{
		IsAiming = aiming;
	}

	public bool GetAiming()
	{
		return IsAiming;
	}
}
