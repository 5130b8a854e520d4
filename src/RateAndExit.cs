/*
 * Shows an exit panel when Escape is pressed; while the game is unrated, there is a one-in-four
 * chance of showing a rating prompt first. Choosing to stay saves incubator time and rerolls the
 * chance, and rating is remembered in PlayerPrefs.
 */
using UnityEngine;

public class RateAndExit : MonoBehaviour {

	private int randomRate;

	private bool rated;

	public GameObject panelExit;
	public GameObject panelRate;

	private ManagerGame managerGame;
	private IncubatorControl incubatorControlScript;


	// Use this for initialization
	void Start () {
		managerGame = GameObject.FindGameObjectWithTag ("Code").GetComponent<ManagerGame>();
		incubatorControlScript = GameObject.FindGameObjectWithTag ("Code").GetComponent<IncubatorControl>();

		panelExit.SetActive (false);
		panelRate.SetActive (false);

		// The int overload excludes 5, so this yields 1–4 and the rate prompt has a 1 in 4 chance.
		randomRate = Random.Range (1, 5);

		if (PlayerPrefs.GetString ("Rated") == "Yes") {
			rated = true;
		} else {
			rated = false;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKey (KeyCode.Escape)) {

			if (rated == false & randomRate == 1) {
				panelRate.SetActive (true);
			} else {
				panelExit.SetActive (true);
			}
				
		}
	}

	/// <summary>
	/// Quitting saves play time first. Staying saves incubator time and rerolls the rate chance for
	/// the next Escape.
	/// </summary>
	public void Exit(bool userExit){
		if (userExit) {
			PlayerPrefs.SetString ("TimeInGame", managerGame.totalTimeGame);
			Application.Quit ();
		} else {
			incubatorControlScript.SavedTimeLeft ();

			panelExit.SetActive (false);
			randomRate = Random.Range (1, 5);
		}
	}

	public void Rate(bool userRate){
		if (userRate) {
			Application.OpenURL ("https://play.google.com/store/apps/details?id=com.pixelmonsgo.two");
			rated = true;
			PlayerPrefs.SetString ("Rated", "Yes");
			panelRate.SetActive (false);
		} else {
			panelRate.SetActive (false);
			panelExit.SetActive (true);
		}
	}
}
