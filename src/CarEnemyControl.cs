/*
 * Drives one reusable traffic car along a lane-based road, measured against the object named
 * "Player". SetupCar arms the car with a random speed and a random target lane. Update then moves
 * it forward, slows it to match the car sensed ahead, and may slide it sideways toward the target
 * lane with its indicator lights on. It also clamps the car to the road. Physics runs only while
 * the car is near the player; once the player is 20 units past it, the car hands its id back to
 * GenCarEnemy and idles until SetupCar is called again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MovementEffects;

public class CarEnemyControl : MonoBehaviour {
    public int id;
    public bool canTurn;
    public float[] carPosX;
    public GenCarEnemy genCarEnemy;
    [SerializeField] Light lightLeft;
    [SerializeField] Light lightRight;

    [SerializeField] CheckCollider frontCollider;
    [SerializeField] CheckCollider leftCollider;
    [SerializeField] CheckCollider rightCollider;

    [SerializeField] GameObject addScoreCollider;
    [SerializeField] GameObject shadow;
    [SerializeField] GameObject dieDialog;

    [SerializeField] TweenColor[] listTweenColor;

    [SerializeField] Material transparentMat;
    [SerializeField] Material[] carMaterial;
    [SerializeField] GameObject[] carObject;

    [SerializeField] Material[] carObjectWheelMaterial;
    [SerializeField] GameObject carObjectWheel;
    Material[] tempMaterial;

    public bool isStop;
    public float speed = 15f;
    public float speedMin = 10f;
    public float speedMax = 20f;
    public float speedTurn = 10f;
    public bool canSetTurn = true;
    public Vector2 carSize = new Vector2 (0.8f, 1.5f);
    public float limitLeftPosX = -3f;
    public float limitRightPosX = 3f;
    
    GameObject player;
	CarControl playerControl;

    float currentSpeed;
    bool isTurn;
    bool isTurnDone;
    bool isPass;
    float targetPosX;


    public bool isWaitStop;
    float oldPosX;
    // Use this for initialization
    void Start () {
        // The car stays idle until SetupCar clears this flag, so a newly placed car neither moves
        // nor gets physics.
        isStop = true;
        player = GameObject.Find ("Player");
        playerControl = player.GetComponent<CarControl>();
        if (carObjectWheel != null)
        {
            // Scratch array sized to the wheel renderer's material slots; ChangeToTransparent and
            // ChangeToNormal fill every slot and assign it back in one go.
            tempMaterial = new Material[carObjectWheel.GetComponent<Renderer>().materials.Length];
        }
            
    }
	
	// Update is called once per frame
	void Update () {
        CheckRigidBody();
        // Pins the shadow at a fixed height every frame, whatever physics does to the car body.
        shadow.transform.localPosition = new Vector3(shadow.transform.localPosition.x, 0.04f, shadow.transform.localPosition.z);

        // While the player is dead the car freezes, and DestroyCar is skipped as well; only the
        // rigidbody window above keeps updating.
        if (playerControl.isDead)
        {
            return;
        }
        
        if (!isStop)
        {
            Move ();
            CheckFront ();
            SetTurn ();
            if (isTurn) {
                Turn ();
            }

            if (!isWaitStop) {
                // Rotation is reset every frame so collisions cannot leave the car turned, unless
                // isWaitStop is set.
                transform.rotation = Quaternion.Euler (Vector3.zero);
            }

            // Runs after all movement this frame, keeping x within the road limits and y at 0.
            transform.position = new Vector3 (Mathf.Clamp (transform.position.x, limitLeftPosX, limitRightPosX), 0, transform.position.z);
        }
        else {
            lightRight.enabled = false;
            lightLeft.enabled = false;
        }

        DestroyCar ();
    }
    void CheckRigidBody()
    {
        if (player != null && !isStop)
        {
            // Physics is on only in a window from 60 units ahead of the player to 20 behind. For
            // example, with the player at z 100, a car at z 150 (difference -50) is simulated,
            // while one at z 170 (difference -70) is kinematic.
            if (player.transform.position.z - transform.position.z <= 20 && player.transform.position.z - transform.position.z >= -60)
            {
                GetComponent<Rigidbody>().useGravity = true;
                GetComponent<Rigidbody>().isKinematic = false;

            }
            else
            {
                GetComponent<Rigidbody>().useGravity = false;
                GetComponent<Rigidbody>().isKinematic = true;
            }
        }
        else
        {
            GetComponent<Rigidbody>().useGravity = false;
            GetComponent<Rigidbody>().isKinematic = true;
        }
    }
    void OnCollisionEnter(Collision other) {
        if (other.gameObject.CompareTag ("Player") || other.gameObject.CompareTag ("Police")) {
            addScoreCollider.SetActive (false);
        } else if (other.gameObject.CompareTag("Enemy"))
        {
            // In a car-to-car hit, only the car behind slows, to speedMin - 2 (8 with the default
            // speedMin of 10).
            if (transform.position.z < other.transform.position.z)
            {
                speed = speedMin - 2;
            }
        }
    }

    void Move()
    {
        // Speed is divided by 3 to give units per second, so the default 15 moves 5 units each
        // second.
        transform.Translate(Vector3.forward * speed/3 * Time.deltaTime);                
    }

    void SetTurn() {        
        if (canSetTurn && canTurn && !isTurn) {
            // A lane change starts once the car is at most 30 units ahead of the player. SetupCar
            // clears canTurn, so canTurn must be set true after setup for this to fire.
            if (transform.position.z - player.transform.position.z <= 30) {
                isTurn = true;
            }
        }
    }

    IEnumerator<float> WaitToTurn() {
        yield return Timing.WaitForSeconds (1f);
        isTurn = true;
    }

    void CheckFront() {        
        if (!frontCollider.isCollider) {
            return;
        }
        // Takes the speed CheckCollider captured on entry, which is the leading car's speed minus
        // 5. The lowered speed stays after the sensor clears.
        speed = frontCollider.colliderSpeed;
    }

    void Turn() {
        if (!isTurnDone) {
            if (transform.position.x < targetPosX) {
                TurnRight ();
                // A step can overshoot, so the car is snapped onto targetPosX, and isTurnDone
                // stops any further turning until the next SetupCar.
                if (transform.position.x >= targetPosX) {
                    lightRight.enabled = false;
                    lightLeft.enabled = false;
                    isTurnDone = true;
                    transform.position = new Vector3 (targetPosX, transform.position.y, transform.position.z);
                }
            } else if (transform.position.x > targetPosX) {
                TurnLeft ();
                if (transform.position.x <= targetPosX) {
                    lightRight.enabled = false;
                    lightLeft.enabled = false;
                    isTurnDone = true;
                    transform.position = new Vector3 (targetPosX, transform.position.y, transform.position.z);
                }
            }
        }
    }

    void TurnLeft() {        
        // The car holds its lane with the light off while the left sensor reports a car.
        if (leftCollider.isCollider ||targetPosX == oldPosX) {
            lightLeft.enabled = false;
            return;
        }        
        lightLeft.enabled = true;
        transform.Translate (Vector3.left * speedTurn * Time.deltaTime);
    }

    void TurnRight() {
        // The car holds its lane with the light off while the right sensor reports a car.
        if (rightCollider.isCollider || targetPosX == oldPosX) {
            lightRight.enabled = false;
            return;
        }                
        lightRight.enabled = true;
        transform.Translate (Vector3.right * speedTurn * Time.deltaTime);
    }

    void DestroyCar ()
    {
        if (player != null) {
            // Once the player is 20 or more units past the car, the car returns its id to the
            // generator and is idled, not destroyed, so SetupCar can reuse it. Setting isStop
            // makes this report happen only once.
            if (player.transform.position.z - transform.position.z >= 20 && !isStop) {
                genCarEnemy.RemoveCarInRoad (id);
                isStop = true;
            }
        }
    }

    public IEnumerator<float> WaitToStop() {
        // Moves the car to layer 14 and fades it out. After half a second, measured through MEC
        // Timing, the car idles.
        gameObject.layer = 14;
        ChangeToTransparent ();
        yield return Timing.WaitForSeconds (0.5f);
        isStop = true;
    }

    void ChangeToTransparent() {
        for (int i = 0; i < carObject.Length; i++) {
            carObject [i].GetComponent<Renderer> ().material = transparentMat;
        }

        if (carObjectWheel != null)
        {
            // Every material slot of the wheel renderer gets the transparent material.
            for (int j = 0; j < tempMaterial.Length; j++)
            {
                tempMaterial[j] = transparentMat;
            }
            carObjectWheel.GetComponent<Renderer>().materials = tempMaterial;
        }
        shadow.SetActive(false);
    }

    void ChangeToNormal() {
        // carMaterial is read with the same index as carObject, so the two arrays must line up
        // entry for entry.
        for (int i = 0; i < carObject.Length; i++) {
            carObject [i].GetComponent<Renderer> ().material = carMaterial [i];
        }

        if (carObjectWheel != null){
            for (int j = 0; j < tempMaterial.Length; j++)
            {
                // carObjectWheelMaterial needs at least as many entries as the wheel renderer has
                // material slots.
                tempMaterial[j] = carObjectWheelMaterial[j];
            }
            carObjectWheel.GetComponent<Renderer>().materials = tempMaterial;
        }
        shadow.SetActive (true);
    }

    IEnumerator<float> WaitToDestroy() {
        yield return 0f;
        Destroy (gameObject);
    }

    public void SetupCar(int newId, Vector3 newPos,GenCarEnemy genCar) {
        genCarEnemy = genCar;
        // Every per-use flag is reset here because the same car comes back after DestroyCar or
        // WaitToStop has idled it.
        gameObject.layer = 13;
        id = newId;
        isStop = false;
        isTurn = false;
        isTurnDone = false;
        isWaitStop = false;
        canTurn = false;        
        addScoreCollider.SetActive (true);
        dieDialog.SetActive (false);
        transform.position = newPos;
        oldPosX = newPos.x;
        // The float overload picks a speed between speedMin and speedMax, 10 to 20 by default.
        // currentSpeed keeps this starting value.
        speed = Random.Range (speedMin, speedMax);
        currentSpeed = speed;
       
        // The int overload of Random.Range excludes its upper bound, so any index of carPosX can
        // be chosen.
        targetPosX = carPosX [Random.Range (0, carPosX.Length)];               
        // Restores opaque materials and the shadow in case an earlier WaitToStop made the car
        // transparent.
        ChangeToNormal ();
        // Rerolls until the target lane differs from the spawn x, so every setup leaves a sideways
        // move pending. carPosX must hold at least one other value, or this loop never ends.
        while (targetPosX == transform.position.x) {
            targetPosX = carPosX [Random.Range (0, carPosX.Length)];            
        }
    }
}
