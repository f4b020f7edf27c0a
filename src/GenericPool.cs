/*
 * Spawns obstacles from prebuilt pools. Start creates objectPoolSize instances per SpawnType and
 * parks them off-screen at x -100. At random intervals between minSpawnRate and maxSpawnRate
 * seconds, Update picks a type by weighted roulette and moves that type's next pooled object to
 * objectPoolPosition.x at a random height. Each type reuses its objects in a fixed cycle, and
 * spawning waits while the game is over.
 */
using System;
using UnityEngine;

public class GenericPool : MonoBehaviour
{
	/// <summary>
	/// Holds, for each spawn type, the index of the next pooled object to place.
	/// </summary>
	struct SpawnStatus
	{
		public int indexCurrentObject;
	}
	
	public float minSpawnRate = 2.5f;
	public float maxSpawnRate = 5f;
	private float currentSpawnRate;

	public Vector3 objectPoolPosition = new Vector3(11f, 1f, 90f);

	public SpawnType[] spawns;

	SpawnStatus[] spawnsStatus;
	GameObject[][] objectPool;
	float timeSinceLastSpawned;

	void DefineCurrentSpawnRate()
	{
		currentSpawnRate = UnityEngine.Random.Range (minSpawnRate, maxSpawnRate);
	}
	
	// Use this for initialization
	void Start ()
	{
		timeSinceLastSpawned = 0f;
		DefineCurrentSpawnRate ();
		objectPool = new GameObject[spawns.Length][];
		spawnsStatus = new SpawnStatus[spawns.Length];
		
		for (int i = 0; i < spawns.Length; i++)
		{
			objectPool[i] = new GameObject[spawns[i].objectPoolSize];
			
			for (int j = 0; j < spawns[i].objectPoolSize; j++)
			{
				SpawnType spawn = spawns[i];
				
				objectPool[i][j] = Instantiate(spawn.objectPrefab, objectPoolPosition, spawn.objectPrefab.transform.rotation);
				float y = objectPoolPosition.y + UnityEngine.Random.Range(spawn.objectMin, spawn.objectMax);
				objectPool[i][j].transform.position = new Vector3(-100, y, objectPoolPosition.z);
			}
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		timeSinceLastSpawned += Time.deltaTime;
		if(!SceneManager.Instance.gameOver && timeSinceLastSpawned >= currentSpawnRate)
		{
			float totalSpawnRouletteSize = 0.0f;
			for (int i = 0; i < spawns.Length; i++)
			{
				totalSpawnRouletteSize += spawns[i].rouletteWeight;
			}

			// Roulette example: weights 1 and 3 give a total of 4; a draw of 2.5 passes the
			// running sum 1, then stops at 4, picking type 1.
			float rouletteRandomValue = UnityEngine.Random.Range (0, totalSpawnRouletteSize);
			double rouletteValue = 0;
			SpawnType currentSpawn = spawns[0];
			int currentIndexSpawn = 0;

			for (int i = 0; i < spawns.Length; i++)
			{
				rouletteValue += spawns[i].rouletteWeight;
				if (rouletteRandomValue <= rouletteValue)
				{
					currentSpawn = spawns[i];
					currentIndexSpawn = i;
					break;
				}
			}
			
			timeSinceLastSpawned = 0f;
			
			float y = objectPoolPosition.y + UnityEngine.Random.Range (currentSpawn.objectMin, currentSpawn.objectMax);
			objectPool[currentIndexSpawn][spawnsStatus[currentIndexSpawn].indexCurrentObject].transform.position = new Vector3 (objectPoolPosition.x, y, objectPoolPosition.z);
			
			spawnsStatus[currentIndexSpawn].indexCurrentObject++;
			// Wraps the index, so a pool of 3 places objects 0, 1, 2, 0 and so on.
			if (spawnsStatus[currentIndexSpawn].indexCurrentObject >= currentSpawn.objectPoolSize)
			{
				spawnsStatus[currentIndexSpawn].indexCurrentObject = 0;
			}

			// This re-enables the object that will be placed next time, since the index has
			// already advanced.
			if (objectPool[currentIndexSpawn][spawnsStatus[currentIndexSpawn].indexCurrentObject].GetComponent<BreakableWall>())
			{
				objectPool[currentIndexSpawn][spawnsStatus[currentIndexSpawn].indexCurrentObject].GetComponent<BreakableWall>().enable();
			}
			
			DefineCurrentSpawnRate ();
		}
	}
	
	
}
