/*
 * Spawns enemy waves from PatternElement assets loaded from Resources and grouped into slots by
 * stage and level order. loadPattern chooses a slot's pattern and sets its rate, spawn point and
 * enemy type. The startPattern coroutine spawns one enemy, waits, advances those settings through
 * UpdateParameters and restarts itself. After a pattern's last enemy spawns, waitLastEnemyDeath
 * polls until it dies and then loads the next slot. pause and play stop and resume this loop; a
 * boss pattern is restarted from scratch.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

public class SpawnManager : MonoBehaviour {

	public int giriDaFare;
	public float rate;
	public PatternElement currentPattern;
	public PatternElement[] allPatterns;
	public List<List<PatternElement>> patternSlots;
	public int levelForStage;
	public GameObject currentEnemyToSpawn;
	public int spawnIndex;
	public int currentEnemyGiriDaFare;

	int patternIndex = 1;
	int spawnPointIndex = 0;
	int rateIncreaseIndex = 0;
	int lastRandom = 0;
	int enemyToSpawnIndex = 0;
	GameObject lastEnemy;
	public bool ultimoEnemy;
	public GameObject ultimoEnemyGO;
	public DeathCheck ultimoEnemyDC;
	Transform tSpawn;
	bool itWasABoss = false;
	bool canStartPattern = true;
	public bool paused = false;
	bool respawnBoss = false;

	GameManager gameManager;

	// Use this for initialization
	void Start () 
	{
		gameManager = FindObjectOfType<GameManager>().GetInstance();

		List<PatternElement> listaPattern = Resources.LoadAll("patterns", typeof(PatternElement)).Cast<PatternElement>().ToList();
		patternSlots = new List<List<PatternElement>>();

		int slot;

		// Allocates levelForStage*5 + 2 slots, e.g. 6 for levelForStage 1; every pattern's
		// computed slot must fall inside this range.
		for (int i = 0; i <= (levelForStage * 5) + 1; i++) 
		{
			patternSlots.Add(new List<PatternElement>());

		}
		foreach(PatternElement pattern in listaPattern)
		{
			// With levelForStage 4, a pattern with stage 2 and levelOrder 3 goes to slot (2-1)*4 +
			// 3 = 7.
			slot = ((pattern.stage - 1) * levelForStage) + pattern.levelOrder;
			patternSlots[slot].Add(pattern);
		}

		if (allPatterns.Length > 0)
		{
			loadPattern(patternIndex, true);
		}

		gameManager.ads.ShowBanner();
	}

	void loadPattern(int patternIndex, bool next)
	{
		if (currentPattern != null) 
		{
			// currentPattern is still the previous pattern here, so its nextStage flag triggers
			// the background and music change only when advancing (next true), not when play
			// reloads.
			if(currentPattern.nextStage == true && next == true)
			{
				if(gameManager.GetGameRun() == 2)
				{
					AkSoundEngine.PostEvent("HarderFaster", GameObject.Find("MainMusic"));
				}
				GameObject.Find ("BackgroundManager").GetComponent<BackgroundManager> ().showNext = true;
			}
		}

		// Empty slots are skipped by recursing into the next slot index.
		if (patternSlots[patternIndex].Count == 0) 
		{ 
			loadPattern (nextPattern (), true);
			return;
		}

		if (patternSlots [patternIndex].Count > 1) 
		{
			// For stage-1 slots with several patterns, a best score under 40 picks the first
			// pattern with hardnessLevel 1, otherwise the first with hardnessLevel 2; if none
			// matches, currentPattern stays as it was. Other stages pick at random.
			if(patternSlots[patternIndex][0].stage == 1)
			{
				if (patternSlots[patternIndex][0].stage == 1 || patternSlots[patternIndex][0].stage == 2 || patternSlots[patternIndex][0].stage == 3) 
				{
					if(gameManager.GetBestScore() < 40)
					{
						foreach(PatternElement pattern in patternSlots[patternIndex])
						{
							if(pattern.hardnessLevel == 1)
							{
								currentPattern = pattern;
								break;
							}
						}
					}
					else
					{
						foreach(PatternElement pattern in patternSlots[patternIndex])
						{
							if(pattern.hardnessLevel == 2)
							{
								currentPattern = pattern;
								break;
							}
						}
					}
				}
			}
			else
			{
				currentPattern = patternSlots [patternIndex] [UnityEngine.Random.Range (0, patternSlots [patternIndex].Count)];
			}
		} 
		else 
		{
			currentPattern = patternSlots[patternIndex] [0];
		}

		gameManager.events.PatternStart(currentPattern);

		// Each rateIncrease entry holds x = seconds between spawns and y = how many spawns keep
		// that rate.
		giriDaFare = (int)currentPattern.rateIncrease [rateIncreaseIndex].y;
		rate = currentPattern.rateIncrease [rateIncreaseIndex].x;

		if (!currentPattern.randomPoint) 
		{
			spawnIndex = currentPattern.spawnPointOrder[0];
		} 
		else 
		{
			spawnIndex = randomPoint ();
		}

		// Each EnemyTypesOrder entry holds x = index into EnemyTypes and y = how many spawns use
		// that type.
		currentEnemyToSpawn = currentPattern.EnemyTypes [(int)currentPattern.EnemyTypesOrder[enemyToSpawnIndex].x];
		currentEnemyGiriDaFare = (int)currentPattern.EnemyTypesOrder [enemyToSpawnIndex].y;

		// canStartPattern stops a second spawn loop from starting when loadPattern is called again
		// while the loop is already running.
		if (canStartPattern) 
		{
			canStartPattern = false;
			StartCoroutine (startPattern ());
		}
	}

	/// <summary>
	/// Each run spawns one enemy; if more remain, it waits rate seconds and starts a fresh copy of
	/// itself.
	/// </summary>
	IEnumerator startPattern(float time = 0)
	{
		yield return new WaitForSeconds (time);
		time = 0;

		// check runs before spawning, so the spawn made when the final rate step's count is 1 is
		// flagged as the pattern's last enemy.
		check ();

		tSpawn =  GameObject.Find ("Spawn_" + spawnIndex).transform;

		if (currentEnemyToSpawn.tag == "boss") 
		{
			// A boss spawn waits 2 s, except when play is respawning it after a pause.
			if (respawnBoss == false)
			{
				yield return new WaitForSeconds(2);
			}
			else
				respawnBoss = false;
		}

		// The last enemy and any boss keep a DeathCheck reference so waitLastEnemyDeath can poll
		// them.
		if (ultimoEnemy == true || currentEnemyToSpawn.tag == "boss") 
		{
			ultimoEnemy = true;
			ultimoEnemyGO = Instantiate(currentEnemyToSpawn, tSpawn.position, tSpawn.rotation) as GameObject;
			ultimoEnemyDC = ultimoEnemyGO.GetComponent<DeathCheck>();
		}
		else
		{
			Instantiate(currentEnemyToSpawn, tSpawn.position, tSpawn.rotation);
		}

		if (ultimoEnemy) 
		{
			StartCoroutine(waitLastEnemyDeath());
		}
		else 
		{
			yield return new WaitForSeconds (rate);
			UpdateParameters ();
			StartCoroutine (startPattern());
		}
	}
	
	/// <summary>
	/// Polls once per second by starting a new copy of itself. When the tracked enemy is destroyed
	/// or marked dead, it resets the counters, reports completion, loads the next slot and restarts
	/// spawning; while paused it does nothing.
	/// </summary>
	IEnumerator waitLastEnemyDeath()
	{
		if(paused == false)
		{
			if (ultimoEnemyGO != null && !ultimoEnemyDC.dead) 
			{
				yield return new WaitForSeconds (1);
				StartCoroutine (waitLastEnemyDeath ());
				yield break;
			}
					
			ultimoEnemy = false;
			resetParameters ();
			gameManager.events.PatterCompleted(currentPattern);
			loadPattern (nextPattern (), true);
			// loadPattern will not start the loop, because canStartPattern stays false after the
			// first start, so it is started here.
			StartCoroutine (startPattern());
		}
		else
			yield break;
	}

	void resetParameters()
	{
		spawnPointIndex = 0;
		rateIncreaseIndex = 0;
		enemyToSpawnIndex = 0;
	}

	void UpdateParameters()
	{
		currentEnemyGiriDaFare -= 1;
		giriDaFare -= 1;

		if (!currentPattern.randomPoint)
		{
			spawnIndex = currentPattern.spawnPointOrder[nextSpawnPointIndex()];
		}
		else
		{
			spawnIndex = randomPoint();
		}

		// Steps to the next rate entry when the current count runs out, but never past the last
		// one; a final entry with y = 3 spawns at counts 3, 2 and 1, and the last of these is
		// tracked.
		if (giriDaFare == 0 && currentPattern.rateIncrease.Length != rateIncreaseIndex + 1)
		{
			giriDaFare = (int)currentPattern.rateIncrease[nextRateIncrease()].y;
			rate = currentPattern.rateIncrease[rateIncreaseIndex].x;
		}

		if (currentEnemyGiriDaFare == 0)
		{
			currentEnemyToSpawn = currentPattern.EnemyTypes[(int)currentPattern.EnemyTypesOrder[nextEnemyToSpawnIndex()].x];
			currentEnemyGiriDaFare = (int)currentPattern.EnemyTypesOrder[enemyToSpawnIndex].y;
		}
	}

	void check()
	{
		if (giriDaFare == 1 && currentPattern.rateIncrease.Length == rateIncreaseIndex + 1)
		{
			ultimoEnemy = true;
		}
	}
	int nextRateIncrease ()
	{
		// These helpers advance their index modulo the array length, store it and return it, so
		// sequences cycle; with 3 spawn points the order after 0 is 1, 2, 0.
		return rateIncreaseIndex = (rateIncreaseIndex + 1) % currentPattern.rateIncrease.Length;
	}
	
	int nextSpawnPointIndex ()
	{
		return spawnPointIndex = (spawnPointIndex + 1) % currentPattern.spawnPointOrder.Length;
	}

	int nextEnemyToSpawnIndex()
	{
		return enemyToSpawnIndex = (enemyToSpawnIndex + 1) % currentPattern.EnemyTypesOrder.Length;
	}

	int nextPattern()
	{
		// Wraps round but skips slot 0, which no pattern fills when stage and levelOrder start at
		// 1; with 6 slots, index 5 moves to 1.
		patternIndex = (patternIndex + 1) % patternSlots.Count;
		if (patternIndex == 0)
		{
			patternIndex = 1;
		}
		return patternIndex;
	}

	int randomPoint ()
	{
		// Range(0, 11) gives 0–10 and rerolls on a repeat, so the same point never comes twice in
		// a row; objects Spawn_0 to Spawn_10 must exist for startPattern's lookup.
		int r = UnityEngine.Random.Range (0, 11);
		if (r == lastRandom) 
		{
			return randomPoint ();
		}
		lastRandom = r;
		return r;
	}

	/// <summary>
	/// Stops all coroutines; ordinary enemies are frozen in place, while during a boss fight the
	/// boss and all enemies are destroyed after 1.7 s.
	/// </summary>
	void pause()
	{
		StopAllCoroutines ();
		paused = true;
		if (GameObject.FindGameObjectWithTag ("boss") == null) 
		{
			GameObject[] es = GameObject.FindGameObjectsWithTag ("enemy");
			foreach (var item in es)
			{
				if (item != null)
				{
					if (item.GetComponent<EnemyMovement> () != null)
					{
						item.GetComponent<EnemyMovement> ().move = false;
					}
				}
			}
		}
		else
		{
			itWasABoss = true;
			StartCoroutine(destroyBoss());
		}
	}

	IEnumerator destroyBoss ()
	{
		yield return new WaitForSeconds (1.7f);
		
		foreach (var boss in GameObject.FindGameObjectsWithTag("boss")) 
		{
			Destroy(boss);
		}
		foreach(var enemy in GameObject.FindGameObjectsWithTag("enemy"))
		{
			Destroy(enemy);
		}
	}

	void play()
	{
		if (paused) 
		{
			StopAllCoroutines();
			if (itWasABoss) 
			{
				itWasABoss = false;
				ultimoEnemy = false;
				respawnBoss = true;
				canStartPattern = true;
				paused = false;
				// A resume within 1.7 s stopped destroyBoss above, so the boss is torn down here.
				foreach (var boss in GameObject.FindGameObjectsWithTag("boss")) 
				{
					Destroy(boss);
				}
				foreach(var enemy in GameObject.FindGameObjectsWithTag("enemy"))
				{
					Destroy(enemy);
				}
				// Reloads the same pattern index without advancing the background, and restarts
				// the loop because canStartPattern is true.
				loadPattern(patternIndex, false);
			} 
			else 
			{
				// Without a boss, live enemies are re-enabled, and then either the last-enemy wait
				// or spawning after 1.5 s resumes.
				GameObject[] es = GameObject.FindGameObjectsWithTag ("enemy");
				foreach (var item in es)
				{
					if (item != null)
					{
						if (item.GetComponent<DeathCheck> () != null && !item.GetComponent<DeathCheck> ().dead)
						{
							item.GetComponent<EnemyMovement> ().move = true;
							item.GetComponent<Collider2D> ().enabled = true;
						}
					}	
				}
				paused = false;
				if (ultimoEnemy) 
				{
					StartCoroutine(waitLastEnemyDeath());
				} 
				else 
				{
					StartCoroutine (startPattern(1.5f));
				}
			}
		}
	}
}
