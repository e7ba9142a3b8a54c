using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Puts collectables at spawn points in a shuffled order, taking them in turn and wrapping to the
/// start.
/// </summary>
public class RandomCollectableSpawner : MonoBehaviour {
//Declare our variables
	public static RandomCollectableSpawner Instance;
	public List<Transform> possibleSpawns = new List<Transform>();
	public int MaxActiveSpawns = 20;
	public List<Transform> activeSpawns = new List<Transform>();
	private int lastSpawn;
		
	//Called when the game starts running
	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// Shuffles first, then creates MaxActiveSpawns collectables. If there are fewer points than
	/// that, points are used again after wrapping. An empty list fails when the first collectable
	/// is created.
	/// </summary>
	public void Init() {
		RandomizeSpawns ();
		
		for(int i = 0; i < MaxActiveSpawns; i++)
		{
			CreateCollectable();
		}
	}
		
	//Randomizes the order of our possible spawns
	void RandomizeSpawns()
	{
	//Declare and initialize our variables
		List<Transform> newSpawns = new List<Transform>();
		// The count is read before the loop because RemoveAt shrinks the list on each pass.
		int possibleSpawnsCount = possibleSpawns.Count;
		int rand;
		
	//Move every spawn over to the new list in random order
		for(int i = 0; i < possibleSpawnsCount; i++)
		{
		//Generate a random number between 0 and the number of spawns left
			rand = Random.Range(0, possibleSpawns.Count);
			
		//Add the new spawn from our original array of spawns to the new array
			newSpawns.Add(possibleSpawns[rand]);
			
		//Remove the value we just added to the new array from the original array
			possibleSpawns.RemoveAt(rand);
		}
		
	//Set the original array of spawns equal to the new, randomized array
		possibleSpawns = newSpawns;
	}
	
	//Creates a new collectable
	public void CreateCollectable()
	{
	//Wrap around once every spawn point has been used
		if(lastSpawn >= possibleSpawns.Count)
		{
			// Wraps in the same shuffled order without shuffling again.
			lastSpawn = 0;
		}
		Transform currentSpawn = possibleSpawns[lastSpawn];
		// Earlier collectables are not removed, so a reused point can hold more than one.
		GameObject newCollectable = Instantiate(collectableManager.Instance.collectableObject, currentSpawn.position, Quaternion.identity);
		activeSpawns.Add(newCollectable.transform);
		lastSpawn = lastSpawn + 1;
	}
}
