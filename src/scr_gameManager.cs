/*
 * Sets up the match and runs the coins. Start spawns the two chosen fighters from saved
 * preferences, places them facing each other on layers 8 and 9, gives each its own coin text, and
 * exposes itself as a static Instance. Update tests every tracked coin against both players and
 * spawns new coins on a timer. Fighters call back into it to add dropped coins, compare counts and
 * report victory.
 */
using UnityEngine;
using System.Collections.Generic;

class scr_gameManager : MonoBehaviour 
{
	public scr_entity snake;
	public scr_entity ryu;
	public scr_entity plumber;
	public scr_entity freddy;

	public tk2dTextMesh ui1;
	public tk2dTextMesh ui2;

	static scr_gameManager instance = null;	
	public static scr_gameManager Instance { get { return instance; } }

	public scr_entity player1;
	public scr_entity player2;

	List<scr_items> items = new List<scr_items>();
	public scr_items itemCoin;

	public Vector2 minItemSpawn = Vector2.zero;
	public Vector2 maxItemSpawn = Vector2.zero;

	public float spawnTime = 5.0f;
	private float spawnTimer = 0.0f;



	private void Start () 
	{
		instance = this;
		spawnTimer = 0;

		// PlayerPrefs.GetInt returns 0 for a missing key, so freddy is the default pick.
		int p1c = PlayerPrefs.GetInt("p1");
		switch(p1c)
		{
			case 0:
			player1 = (scr_entity)Instantiate(freddy, new Vector3(-8, -2.5f, -1.0f), new Quaternion());
			break;
					    case 1:
			player1 = (scr_entity)Instantiate(plumber, new Vector3(-8, -2.5f, -1.0f), new Quaternion());
			break;
					    case 2:
			player1 = (scr_entity)Instantiate(snake, new Vector3(-8, -2.5f, -1.0f), new Quaternion());
			break;
					    case 3:
			player1 = (scr_entity)Instantiate(ryu, new Vector3(-8, -2.5f, -1.0f), new Quaternion());
			break;
		}
		player1.index = PlayerIndex.One;
		player1.gameObject.layer = 8;
		player1.ui = ui1;

		int p2c = PlayerPrefs.GetInt("p2");
		switch(p2c)
		{
		case 0:
			player2 = (scr_entity)Instantiate(freddy, new Vector3(8, -2.5f, -1.0f), new Quaternion());
			break;
		case 1:
			player2 = (scr_entity)Instantiate(plumber, new Vector3(8, -2.5f, -1.0f), new Quaternion());
			break;
		case 2:
			player2 = (scr_entity)Instantiate(snake, new Vector3(8, -2.5f, -1.0f), new Quaternion());
			break;
		case 3:
			player2 = (scr_entity)Instantiate(ryu, new Vector3(8, -2.5f, -1.0f), new Quaternion());
			break;
		}
		// Scale x -1 mirrors player two to face player one. scr_entity reads facing from this same
		// sign.
		player2.transform.localScale = new Vector3(-1,1,1);
		player2.index = PlayerIndex.Two;
		player2.gameObject.layer = 9;
		player2.ui = ui2;
	}
	
	private void Update () 
	{
		// The loop runs backwards so RemoveAt does not shift entries still to be visited.
		for (int i = items.Count - 1; i >= 0; i--) 
		{
			// Player one is tested first, so player one gets a coin when both touch it in the same
			// frame. Each player's whole BoxCollider2D is compared with the coin's pickup area.
			if (Aabb.Colliding(player1.gameObject, items[i].pickupArea))
			{
				items[i].PickedUp(player1);
				items.RemoveAt(i);
					
				// A pickup resets the next spawn to one second from now.
				spawnTimer = Time.time + 1;
			}
			else if (Aabb.Colliding(player2.gameObject, items[i].pickupArea))
			{
				items[i].PickedUp (player2);
				items.RemoveAt (i);
					
				spawnTimer = Time.time + 1;
			}
		}

		// Spawns a coin at a uniformly random point between minItemSpawn and maxItemSpawn, then
		// waits spawnTime seconds before the next one.
		if (Time.time >= spawnTimer)
		{
			Vector2 spawn = new Vector2(Random.Range(minItemSpawn.x, maxItemSpawn.x), Random.Range(minItemSpawn.y, maxItemSpawn.y));
			scr_items i = (scr_items)Instantiate(itemCoin, spawn, new Quaternion());
			items.Add (i);
			spawnTimer = Time.time + spawnTime;
		}
	}

	public scr_entity GetPlayer1()
	{
		return player1;
	}

	public scr_entity GetPlayer2()
	{
		return player2;
	}

	public void Victory(scr_entity player)
	{
		// Stores 1 under p1w when player one won and 0 otherwise, then loads s_win.
		if (player.index == PlayerIndex.One)
			PlayerPrefs.SetInt("p1w", 1);
		else
			PlayerPrefs.SetInt("p1w", 0);

		Application.LoadLevel("s_win");
	}

	public void AddCoin(scr_items c)
	{
		items.Add(c);
	}

	/// <summary>
	/// True when player one has no more coins left to collect than player two, meaning player one
	/// leads or is tied. SpawnCoin drops a coin only then.
	/// </summary>
	public bool P1HaveMoreCoins()
	{
		return player1.totalPickUps <= player2.totalPickUps;
	}

	public bool P2HaveMoreCoins()
	{
		return player2.totalPickUps <= player1.totalPickUps;
	}
}
