/*
 * Recycles a fixed pool of 30 pickup objects, placing them ahead of the target while the game is
 * in the PLAY state.
 */
using UnityEngine;

public class GenDolar : MonoBehaviour
{
    public GameObject target;

    public GameObject dolar;

    public float spawnRate = 1.5f;

    private float nextDolarTime;

    private GameObject[] dolarList;

    private GameManager gameManager;

    private void Start()
    {
        gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
        // All 30 start parked at z -300. GetNewDolar treats any object more than 10 units behind
        // the target as free.
        dolarList = new GameObject[30];
        for (int i = 0; i < 30; i++)
        {
            dolarList[i] = Instantiate(dolar, new Vector3(Random.Range(-3.3f, 3.3f), 0.5f * i, -300f), Quaternion.identity) as GameObject;
        }
    }

    private void Update()
    {
        if (gameManager.gameState == GameState.PLAY)
        {
            transform.position = new Vector3(transform.position.x, transform.position.y, target.transform.position.z + 60f);
            // Every spawnRate seconds, a roll of 51 to 99 out of 0 to 99 places one free object at
            // a random x between -3.3 and 3.3, 60 units ahead of the target. If no object is free,
            // that turn is skipped.
            if (nextDolarTime < Time.time)
            {
                if (Random.Range(0, 100) > 50)
                {
                    GameObject newDolar = GetNewDolar();
                    if (newDolar != null)
                    {
                        newDolar.transform.position = new Vector3(Random.Range(-3.3f, 3.3f), 0.5f, transform.position.z);
                    }
                }
                nextDolarTime = Time.time + spawnRate;
            }
        }
    }

    /// <summary>
    /// Returns the first object more than 10 units behind the target, or null when none is that far
    /// back.
    /// </summary>
    private GameObject GetNewDolar()
    {
        foreach (GameObject dolarObj in dolarList)
        {
            if (dolarObj.transform.position.z < target.transform.position.z - 10f)
            {
                return dolarObj;
            }
        }
        return null;
    }
}
