/*
 * Spawns fruit from random points between two markers and launches each upward with random spin
 * and gravity. Spawn re-arms itself with Invoke at a random 0.5 to 2 second interval until the
 * game is over. After enough fruit it also launches a bomb through SpawnBomb.
 */
using UnityEngine;

public class SpawnController : MonoBehaviour
{
	public Transform startPos;
	public Transform endPos;
	public GameObject[] fruit;
	public GameObject[] bomb;
	private int countFruit;
	public bool IsGameOver;
	// Use this for initialization
	void Start()
	{
		Spawn();
	}

	// Update is called once per frame
	void Update()
	{

	}

	void Spawn()
	{
		// Returning before the Invoke below ends the spawn loop for good.
		if (GlobalVariables.Instance.GetGameOver())
		{
			return;
		}
		Vector3 temp = new Vector3(Random.Range(startPos.position.x, endPos.position.x), startPos.position.y);
		GameObject tempfruit = Instantiate(fruit[Random.Range(0, fruit.Length)], temp, Quaternion.identity);

		tempfruit.GetComponent<Rigidbody2D>().AddForce(new Vector2(0, 1300));
		tempfruit.GetComponent<Rigidbody2D>().AddTorque(Random.Range(-360, 361));
		tempfruit.GetComponent<Rigidbody2D>().gravityScale = Random.Range(0.9f, 1.6f);

		Invoke("Spawn", Random.Range(0.5f, 2));
		countFruit++;
		// The integer Random.Range rolls 25 to 49 on each spawn, so a bomb comes somewhere between
		// the 25th and the 50th fruit. Example: at count 30 a roll of 28 spawns a bomb and resets
		// the count.
		if (countFruit >= Random.Range(25,50) || countFruit >= 50)
		{
			SpawnBomb();
			countFruit = 0;
		}
	}
	/// <summary>
	/// Uses the same launch as fruit but picks from the bomb prefabs and does not touch the
	/// counter.
	/// </summary>
	void SpawnBomb()
	{
		Vector3 temp = new Vector3(Random.Range(startPos.position.x, endPos.position.x), startPos.position.y);
		GameObject tempfruit = Instantiate(bomb[Random.Range(0, bomb.Length)], temp, Quaternion.identity);

		tempfruit.GetComponent<Rigidbody2D>().AddForce(new Vector2(0, 1300));
		tempfruit.GetComponent<Rigidbody2D>().AddTorque(Random.Range(-360, 361));
		tempfruit.GetComponent<Rigidbody2D>().gravityScale = Random.Range(0.9f, 1.6f);
	}

}
