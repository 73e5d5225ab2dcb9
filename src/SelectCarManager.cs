using UnityEngine;

/// <summary>
/// backState tells which screen shows: 1 car, 2 map, 3 road. The back key steps back through them
/// and leaves for the main menu from the car screen.
/// </summary>
public class SelectCarManager : MonoBehaviour {

	[HideInInspector] public int backState = 1;

	[SerializeField] private SelectMapBtnManager selectMapBtn;
	[SerializeField] private SelectModeBtnManager selectModeBtn;
	[SerializeField] private LoadSceneWithProgress loading;

	[SerializeField] private UILabel carName;
	[SerializeField] private UILabel speed;
	[SerializeField] private UILabel power;
	[SerializeField] private UILabel brake;
	[SerializeField] private UILabel hp;
	[SerializeField] private UILabel nitro;
	[SerializeField] private UILabel price;

	void Start () {
		ShowCarSelected();
	}

	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			if (backState == 3) {
				selectModeBtn.DoBack();
			} else if (backState == 2) {
				selectMapBtn.DoBack();
			} else {
				loading.LoadScene(Define.MAINMENU);
			}
		}
	}

	/// <summary>
	/// Car 1 is owned by default; "000000x210" is car 10's key.
	/// </summary>
	public int CountCar () {
		int count = PlayerPrefsEncryption.GetInt("000000x21", Define.DEFAULT_CAR1_UNLOCK);
		for (int i = 2; i <= 10; i++) {
			count += PlayerPrefsEncryption.GetInt("000000x2" + i, 0);
		}
		return count;
	}

	public void ShowCarSelected () {
		string selected = PlayerPrefsEncryption.GetString("000000x40", Define.DEFAULT_CAR_SELECTED);
		int id = int.Parse(selected.Substring(3)) - 1;
		CarListData.CarData car = new CarListData().GetCarData(id);
		carName.text = car.carName;
		speed.text = car.speed.ToString();
		power.text = car.power.ToString();
		brake.text = car.brake.ToString();
		hp.text = car.hp.ToString();
		nitro.text = car.nitro.ToString();
		if (PlayerPrefsEncryption.GetInt("000000x2" + (id + 1), id == 0 ? 1 : 0) == 1) {
			price.text = "OWNED";
		} else {
			price.text = car.price.ToString();
		}
	}
}
