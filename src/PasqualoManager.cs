/*
 * Runs a shark wave. Start finds twelve named spawn points, optionally shows the intro for 1.9
 * seconds, then go() releases one shark from the first point. The first spawnAll call fills every
 * point with a shark, and firstAttack releases two random ones; each later call releases the two
 * oldest still waiting. oneDead counts kills and ends the wave at thirteen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PasqualoManager : MonoBehaviour
{
    List<Transform> spawnPoints;
    public GameObject shark;
    /// <summary>
    /// Sharks created by spawnAll that have not been sent "go" yet; each one is removed once it is
    /// released.
    /// </summary>
    List<GameObject> sharks;
    GameObject currentShark;
    public GameObject introAnimation;
    int deadShark;
    /// <summary>
    /// Counts the fill branch of spawnAll; it runs only while this is zero, so the spawn points are
    /// filled once.
    /// </summary>
    public int cont;
    private bool canSpawnAll = true;
    private GameManager gameManager;

    // Use this for initialization
    void Start()
    {
        gameManager = FindObjectOfType<GameManager>().GetInstance();
        cont = 0;
        sharks = new List<GameObject>();
        spawnPoints = new List<Transform>();
        // List order matters: go() uses index 0, and spawnAll adds sharks in this order, which
        // sets who the later calls release first.
        spawnPoints.Add(GameObject.Find("sharkSpawn1").gameObject.transform);
        spawnPoints.Add(GameObject.Find("sharkSpawn2").gameObject.transform);
        spawnPoints.Add(GameObject.Find("sharkSpawn3").gameObject.transform);
        spawnPoints.Add(GameObject.Find("sharkSpawn4").gameObject.transform);
        spawnPoints.Add(GameObject.Find("sharkSpawn5").gameObject.transform);
        spawnPoints.Add(GameObject.Find("sharkSpawn6").gameObject.transform);
        spawnPoints.Add(GameObject.Find("sharkSpawn7").gameObject.transform);
        spawnPoints.Add(GameObject.Find("sharkSpawn8").gameObject.transform);
        spawnPoints.Add(GameObject.Find("sharkSpawn9").gameObject.transform);
        spawnPoints.Add(GameObject.Find("sharkSpawn10").gameObject.transform);
        spawnPoints.Add(GameObject.Find("sharkSpawn11").gameObject.transform);
        spawnPoints.Add(GameObject.Find("sharkSpawn12").gameObject.transform);

        if (introAnimation != null)
        {
            StartCoroutine(intro());
        }
        else
        {
            go();
        }
    }
    IEnumerator intro()
    {
        Instantiate(introAnimation, new Vector3(0f, 0f, 0f), Quaternion.identity);
        yield return new WaitForSeconds(1.9f);
        go();
    }

    void go()
    {
        currentShark = Instantiate(shark, spawnPoints[0].position,Quaternion.identity) as GameObject;
        currentShark.SendMessage("go");
    }

    void spawnAll()
    {
        if (!canSpawnAll)
            return;

        // Reopened by wait() one second later, so any spawnAll call in between returns at once.
        canSpawnAll = false;

        if (cont == 0)
        {
            cont++;
            foreach (Transform t in spawnPoints)
            {
                sharks.Add(Instantiate(shark, t.position, t.rotation) as GameObject);
            }
            StartCoroutine(firstAttack());
        }
        else
        {
            if (sharks.Count == 0)
                return;

            GameObject tmp1 = sharks[0];
            GameObject tmp2 = sharks[1];

            tmp1.SendMessage("go");
            tmp2.SendMessage("go");

            sharks.Remove(tmp1);
            sharks.Remove(tmp2);
        }

        StartCoroutine(wait());
    }

    IEnumerator wait()
    {
        yield return new WaitForSeconds(1f);
        canSpawnAll = true;
    }

    void oneDead()
    {
        deadShark++;
        // Thirteen is the shark from go() plus one per spawn point. For example, with game run 2
        // the score gained is 30.
        if (deadShark >= 13)
        {
            GetComponent<DeathCheck>().isDead();
            gameManager.ScoreNewPoint(15 * gameManager.GetGameRun());      
            Destroy(gameObject);
        }
    }

    IEnumerator firstAttack()
    {
        yield return new WaitForSeconds(1.5f);
        // With twelve sharks, indexA is 0..11 and indexB is 1..11. On a match, indexB drops by
        // one, staying at least 0 and different from indexA, so two distinct sharks are released.
        int indexA = Random.Range(0, sharks.Count);
        int indexB = Random.Range(1, sharks.Count);
        if (indexA == indexB)
        {
            indexB--;
        }
        GameObject tmp1 = sharks[indexA];
        GameObject tmp2 = sharks[indexB];
        tmp1.SendMessage("go");
        tmp2.SendMessage("go");
        sharks.Remove(tmp1);
        sharks.Remove(tmp2);
    }

    void die()
    {
        Destroy(gameObject);
    }
}
