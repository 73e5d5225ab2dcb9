/*
 * Builds an endless road from three segments of the selected map that leapfrog each other. Awake
 * instantiates the set chosen by the stored map value, spread far apart at z 0, 9000 and 18000.
 * Init then moves the roadIndex segment to startZ. Each time a collider named NextRoadCollider
 * enters this trigger, SpawnRoad moves the next segment in the cycle so it sits end to end with
 * the one before it.
 */
using UnityEngine;

public class GenNextRoad : MonoBehaviour
{
    [SerializeField]
    private GameObject[] map_listRoadPF;

	[SerializeField]
	private GameObject[] map1_listRoadPF;
	
	[SerializeField]
	private GameObject[] map2_listRoadPF;
	
	[SerializeField]
	private GameObject[] map3_listRoadPF;

	[SerializeField]
	private GameObject[] map4_listRoadPF;

    private GameObject[] listRoadPF;

    [SerializeField]
    private GameObject root;

    private float oldDistanceOf2Road = 10000f;

    /// <summary>
    /// Z position of the first segment. Maps 3 and 4 use 80 and 10 instead.
    /// </summary>
    private float startZ = 20f;

    [SerializeField]
    private int roadIndex;

    private float distanceOf2Road;

    private GameObject nextRoad;

    private int newZIndex;

    private bool resetPosition;

    private float[] listRoadSize = new float[3];

    private void Awake()
    {
        map_listRoadPF = new GameObject[3];
		GameObject road1 = null;
		GameObject road2 = null;
		GameObject road3 = null;

		// Only stored values 1 to 4 choose a segment set, and each branch reads the value again.
		if(PlayerPrefsEncryption.GetInt("000000x30", Define.DEFAULT_MAP_SELECTED) == 1){
			road1 = map1_listRoadPF[0];
			road2 = map1_listRoadPF[1];
			road3 = map1_listRoadPF[2];
		}else if(PlayerPrefsEncryption.GetInt("000000x30", Define.DEFAULT_MAP_SELECTED) == 2){
			road1 = map2_listRoadPF[0];
			road2 = map2_listRoadPF[1];
			road3 = map2_listRoadPF[2];
		}else if(PlayerPrefsEncryption.GetInt("000000x30", Define.DEFAULT_MAP_SELECTED) == 3){
			startZ = 80;
			road1 = map3_listRoadPF[0];
			road2 = map3_listRoadPF[1];
			road3 = map3_listRoadPF[2];
		}else if(PlayerPrefsEncryption.GetInt("000000x30", Define.DEFAULT_MAP_SELECTED) == 4){
			startZ = 10;
			road1 = map4_listRoadPF[0];
			road2 = map4_listRoadPF[1];
			road3 = map4_listRoadPF[2];
		}		
		map_listRoadPF[0] = Instantiate(road1, new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject;
		map_listRoadPF[1] = Instantiate(road2, new Vector3(0f, 0f, 9000f), Quaternion.identity) as GameObject;
		map_listRoadPF[2] = Instantiate(road3, new Vector3(0f, 0f, 18000f), Quaternion.identity) as GameObject;
        listRoadPF = map_listRoadPF;
        listRoadSize[0] = map_listRoadPF[0].GetComponent<RoadBase>().size;
        listRoadSize[1] = map_listRoadPF[1].GetComponent<RoadBase>().size;
        listRoadSize[2] = map_listRoadPF[2].GetComponent<RoadBase>().size;
        Init();
    }

    private void Start()
    {
    }

    private void Init()
    {
        GameObject road = listRoadPF[roadIndex];
        road.transform.position = new Vector3(road.transform.position.x, road.transform.position.y, startZ);
        road.transform.parent = root.transform;
        // The placed segment's size is kept so that SpawnRoad can space the next segment from it.
        oldDistanceOf2Road = listRoadPF[roadIndex].GetComponent<RoadBase>().size;
    }

    /// <summary>
    /// Segment centres are placed half of each size apart. For example, a 200-long segment followed
    /// by a 300-long one puts the new centre 250 units past the previous one. The index cycles 0,
    /// 1, 2, 0, and newZIndex points to the segment placed just before.
    /// </summary>
    private void SpawnRoad()
    {
        roadIndex++;
        if (roadIndex >= listRoadPF.Length)
        {
            roadIndex = 0;
        }
        distanceOf2Road = oldDistanceOf2Road / 2f + listRoadPF[roadIndex].GetComponent<RoadBase>().size / 2f;
        nextRoad = listRoadPF[roadIndex];
        if (roadIndex == 0)
        {
            newZIndex = listRoadPF.Length - 1;
        }
        else
        {
            newZIndex = roadIndex - 1;
        }
        nextRoad.transform.position = new Vector3(nextRoad.transform.position.x, nextRoad.transform.position.y, listRoadPF[newZIndex].transform.position.z + distanceOf2Road);
        nextRoad.transform.parent = root.transform;
        oldDistanceOf2Road = listRoadPF[roadIndex].GetComponent<RoadBase>().size;
        resetPosition = false;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.name.Equals("NextRoadCollider"))
        {
            SpawnRoad();
        }
    }
}
