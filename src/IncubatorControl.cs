using UnityEngine;

/// <summary>
/// Counts down the eggs in incubators and hatches each into its special creature.
/// </summary>
public class IncubatorControl : MonoBehaviour {

	public float hatchTime = 60f;

	// The sprite each egg slot shows once hatched.
	public Sprite[] end;

	private float[] timeLeft;

	private ManagerGame managerGame;

	void Start () {
		managerGame = GameObject.FindGameObjectWithTag ("Code").GetComponent<ManagerGame> ();
		timeLeft = new float[end.Length];

		for (int i = 0; i < end.Length; i++) {
			timeLeft [i] = hatchTime;
			if (PlayerPrefs.GetString ("TimeLeft" + i) != string.Empty) {
				timeLeft [i] = float.Parse (PlayerPrefs.GetString ("TimeLeft" + i));
			}
		}
	}

	// Update is called once per frame
	void Update () {
		for (int i = 0; i < end.Length; i++) {
			// An egg is in its incubator while the incubator image shows.
			if (managerGame.incubatorImage [i].activeSelf && timeLeft [i] > 0) {
				timeLeft [i] -= Time.deltaTime;
				if (timeLeft [i] <= 0) {
					managerGame.SpecialsSave (i);
					managerGame.imageBtnSpecials.SetActive (true);
					SavedTimeLeft ();
				}
			}
			if (managerGame.incubatorImage [i].activeSelf && timeLeft [i] <= 0) {
				managerGame.buttonsEggs [i].image.sprite = end [i];
			}
		}
	}

	public void SavedTimeLeft () {
		for (int i = 0; i < end.Length; i++) {
			PlayerPrefs.SetString ("TimeLeft" + i, timeLeft [i].ToString ());
		}
	}
}
