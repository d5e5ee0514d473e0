/*
 * Marks an object as a fruit or a bomb and, when hit, spawns its effect and reports to
 * ScoreController: a fruit adds score and a bomb ends the game, each credited to the owner tag set
 * by the arrow.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class DetectObject : MonoBehaviour {
	public ObjectType typeObject;
	public ObjectName nameObject;
	public GameObject effect;
	/// <summary>
	/// Capped at 2 by Hitting, so repeated hits pass 1, then 2, then 2 again.
	/// </summary>
	[HideInInspector] public int sliceCount;
	public string parrentArrow;
	public enum ObjectName{
		Ananas,
		Apple,
		Avokado,
		Bananas,
		Bomb,
		Granat,
		Hurma,
		Inshir,
		Lemon,
		Mango,
		Melon,
		Orange,
		Papaya,
		Strawberry,
		None
	}
	public enum ObjectType{
		Fruit,
		Bomb,
		None
	}

	

	public void Hitting(GameObject parent){
		
		GameObject explosion;
		if (effect) {
			explosion = Instantiate (effect, parent.transform.position, Quaternion.identity) as GameObject;
		}	

		
		if (typeObject == ObjectType.Fruit ) {
			if (sliceCount < 2) {
				sliceCount++;
			}
			// Only the exact tags "One" and "Two" name an owner; anything else, including null,
			// reports null.
			if (parrentArrow == "One") {
				ScoreController.Instance.Score (sliceCount, "One");
			} else if (parrentArrow == "Two") {
				ScoreController.Instance.Score (sliceCount, "Two");
			} else {
				ScoreController.Instance.Score (sliceCount, null);
			}
		} else if (typeObject == ObjectType.Bomb ) {

			SoundManager.PlaySound ("Explode_07");
			SoundManager.PlaySound ("Explode_10");
			SoundManager.PlaySound ("FireHit_01");
			// Clearing the type makes later Hitting calls on this object match neither branch, so
			// the game-over path runs once.
			typeObject = ObjectType.None;
			nameObject = ObjectName.None;

			Camera.main.DOShakePosition (1f, 3f, 10, 90f);
			if (parrentArrow == "One") {
				ScoreController.Instance.GameOver ("One");
			} else if (parrentArrow == "Two") {
				ScoreController.Instance.GameOver ("Two");
			} else {
				ScoreController.Instance.GameOver (null);
			}
		
		}
	}
		
}
