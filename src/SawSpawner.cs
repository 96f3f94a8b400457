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
			GameObject spawnedSaw = ObjectPooling.instance.GetSpawnedSaw();
			spawnedSaw.GetComponent<Movement>().currentValue = transform.position.x;
			spawnedSaw.GetComponent<Movement>().movement = MovementType.onlyRight;
			spawnedSaw.transform.position = transform.position;
			spawnedSaw.GetComponent<Movement>().speed = speed;
			spawnedSaw.SetActive(true);
		}
		else if (spawnerType == SpawnerType.down)
		{
			GameObject spawnedSaw = ObjectPooling.instance.GetSpawnedSaw();
			spawnedSaw.GetComponent<Movement>().currentValue = transform.position.y;
			spawnedSaw.GetComponent<Movement>().movement = MovementType.onlyDown;
			spawnedSaw.transform.position = transform.position;
			spawnedSaw.GetComponent<Movement>().speed = speed;
			spawnedSaw.SetActive(true);
		}
		else if (spawnerType == SpawnerType.up)
		{
			GameObject spawnedSaw = ObjectPooling.instance.GetSpawnedSaw();
			spawnedSaw.GetComponent<Movement>().currentValue = transform.position.y;
			spawnedSaw.GetComponent<Movement>().movement = MovementType.onlyUp;
			spawnedSaw.transform.position = transform.position;
			spawnedSaw.GetComponent<Movement>().speed = speed;
			spawnedSaw.SetActive(true);
		}
	}
}
