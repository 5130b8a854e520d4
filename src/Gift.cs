using UnityEngine;

/// <summary>
/// A gift that holds one egg; tapping it gives the egg and sets up the next gift.
/// </summary>
public class Gift : MonoBehaviour {

	private int eggGift;

	private ManagerGame managerGame;

	// ManagerGame calls this from its Start, before this script's own Start could run.
	public void SelectGift () {
		managerGame = GameObject.FindGameObjectWithTag ("Code").GetComponent<ManagerGame> ();
		eggGift = Random.Range (0, managerGame.buttonsEggs.Length);
	}

	// Update is called once per frame
	void Update () {
		if (Input.touchCount == 1 && Input.GetTouch (0).phase == TouchPhase.Began) {
			Ray ray = Camera.main.ScreenPointToRay (Input.GetTouch (0).position);
			RaycastHit hit = new RaycastHit ();

			if (Physics.Raycast (ray, out hit) && hit.transform.gameObject == gameObject) {
				managerGame.EggCatch (eggGift);
				gameObject.SetActive (false);
				managerGame.timeCreateGift = Random.Range (30f, 60f);
				managerGame.GiftPos ();
				SelectGift ();
			}
		}
	}
}
