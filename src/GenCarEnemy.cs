/*
 * Spawns and recycles enemy traffic ahead of the player. Cars are created up front into
 * listCarOutRoad and later matched back by GameObject name. A new copy is instantiated only when
 * no pooled car with the needed name is free. Update keeps the spawner 60 units ahead of the
 * player. Each time the player covers spawnDistance, it fills random points of a random pattern
 * with cars, moving them to listCarInRoad. RemoveCarInRoad moves cars back by id. Coroutines on
 * Timing arm the heart-car and money-car flags and allow turning after 30 seconds.
 */
using MovementEffects;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GenCarEnemy : MonoBehaviour
{
    /// <summary>
    /// No cars are spawned at a checkpoint while listCarInRoad already holds this many.
    /// </summary>
    [SerializeField]
    private int limitCar = 12;

    [SerializeField]
    private GameManager gameManager;

    [SerializeField]
    private GameObject player;

    /// <summary>
    /// Pattern objects whose children mark possible spawn points. The chosen pattern is moved to
    /// the spawner before its child positions are read.
    /// </summary>
    [SerializeField]
    private List<GameObject> spawnCarPatternPF;

    [SerializeField]
    private float spawnDistance = 100f;

    [SerializeField]
    private int minNumberSpawn = 1;

    [SerializeField]
    private int maxNumberSpawn = 3;

    [SerializeField]
    private GameObject[] spawnPosition;

    [SerializeField]
    private int maxNumberCanTurn = 2;

    [SerializeField]
    private float nextEnemyTime;

    [SerializeField]
    private GameObject alertHeartCar;

    [SerializeField]
    private GameObject alertMoneyCar;

    /// <summary>
    /// Ordinary car prefabs. Start replaces slots 0 and 7 with the map's entries from car1PF and
    /// car9PF, and slot 7 can appear at most once per wave.
    /// </summary>
    [SerializeField]
    private GameObject[] carEnemyPF;

    [SerializeField]
    private GameObject[] car1PF;

    [SerializeField]
    private GameObject[] car9PF;

    [SerializeField]
    private GameObject carEnemyMauPF;

    [SerializeField]
    private GameObject carEnemyTienPF;

    /// <summary>
    /// Player z at the last spawn check. The next check fires once the player is spawnDistance past
    /// this value.
    /// </summary>
    private float currentSpawnCheckPoint;

    private int countSpawnIndex;

    public List<GameObject> listCarInRoad = new List<GameObject>();

    public List<GameObject> listCarOutRoad = new List<GameObject>();

    public int currentCar;

    private bool isGenHeartCar;

    private bool isWaitGenHeartCar;

    private bool isGenMoneyCar;

    private bool isWaitGenMoneyCar;

    /// <summary>
    /// Last id handed out. It wraps back to 1 when it reaches 999 during spawning.
    /// </summary>
    private int idCar;

    /// <summary>
    /// Stays false for the first 30 seconds after Start, so no car turns early.
    /// </summary>
    private bool canTurn;

    private int selectMap = 1;

    private void Start()
    {
        // Stored map values 1 to 4 choose which variant fills slots 0 and 7. Any other value keeps
        // the Inspector prefabs.
        selectMap = PlayerPrefsEncryption.GetInt("000000x30", Define.DEFAULT_MAP_SELECTED);
        if (selectMap == 1)
        {
            carEnemyPF[0] = car1PF[0];
            carEnemyPF[7] = car9PF[0];
        }
        else if (selectMap == 2)
        {
            carEnemyPF[0] = car1PF[1];
            carEnemyPF[7] = car9PF[1];
        }
        else if (selectMap == 3)
        {
            carEnemyPF[0] = car1PF[2];
            carEnemyPF[7] = car9PF[2];
        }
        else if (selectMap == 4)
        {
            carEnemyPF[0] = car1PF[3];
            carEnemyPF[7] = car9PF[3];
        }
        currentSpawnCheckPoint = player.transform.position.z;
        PoolCar();
        Timing.RunCoroutine(WaitToSetCarCanTurn());
    }

    /// <summary>
    /// Makes 4 copies of each carEnemyPF prefab plus one heart car and one money car, parks them at
    /// z -300, and gives each a unique id. With 8 ordinary prefabs, that comes to 34 pooled cars.
    /// </summary>
    private void PoolCar()
    {
        for (int i = 0; i < carEnemyPF.Length; i++)
        {
            GameObject prefab = carEnemyPF[i];
            for (int j = 0; j < 4; j++)
            {
                idCar++;
                GameObject car = Instantiate(prefab, new Vector3(0f, 0f, -300f), Quaternion.identity) as GameObject;
                car.name = prefab.name;
                car.GetComponent<CarEnemyControl>().id = idCar;
                listCarOutRoad.Add(car);
            }
        }
        idCar++;
        GameObject heartCar = Instantiate(carEnemyMauPF, new Vector3(0f, 0f, -300f), Quaternion.identity) as GameObject;
        heartCar.name = carEnemyMauPF.name;
        heartCar.GetComponent<CarEnemyControl>().id = idCar;
        listCarOutRoad.Add(heartCar);
        idCar++;
        GameObject moneyCar = Instantiate(carEnemyTienPF, new Vector3(0f, 0f, -300f), Quaternion.identity) as GameObject;
        moneyCar.name = carEnemyTienPF.name;
        moneyCar.GetComponent<CarEnemyControl>().id = idCar;
        listCarOutRoad.Add(moneyCar);
    }

    private void Update()
    {
        // Keeps the spawner 60 units ahead of the player, so pattern points land in front of the
        // player's car.
        transform.position = new Vector3(transform.position.x, transform.position.y, player.transform.position.z + 60f);
        // For example, with spawnDistance 75 and a checkpoint at z 1000, the next check runs when
        // the player reaches z 1075. normalTraffic then rerolls the spacing for the check after
        // that.
        if (player.transform.position.z - currentSpawnCheckPoint >= spawnDistance)
        {
            currentSpawnCheckPoint = player.transform.position.z;
            if (listCarInRoad.Count < limitCar)
            {
                SpawnEnemy();
            }
            normalTraffic();
        }
        // Each wait flag is cleared only when its coroutine finishes, so one timer of each kind
        // runs at a time and restarts right after it fires.
        if (!isWaitGenHeartCar)
        {
            isWaitGenHeartCar = true;
            Timing.RunCoroutine(WaitGenHeartCar());
        }
        if (!isWaitGenMoneyCar)
        {
            isWaitGenMoneyCar = true;
            Timing.RunCoroutine(WaitGenMoneyCar());
        }
    }

    private void SpawnEnemy()
    {
        // Cars are placed only in the PLAY state, although the checkpoint still advances.
        if (gameManager.gameState != GameState.PLAY)
        {
            return;
        }
        int patternIndex = Random.Range(0, spawnCarPatternPF.Count);
        spawnCarPatternPF[patternIndex].transform.position = transform.position;
        List<Vector3> spawnPoints = new List<Vector3>();
        for (int i = 0; i < spawnCarPatternPF[patternIndex].transform.childCount; i++)
        {
            spawnPoints.Add(spawnCarPatternPF[patternIndex].transform.GetChild(i).position);
        }
        int spawnCount = 0;
        int turnCount = 0;
        bool hasCar9 = false;
        // Starting at 7 keeps the first car of a wave off slot 7. The check below also forbids
        // picking the same slot twice in a row.
        int lastCarIndex = 7;
        // The bound is rerolled on every pass with an exclusive maximum. With min 1 and max 4, the
        // first car is always placed, a second follows with chance 2/3, and a third with chance
        // 1/3 after that. A wave also stops early if the pattern runs out of points.
        while (spawnPoints.Count > 0 && spawnCount < Random.Range(minNumberSpawn, maxNumberSpawn))
        {
            spawnCount++;
            int pointIndex = Random.Range(0, spawnPoints.Count);
            int carIndex = Random.Range(0, carEnemyPF.Length);
            while ((carIndex == 7 && hasCar9) || carIndex == lastCarIndex)
            {
                carIndex = Random.Range(0, carEnemyPF.Length);
            }
            lastCarIndex = carIndex;
            if (carIndex == 7 && !hasCar9)
            {
                hasCar9 = true;
            }
            GameObject prefab = carEnemyPF[carIndex];
            // Once armed, the heart car replaces the normal pick with odds of 49 in 100 (rolls 51
            // to 99 of 0 to 99) and takes priority. The money car's odds are 79 in 100. Each flag
            // is cleared when it is used.
            if (isGenHeartCar && Random.Range(0, 100) > 50)
            {
                prefab = carEnemyMauPF;
                isGenHeartCar = false;
            }
            else if (isGenMoneyCar && Random.Range(0, 100) > 20)
            {
                prefab = carEnemyTienPF;
                isGenMoneyCar = false;
            }
            idCar++;
            if (idCar >= 999)
            {
                idCar = 1;
            }
            // Reuses the first pooled car whose name matches the chosen prefab. SetupCar places it
            // at the spawn point and links it back to this spawner.
            bool foundInPool = false;
            GameObject car = null;
            for (int j = 0; j < listCarOutRoad.Count; j++)
            {
                if (prefab.name.Equals(listCarOutRoad[j].name))
                {
                    foundInPool = true;
                    car = listCarOutRoad[j];
                    car.GetComponent<CarEnemyControl>().SetupCar(idCar, spawnPoints[pointIndex], this);
                    listCarOutRoad.RemoveAt(j);
                    break;
                }
            }
            // If the pool has no free match, a new copy is made and named after the prefab, so
            // later name lookups can find it.
            if (!foundInPool)
            {
                car = Instantiate(prefab, spawnPoints[pointIndex], Quaternion.identity) as GameObject;
                car.name = prefab.name;
                car.GetComponent<CarEnemyControl>().SetupCar(idCar, spawnPoints[pointIndex], this);
            }
            spawnPoints.RemoveAt(pointIndex);
            // Turning requires canTurn, a 4-in-10 roll (0 to 3 of 0 to 9), and the per-wave cap
            // drawn from maxNumberCanTurn.
            if (turnCount < Random.Range(1, maxNumberCanTurn) && Random.Range(0, 10) <= 3 && canTurn)
            {
                turnCount++;
                car.GetComponent<CarEnemyControl>().canTurn = true;
            }
            listCarInRoad.Add(car);
            // A car within 3 units of another along z is pushed 7 units further ahead. This
            // happens once, and the new spot is not rechecked.
            if (CheckWrongPosition(car))
            {
                car.transform.position = new Vector3(car.transform.position.x, car.transform.position.y, car.transform.position.z + 7f);
            }
            // The alert marker takes the special car's x, keeps its own z, and is hidden again
            // after 2.5 seconds or when the car leaves the road.
            if (car.name.Equals("CarEnemy5 Mau"))
            {
                alertHeartCar.SetActive(true);
                alertHeartCar.transform.position = new Vector3(car.transform.position.x, 0.01f, alertHeartCar.transform.position.z);
                Timing.RunCoroutine(WaitToInvisible(alertHeartCar, 2.5f));
            }
            else if (car.name.Equals("CarEnemy5 Tien"))
            {
                alertMoneyCar.SetActive(true);
                alertMoneyCar.transform.position = new Vector3(car.transform.position.x, 0.01f, alertMoneyCar.transform.position.z);
                Timing.RunCoroutine(WaitToInvisible(alertMoneyCar, 2.5f));
            }
        }
    }

    /// <summary>
    /// Denser preset: 3 to 5 cars per wave, up to 2 of them turning, and a check every 60 units.
    /// </summary>
    private void badTraffic()
    {
        maxNumberSpawn = 6;
        minNumberSpawn = 3;
        maxNumberCanTurn = 3;
        spawnDistance = 60f;
    }

    /// <summary>
    /// Called after each checkpoint. It sets 1 to 3 cars per wave, maxNumberCanTurn to 0 or 1, and
    /// the next check 70 to 79 units away.
    /// </summary>
    private void normalTraffic()
    {
        maxNumberSpawn = 4;
        minNumberSpawn = 1;
        maxNumberCanTurn = Random.Range(0, 2);
        spawnDistance = Random.Range(70, 80);
    }

    /// <summary>
    /// Returns true when any other road car lies within 3 units of this car along z, whatever its
    /// lane. Null entries met along the way are dropped from the list. For example, another car at
    /// z 500 flags a new car anywhere from z 497 to 503.
    /// </summary>
    private bool CheckWrongPosition(GameObject carEnemy)
    {
        for (int i = 0; i < listCarInRoad.Count; i++)
        {
            if (listCarInRoad[i] == null)
            {
                listCarInRoad.RemoveAt(i);
            }
            else
            {
                if (listCarInRoad[i] == carEnemy || listCarInRoad[i].transform.position.z + 3f < carEnemy.transform.position.z)
                {
                    continue;
                }
                if (listCarInRoad[i].transform.position.z - 3f <= carEnemy.transform.position.z)
                {
                    return true;
                }
            }
        }
        return false;
    }

    private IEnumerator<float> WaitToSetCarCanTurn()
    {
        yield return Timing.WaitForSeconds(30f);
        canTurn = true;
    }

    private IEnumerator<float> WaitToInvisible(GameObject obj, float time)
    {
        yield return Timing.WaitForSeconds(time);
        obj.SetActive(false);
    }

    /// <summary>
    /// Arms the heart-car flag 60 seconds after the wait starts, then lets Update start the next
    /// wait.
    /// </summary>
    private IEnumerator<float> WaitGenHeartCar()
    {
        yield return Timing.WaitForSeconds(60f);
        isGenHeartCar = true;
        isWaitGenHeartCar = false;
    }

    /// <summary>
    /// Same cycle as the heart car, but arms the money-car flag every 30 seconds.
    /// </summary>
    private IEnumerator<float> WaitGenMoneyCar()
    {
        yield return Timing.WaitForSeconds(30f);
        isGenMoneyCar = true;
        isWaitGenMoneyCar = false;
    }

    /// <summary>
    /// Returns cars to the pool. Any car flagged isStop that the loop passes is moved back, and the
    /// car whose id equals idCarOut is moved back and ends the search. A returning heart or money
    /// car also hides its alert.
    /// </summary>
    public void RemoveCarInRoad(int idCarOut)
    {
        for (int i = 0; i < listCarInRoad.Count; i++)
        {
            if (listCarInRoad[i].GetComponent<CarEnemyControl>().isStop)
            {
                if (listCarInRoad[i].name.Equals("CarEnemy5 Mau"))
                {
                    alertHeartCar.SetActive(false);
                }
                else if (listCarInRoad[i].name.Equals("CarEnemy5 Tien"))
                {
                    alertMoneyCar.SetActive(false);
                }
                listCarOutRoad.Add(listCarInRoad[i]);
                listCarInRoad.RemoveAt(i);
            }
            else if (listCarInRoad[i].GetComponent<CarEnemyControl>().id == idCarOut)
            {
                if (listCarInRoad[i].name.Equals("CarEnemy5 Mau"))
                {
                    alertHeartCar.SetActive(false);
                }
                else if (listCarInRoad[i].name.Equals("CarEnemy5 Tien"))
                {
                    alertMoneyCar.SetActive(false);
                }
                listCarOutRoad.Add(listCarInRoad[i]);
                listCarInRoad.RemoveAt(i);
                break;
            }
        }
    }
}
