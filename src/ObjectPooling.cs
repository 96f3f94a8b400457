/*
 * Holds a pool of inactive copies of the saw prefab, made in Awake. GetSpawnedSaw hands out an
 * inactive saw and makes one more copy when every saw is in use.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectPooling : MonoBehaviour
{
	public static ObjectPooling instance;

	public GameObject saw;

	public int poolSize;

	private List<GameObject> pooledSaws = new List<GameObject>();

	private void Awake()
	{
		instance = this;
		for (int i = 0; i < poolSize; i++)
		{
			AddSaw();
		}
	}

	public GameObject GetSpawnedSaw()
	{
		foreach (GameObject pooledSaw in pooledSaws)
		{
			if (!pooledSaw.activeSelf)
			{
				return pooledSaw;
			}
		}
		return AddSaw();
	}

	private GameObject AddSaw()
	{
		GameObject newSaw = Instantiate(saw);
		newSaw.SetActive(false);
		pooledSaws.Add(newSaw);
		return newSaw;
	}
}
