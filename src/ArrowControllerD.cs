/*
 * Steers a 2D arrow along its flight and turns its trigger contacts into fruit slices or bomb
 * explosions. FixedUpdate keeps the body rotated along its velocity. Entering a trigger records an
 * entry point in pos1. Leaving a layer-8 object that has a DetectObject records pos2 at point,
 * then either explodes a bomb sprite or plays fruit effects and slices every sprite crossed by the
 * pos1 to pos2 line. Before either action the arrow's owner tag is copied onto the object, and
 * DetectObject.Hitting reads it there to credit the score.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System;
public class ArrowControllerD : MonoBehaviour {

	/// <summary>
	/// When true, FixedUpdate returns before any rotation.
	/// </summary>
	private bool isStack;
	public bool isFollowTrajectory;
	public Rigidbody2D bulletRigidbody;
	public Transform point;
	public Transform endPoint;
	public SpriteRenderer blade_spr_rnd;
	private Vector3 pos1;
	private Vector3 pos2;
	public ParticleSystem[] effectArrow;
	public GameObject explosion;

	public AudioClip[] pomeSlice;
	public AudioClip[] impact;

	/// <summary>
	/// Owner tag copied onto hit objects; DetectObject.Hitting matches it against "One" and "Two"
	/// and passes any other value on as null.
	/// </summary>
	public string parrentArrow;

	void FixedUpdate()
	{
		if (isStack) return;

		if(isFollowTrajectory)
		{

			if(bulletRigidbody.velocity.magnitude != 0)
			{
				// Atan2 gives the heading in radians and 57.29578 converts it to degrees, so a
				// velocity of (0, 5) yields 90; the zero-speed check above keeps a resting arrow
				// from turning to 0.
				float angle = Mathf.Atan2(this.bulletRigidbody.velocity.y, this.bulletRigidbody.velocity.x) * 57.29578f;
				this.bulletRigidbody.MoveRotation(angle);
			}
			
			

		}

		
	}

	 

	public void SetParent(string parents){
		parrentArrow = parents;
	}

	 public string GetParent(){
		return parrentArrow;
	}


    private void OnTriggerEnter2D(Collider2D other)
	{
		CollideWithFruit (other);
	}

	private void OnTriggerExit2D(Collider2D other)
	{

		// Exit position of the cut, paired with the entry position pos1 set in CollideWithFruit.
		pos2 = point.position;
		if (other.gameObject.layer == 8 && other.GetComponent<DetectObject> ()) {

			if (other.GetComponent<DetectObject> ().typeObject == DetectObject.ObjectType.Bomb) {
				other.GetComponent<DetectObject> ().parrentArrow = GetParent(); 
				// Random.Range with int arguments excludes the upper bound, so the value passed
				// here is 5 to 9.
				SpriteSlicer2D.ExplodeSprite (other.gameObject, UnityEngine.Random.Range(5, 10), 100);
			} else if (other.GetComponent<DetectObject> ().typeObject == DetectObject.ObjectType.Fruit) {
               

                EffectsArrow(other.gameObject);
                other.GetComponent<DetectObject> ().parrentArrow = GetParent();

                // Slices every sprite crossed by the line from entry position pos1 to exit
                // position pos2.
                SpriteSlicer2D.SliceAllSprites (pos1, pos2);
			}
				
		}

		
	}
    #region Slicing

    private void CollideWithFruit(Collider2D other)
    {

        // Casts from the arrow's origin to point; pos1 is updated only when this finds at least
        // one collider, otherwise it keeps its previous value.
        RaycastHit2D[] hits = Physics2D.LinecastAll(this.transform.position, point.position);

        foreach (var hit in hits)
        {

            pos1 = endPoint.position;

        }
    }
    #endregion

    public void EffectsArrow(GameObject effect)
	{
		// Random.Range(0, Length) yields any valid index, so both clip arrays must be non-empty.
		SoundManager.PlaySound(impact[UnityEngine.Random.Range(0, impact.Length)]);
		SoundManager.PlaySound(pomeSlice[UnityEngine.Random.Range(0, pomeSlice.Length)]);

		// effectArrow follows ObjectName order with Bomb skipped, so Granat (enum value 5) uses
		// index 4 and Strawberry uses index 12; the array needs at least 13 entries, and Bomb or
		// None get no spark.
		if (effect.GetComponent<DetectObject> ().nameObject == DetectObject.ObjectName.Ananas) {
			ParticleSystem effectSpark = Instantiate (effectArrow [0], this.gameObject.transform.position, default(Quaternion));
			// Parenting keeps the spark moving with the arrow.
			effectSpark.transform.parent = this.gameObject.transform;
		} else if (effect.GetComponent<DetectObject> ().nameObject == DetectObject.ObjectName.Apple) {
			ParticleSystem effectSpark = Instantiate (effectArrow [1], this.gameObject.transform.position, default(Quaternion));
			effectSpark.transform.parent = this.gameObject.transform;
		} else if (effect.GetComponent<DetectObject> ().nameObject == DetectObject.ObjectName.Avokado) {
			ParticleSystem effectSpark = Instantiate (effectArrow [2], this.gameObject.transform.position, default(Quaternion));
			effectSpark.transform.parent = this.gameObject.transform;
		} else if (effect.GetComponent<DetectObject> ().nameObject == DetectObject.ObjectName.Bananas) {
			ParticleSystem effectSpark = Instantiate (effectArrow [3], this.gameObject.transform.position, default(Quaternion));
			effectSpark.transform.parent = this.gameObject.transform;
		} else if (effect.GetComponent<DetectObject> ().nameObject == DetectObject.ObjectName.Granat) {
			ParticleSystem effectSpark = Instantiate (effectArrow [4], this.gameObject.transform.position, default(Quaternion));
			effectSpark.transform.parent = this.gameObject.transform;
		} else if (effect.GetComponent<DetectObject> ().nameObject == DetectObject.ObjectName.Hurma) {
			ParticleSystem effectSpark = Instantiate (effectArrow [5], this.gameObject.transform.position, default(Quaternion));
			effectSpark.transform.parent = this.gameObject.transform;
		} else if (effect.GetComponent<DetectObject> ().nameObject == DetectObject.ObjectName.Inshir) {
			ParticleSystem effectSpark = Instantiate (effectArrow [6], this.gameObject.transform.position, default(Quaternion));
			effectSpark.transform.parent = this.gameObject.transform;
		} else if (effect.GetComponent<DetectObject> ().nameObject == DetectObject.ObjectName.Lemon) {
			ParticleSystem effectSpark = Instantiate (effectArrow [7], this.gameObject.transform.position, default(Quaternion));
			effectSpark.transform.parent = this.gameObject.transform;
		} else if (effect.GetComponent<DetectObject> ().nameObject == DetectObject.ObjectName.Mango) {
			ParticleSystem effectSpark = Instantiate (effectArrow [8], this.gameObject.transform.position, default(Quaternion));
			effectSpark.transform.parent = this.gameObject.transform;
		} else if (effect.GetComponent<DetectObject> ().nameObject == DetectObject.ObjectName.Melon) {
			ParticleSystem effectSpark = Instantiate (effectArrow [9], this.gameObject.transform.position, default(Quaternion));
			effectSpark.transform.parent = this.gameObject.transform;
		} else if (effect.GetComponent<DetectObject> ().nameObject == DetectObject.ObjectName.Orange) {
			ParticleSystem effectSpark = Instantiate (effectArrow [10], this.gameObject.transform.position, default(Quaternion));
			effectSpark.transform.parent = this.gameObject.transform;
		} else if (effect.GetComponent<DetectObject> ().nameObject == DetectObject.ObjectName.Papaya) {
			ParticleSystem effectSpark = Instantiate (effectArrow [11], this.gameObject.transform.position, default(Quaternion));
			effectSpark.transform.parent = this.gameObject.transform;
		} else if (effect.GetComponent<DetectObject> ().nameObject == DetectObject.ObjectName.Strawberry) {
			ParticleSystem effectSpark = Instantiate (effectArrow [12], this.gameObject.transform.position, default(Quaternion));
			effectSpark.transform.parent = this.gameObject.transform;
        } 
    

    // Runs for every object whatever its name, and the instance is removed after 0.1 seconds.
    GameObject effectHit = Instantiate (explosion, this.gameObject.transform.position, default(Quaternion));
	 Destroy (effectHit, 0.1f);
	}

}
