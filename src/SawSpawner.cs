/*
 * Takes a saw from the shared ObjectPooling pool and places it at this spawner, once on Start and
 * then every time seconds. Each saw's Movement component gets this spawner's direction, speed and
 * starting coordinate before the saw is activated. This means its settings are in place when it
 * becomes active.
 */
using System.Collections;
using UnityEngine;

public class SawSpawner : MonoBehaviour
{
	public SpawnerType spawnerType;

	public float time;

	public float speed;

	private void Start()
	{
		Spawn();
		StartCoroutine(TimeBetweenSpawn());
	}

	private void Update()
	{
	}

	/// <summary>
	/// Each run waits time seconds, spawns a saw, then starts a fresh copy of itself. The cycle
	/// therefore repeats for as long as the spawner runs coroutines.
	/// </summary>
	private IEnumerator TimeBetweenSpawn()
	{
		yield return new WaitForSeconds(time);
		Spawn();
		StartCoroutine(TimeBetweenSpawn());
	}

	private void Spawn()
	{
		// A spawnerType that matches none of the four directions spawns nothing.
		if (spawnerType == SpawnerType.left)
		{
			GameObject spawnedSaw = ObjectPooling.instance.GetSpawnedSaw();
			// Left and right spawners record the starting x. Up and down spawners record y
			// instead.
			spawnedSaw.GetComponent<Movement>().currentValue = transform.position.x;
			spawnedSaw.GetComponent<Movement>().movement = MovementType.onlyLeft;
			spawnedSaw.transform.position = transform.position;
			spawnedSaw.GetComponent<Movement>().speed = speed;
			spawnedSaw.SetActive(true);
		}
		else if (spawnerType == SpawnerType.right)
		{
			GameObject spawnedSaw2 = ObjectPooling.instance.GetSpawnedSaw();
			spawnedSaw2.GetComponent<Movement>().currentValue = transform.position.x;
			spawnedSaw2.GetComponent<Movement>().movement = MovementType.onlyRight;
			spawnedSaw2.transform.position = transform.position;
			spawnedSaw2.GetComponent<Movement>().speed = speed;
			spawnedSaw2.SetActive(true);
		}
		else if (spawnerType == SpawnerType.down)
		{
			GameObject spawnedSaw3 = ObjectPooling.instance.GetSpawnedSaw();
			spawnedSaw3.GetComponent<Movement>().currentValue = transform.position.y;
			spawnedSaw3.GetComponent<Movement>().movement = MovementType.onlyDown;
			spawnedSaw3.transform.position = transform.position;
			spawnedSaw3.GetComponent<Movement>().speed = speed;
			spawnedSaw3.SetActive(true);
		}
		else if (spawnerType == SpawnerType.up)
		{
			GameObject spawnedSaw4 = ObjectPooling.instance.GetSpawnedSaw();
			spawnedSaw4.GetComponent<Movement>().currentValue = transform.position.y;
			spawnedSaw4.GetComponent<Movement>().movement = MovementType.onlyUp;
			spawnedSaw4.transform.position = transform.position;
			spawnedSaw4.GetComponent<Movement>().speed = speed;
			spawnedSaw4.SetActive(true);
		}
	}
}
