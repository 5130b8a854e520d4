/*
 * Runs the main catch loop and its menus. A countdown with staged hint messages ends by showing a
 * creature model at a random spot, a tap on its collider brings out the throwable ball, and a hit
 * from PocketBall calls back into Catched, which records the creature and places the next one.
 * Progress lives in PlayerPrefs as comma-led id lists plus ball and incubator counts and total
 * play time, and Start replays those lists onto the UI. Menu handlers only set bool flags, which
 * Update pushes into the panel Animators every frame; most handlers also count taps toward an
 * interstitial ad.
 */
using UnityEngine;
using UnityEngine.UI;
using Heyzap;
using System.Text;


public class ManagerGame : MonoBehaviour {

    /// <summary>
    /// Seconds left before the current creature appears; it only counts down while timeCount is
    /// true.
    /// </summary>
    private float timeCreate;
    public float timeCreateGift;
    private float animTime;
    /// <summary>
    /// A third of the starting countdown, so Update can split the remaining time into three hint
    /// stages.
    /// </summary>
    public float changeMsj;
    private float timeAds;
	private float timeInGame;

    private int numberEnemy;
    private int numberCatched;
    public int totalIncubator;
    public int pokeballCount;
    private int eggsSelected;
    /// <summary>
    /// Rewarded videos watched toward the next incubator; VideoIncubator resets it to 0 after the
    /// third.
    /// </summary>
    private int videoCount;
	/// <summary>
	/// UI taps counted by the menu handlers; Update shows an interstitial and resets it once it
	/// reaches 8.
	/// </summary>
	private int touchCountAds;

    /// <summary>
    /// Comma-led id lists mirrored from PlayerPrefs, e.g. ",4,11". Split yields an empty first
    /// entry, so every loop over the matching list arrays starts at index 1.
    /// </summary>
    private string unlocked;
    private string specials;
    private string eggs;
    private string inIncubator;

    private bool timeCount;
    public bool inAnim;
    private bool inHelp;
    private bool inMenu;
    private bool inSpecials;
    private bool inPokedinos;
    private bool inEggs;
    private bool inShop;

	public Text pocketBall;
	public Text morePocketBall;
	private bool hitSomething;

    private string[] listDinos;
    private string[] listSpecials;
    private string[] listEggs;
    private string[] listIncubator;

	public Text consola;
	public Text videoText;
	public Text incubatorText;
	public Text videoIncubatorText;
	public GameObject pokeball;
	public GameObject explosion;
	public GameObject go;
	public GameObject colliderGo;
	public GameObject boom;
	public GameObject gift;
	public GameObject videoReward;
	public GameObject menuPokedinos;
	public GameObject inGame;
	public GameObject menuSpecials;
	public GameObject menuEggs;
	public GameObject menuShop;
	public GameObject imageBtnPokedinos;
	public GameObject imageBtnEggs;
	public GameObject imageBtnSpecials;
	public GameObject panelEggs;
	public GameObject panelEndIncubator;
	public GameObject imagePanelEggs;
	public GameObject imagePanelEndEgg;
	public GameObject imagePanelEndDino;
	public GameObject[] buttons;
	public GameObject[] panelInfo;
	public GameObject[] panelInfoSpecials;
	public GameObject[] incubatorImage;
	public Button[] buttonsSpecials;
	public Button[] buttonsEggs;
	public Sprite[] dinos;

	private Animation pokeAnim;
	private Animator animPanelHelp;
	private Animator animPanelMenu;
	private Animator animMenuPokedinos;
    private Animator animMenuEggs;
    private Animator animMenuSpecials;
    private Animator animMenuShop;
    private IncubatorControl incubatorControl;
    private char[] separator = new char[]{','};

    public string totalTimeGame;
	public GameObject banner;

	void Start () {
        inGame.GetComponent<Image>().raycastTarget = false;
        
        incubatorControl = GameObject.FindGameObjectWithTag("Code").GetComponent<IncubatorControl>();
        
        animPanelHelp = GameObject.FindGameObjectWithTag("PanelHelp").GetComponent<Animator>();
		animPanelMenu = GameObject.FindGameObjectWithTag ("PanelMenu").GetComponent<Animator> ();
		animMenuPokedinos = menuPokedinos.GetComponent<Animator>();
        animMenuEggs = menuEggs.GetComponent<Animator>();
        animMenuSpecials = menuSpecials.GetComponent<Animator>();
        animMenuShop = menuShop.GetComponent<Animator>();
        pokeAnim = pokeball.GetComponent<Animation>();

        // The first creature appears after 5–10 s; later ones wait 10–40 s (see Catched).
        timeCreate = Random.Range(5f, 10f);
        changeMsj = timeCreate / 3;
        inGame.SetActive(true);
        inMenu = false;

		pokeball.SetActive(false);
		go.SetActive (false);
		imageBtnEggs.SetActive (false);
		imageBtnPokedinos .SetActive(false);
		imageBtnSpecials.SetActive (false);
		panelEggs.SetActive (false);
		gift.SetActive (false);
		panelEndIncubator.SetActive (false);
		banner.SetActive (false);
        timeCount = false;

        // The gift appears after 30–60 s of being inactive (see Update).
        timeCreateGift = Random.Range(30f, 60f);

		morePocketBall.enabled = false;

		for (int i = 0; i < buttonsSpecials.Length; i++) {
			buttonsSpecials [i].interactable = false;
		}
		for (int i = 0; i < buttonsEggs.Length; i++) {
			buttonsEggs [i].interactable = false;
		}
		for (int x = 0; x < incubatorImage.Length; x++) {
			incubatorImage[x].SetActive(false);
		}

		// These four loaders replay the saved id lists onto buttons and images; every saved id
		// must be a valid index into the arrays they touch.
		if (PlayerPrefs.GetString("DinosUnlocked") != null) {
			DinosCatched ();
		}
		if (PlayerPrefs.GetString("Specials") != null) {
			SpecialsCatched ();
		}
		if (PlayerPrefs.GetString ("Eggs") != null) {
			GiftedEggs ();
		}
		if (PlayerPrefs.GetString ("InIncubators") != null) {
			IncubatorEggs ();
		}
		// "Check" marks that counts were saved before: "a" restores them, while an empty value
		// seeds 10 balls, 1 incubator and zero play time and writes the marker, so the next launch
		// takes the restore branch.
		if (PlayerPrefs.GetString ("Check") == "a") {
			pokeballCount = PlayerPrefs.GetInt ("PocketBall");
			totalIncubator = PlayerPrefs.GetInt ("TotalIncubator");
			totalTimeGame = PlayerPrefs.GetString ("TimeInGame");
			timeInGame = float.Parse (totalTimeGame);
		}
		if (PlayerPrefs.GetString ("Check") == string.Empty) {
			pokeballCount = 10;
			totalIncubator = 1;
			timeInGame = 0f;
			totalTimeGame = timeInGame.ToString ();
			PlayerPrefs.SetString ("Check", "a");
			PlayerPrefs.SetInt ("PocketBall", pokeballCount);
			PlayerPrefs.SetInt ("TotalIncubator", totalIncubator);
			PlayerPrefs.SetString ("TimeInGame", totalTimeGame);
		}
		

		gift.GetComponent<Gift> ().SelectGift ();
		GiftPos ();

		// Sets a random position, facing and texture for the first creature and sets timeCount, so
		// the countdown starts.
		posiciono ();

		// Starts the rewarded-video SDK and prepares an interstitial, so the ShowInterstitial
		// calls in Update have one loaded.
		Heyzap.HeyzapAds.Start("YOUR_HEYZAP_PUBLISHER_ID", HeyzapAds.FLAG_NO_OPTIONS);

		videoCount = 0;
		touchCountAds = 0;

		string[] testDevices = { "YOUR_TEST_DEVICE_ID" };
		EasyGoogleMobileAds.GetInterstitialManager().SetTestDevices (true, testDevices);

		EasyGoogleMobileAds.GetInterstitialManager ().PrepareInterstitial ("YOUR_ADMOB_INTERSTITIAL_UNIT_ID");
	}

	// Update is called once per frame
	void Update () {
		// Play time is written back only on frames whose running total falls within 0.05 s after a
		// multiple of 10 s, e.g. 20.03 s. Catched and RateAndExit.Exit also save it.
		timeInGame += Time.deltaTime;
		totalTimeGame = timeInGame.ToString ();
		if (timeInGame % 10 <= 0.05f) {
			PlayerPrefs.SetString ("TimeInGame", totalTimeGame);
		}
        // The panel Animators follow the menu flags every frame, so the public handlers only need
        // to set the flags.
        animPanelHelp.SetBool("HelpOn", inHelp);
		animPanelMenu.SetBool ("MenuOn", inMenu);
		animMenuPokedinos.SetBool ("PokedinosOn", inPokedinos);
        animMenuEggs.SetBool("EggsOn", inEggs);
        animMenuSpecials.SetBool("SpecialsOn", inSpecials);
        animMenuShop.SetBool("ShopOn", inShop);
		// The menu panel takes UI raycasts only while it is open, so touches behind it pass
		// through when it is closed.
		GameObject.FindGameObjectWithTag ("PanelMenu").GetComponent<Image> ().raycastTarget = inMenu;


        // This class never resets timeCreateGift. Once it has gone below zero, the gift
        // reactivates on the first frame it is inactive.
        if (gift.activeInHierarchy == false) {
            timeCreateGift -= Time.deltaTime;
            if (timeCreateGift < 0) {
                gift.SetActive(true);
            }
        }

        if (timeCount) {
			timeCreate -= Time.deltaTime;
		}
		// With timeCreate 9 and changeMsj 3: from 9 down to 6 shows the first hint, below 6 down
		// to 3 the second, and above 0 the third. At 0 or below, the countdown stops and the
		// creature model is shown.
		if (timeCreate >= changeMsj*2) {
			consola.text = ("Searching pixelmons...");
		} else if (timeCreate < changeMsj*2 && timeCreate >= changeMsj) {
			consola.text = ("There's a pixelmon very near here...");
		} else if (timeCreate < changeMsj && timeCreate > 0) {
			consola.text = ("Follow just a few steps more ...");
		} else if (timeCreate <= 0) {
			consola.text = ("Add it to your collection!");
			timeCount = false;
			go.SetActive (true);
		}
      
        // A new single touch on the creature's collider brings out the ball when balls remain;
        // with none left, it shows the prompt for more balls.
        if (Input.touchCount == 1) {
                
        if (Input.GetTouch(0).phase == TouchPhase.Began) {
            Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
            RaycastHit hit = new RaycastHit();

            hitSomething = Physics.Raycast(ray, out hit);

            if (hitSomething) {
                if (colliderGo == hit.transform.gameObject && pokeballCount > 0) {
                    pokeball.SetActive(true);
                }
                else if (colliderGo == hit.transform.gameObject && pokeballCount <= 0) {
                    morePocketBall.enabled = true;
                }
            }
        }
    }
        
        // A second raycast on the same touch arms the ball when the touch lands on the ball
        // itself; PocketBall then reads the swipe.
        if (Input.touchCount == 1) {
            
        if (Input.GetTouch(0).phase == TouchPhase.Began) {
            Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
            RaycastHit hit = new RaycastHit();

            hitSomething = Physics.Raycast(ray, out hit);

            if (hitSomething) {
                if (pokeball == hit.transform.gameObject) {
                    pokeball.GetComponent<PocketBall>().ready = true;
                }
            }           
        }
    }

		// At zero the count turns red. A negative count is clamped to 0, and any positive count
		// hides the more-balls prompt and restores white text.
		pocketBall.text = "X " + pokeballCount.ToString();
		if (pokeballCount == 0) {
			pocketBall.color = new Color(1, 0, 0, 1);
		} else if (pokeballCount < 0) {
			pokeballCount = 0;
		} else {
			morePocketBall.enabled = false;
			pocketBall.color = new Color(1, 1, 1, 1);
		}
		// During PocketBall's 2.5 s catch sequence, the ball is pinned at the hit point. The
		// creature moves toward it at 2 units/s and shrinks by 0.01 per frame, from 0.2 to below
		// zero in roughly 20 frames, and is then hidden.
		if (inAnim) {
			pokeball.transform.position = pokeball.GetComponent<PocketBall>().pokePos;

			if (go.transform.localScale.x >= 0f) {
				go.transform.position = Vector3.MoveTowards (go.transform.position, pokeball.GetComponent<PocketBall> ().pokePos, 2 * Time.deltaTime);
				go.transform.localScale -= new Vector3 (0.01f, 0.01f, 0.01f);
			} else {
				go.SetActive (false);
			}
		}

        // The incubator count is clamped at 0 here, after YesPanelEggs has decremented it.
        incubatorText.text = "X " + totalIncubator;
        if (totalIncubator <= 0) {
            totalIncubator = 0;
            incubatorText.color = new Color(1, 0, 0, 1);
        } else {
            incubatorText.color = new Color(1, 1, 1, 1);
        }

		// While any panel is open, the menu audio source is disabled and the banner is shown.
		if (inHelp || inPokedinos || inEggs || inSpecials || inShop || inMenu) {
			menuPokedinos.GetComponent<AudioSource> ().enabled = false;
			banner.SetActive (true);
		}
		else {
			menuPokedinos.GetComponent<AudioSource> ().enabled = true;
			banner.SetActive (false);
		}


		// An interstitial is shown after every 120 s of accumulated frame time, and separately
		// after every 8 counted taps.
		timeAds += Time.deltaTime;
        if (timeAds >= 120f) {
			EasyGoogleMobileAds.GetInterstitialManager ().ShowInterstitial ();
            timeAds = 0;
        }
        
		if (touchCountAds >= 8) {
			EasyGoogleMobileAds.GetInterstitialManager ().ShowInterstitial ();
			touchCountAds = 0;
		}
		
		


		// The text counts down the videos still needed; at videoCount 3, VideoIncubator has
		// already reset the count to 0.
		if (videoCount == 0) {
			videoIncubatorText.text = "Watch 3 videos to win 1 Incubator";
		} 
		if (videoCount == 1) {
			videoIncubatorText.text = "Watch 2 videos more to win 1 Incubator";
		} 
		if (videoCount == 2) {
			videoIncubatorText.text = "Watch 1 video more to win 1 Incubator";
		}
       
	}

    /// <summary>
    /// Each caught id swaps its Pokedex button to the creature's sprite at full white and hides the
    /// button's text label. The id indexes buttons and dinos alike, so both arrays must line up.
    /// </summary>
    private void DinosCatched() {
        unlocked = PlayerPrefs.GetString("DinosUnlocked");
        listDinos = unlocked.Split(separator);

        for (int i = 1; i < listDinos.Length; i++) {
            int index = int.Parse(listDinos[i]);
            buttons[index].GetComponent<Image>().sprite = dinos[index];
            buttons[index].GetComponentInChildren<Text>().enabled = false;
            buttons[index].GetComponent<Image>().color = new Color(1, 1, 1, 1);
        }
    }

	/// <summary>
	/// PocketBall calls this after the capture animation. It sets a 10–40 s countdown for the next
	/// creature, hides the creature and the ball, and saves the catch.
	/// </summary>
	public void Catched(){
		bool yaEsta = false;
		timeCreate = Random.Range (10f, 40f);
		changeMsj = timeCreate / 3;
		go.SetActive (false);
		consola.text = ("Catched!");
		// The id is appended even when it is already caught, so the saved list can repeat ids;
		// DinosCatched handles repeats because it only sets button visuals.
		unlocked = unlocked + "," + numberEnemy.ToString ();
        PlayerPrefs.SetString("DinosUnlocked", unlocked);
		PlayerPrefs.SetString ("TimeInGame", totalTimeGame);
        pokeball.SetActive(false);

        // listDinos still holds the list from the last DinosCatched call, which is before this
        // append. The check therefore tells whether this is a new creature, which earns the button
        // badge and its info panel.
        for (int i = 1; i < listDinos.Length; i++) {
            if (numberEnemy == int.Parse(listDinos[i])) {
                yaEsta = true;
            }
        }
        if (yaEsta == false){
            imageBtnPokedinos.SetActive(true);
			panelInfo[numberEnemy].SetActive (true);
			posiciono ();
        }
        else {
            posiciono();
        }
        DinosCatched ();
        


    }

	/// <summary>
	/// Places the creature at x in [-10, 10] and z in [-7, -5], facing back toward this object,
	/// then resets its scale, picks its texture and restarts the countdown.
	/// </summary>
	public void posiciono(){
		go.transform.position = new Vector3 (Random.Range (-10f, 10f), 0, Random.Range (-7f, -5f));

		// LookRotation gives the yaw from this object toward the creature; adding 180 turns the
		// creature to face this object.
		Vector3 vectorDif = go.transform.position - transform.position;
		Quaternion lookAtRotation = Quaternion.LookRotation (vectorDif);

		go.transform.eulerAngles = new Vector3 (go.transform.eulerAngles.x, 180 + lookAtRotation.eulerAngles.y, go.transform.eulerAngles.z);

		go.transform.localScale = new Vector3 (0.2f, 0.2f, 0.2f);

		// The int overload of Random.Range excludes its maximum, so the last sprite in dinos is
		// chosen only when the maximum is dinos.Length.
		numberEnemy = Random.Range (0, dinos.Length);

		go.GetComponent<MeshRenderer> ().material.mainTexture = dinos [numberEnemy].texture;

		timeCount = true;
	}

    /// <summary>
    /// Appends without a duplicate check, then reloads the list from PlayerPrefs so the special
    /// buttons update immediately.
    /// </summary>
    public void SpecialsSave(int n) {
        specials = specials + "," + n.ToString();
        PlayerPrefs.SetString("Specials", specials);
        SpecialsCatched();
    }

    /// <summary>
    /// Each saved special id lights up and enables the special button with that index.
    /// </summary>
    private void SpecialsCatched() {
        specials = PlayerPrefs.GetString("Specials");
        listSpecials = specials.Split(separator);

        for (int i = 1; i < listSpecials.Length; i++) {
            int index = int.Parse(listSpecials[i]);
            buttonsSpecials[index].GetComponent<Image>().color = new Color(1, 1, 1, 1);
            buttonsSpecials[index].interactable = true;
        }
    }

	/// <summary>
	/// Uses the same spawn area as posiciono, but the gift keeps the yaw pointing away from this
	/// object (no 180 added).
	/// </summary>
	public void GiftPos(){
		gift.transform.position = new Vector3 (Random.Range (-10f, 10f), 0, Random.Range (-7f, -5f));

		Vector3 vectorDif = gift.transform.position - transform.position;
		Quaternion lookAtRotation = Quaternion.LookRotation (vectorDif);

		gift.transform.eulerAngles = new Vector3 (gift.transform.eulerAngles.x, 0 + lookAtRotation.eulerAngles.y, gift.transform.eulerAngles.z);


	}
  
	/// <summary>
	/// Each saved egg id lights up and enables the egg button with that index.
	/// </summary>
	private void GiftedEggs(){
		eggs = PlayerPrefs.GetString ("Eggs");
		listEggs = eggs.Split (separator);

		for (int i = 1; i < listEggs.Length; i++) {
			int index = int.Parse (listEggs [i]);
			buttonsEggs [index].GetComponent<Image> ().color = new Color (1, 1, 1, 1);
			buttonsEggs [index].interactable = true;
		}
	}

	/// <summary>
	/// Unlike Catched, this skips an egg that is already owned, so the saved egg list stays free of
	/// repeats. The button badge shows only for a new egg.
	/// </summary>
	public void EggCatch(int n){
		bool yaEsta = false;

		listEggs = eggs.Split (separator);
		for (int i = 1; i < listEggs.Length; i++) {
			if(n == int.Parse(listEggs[i])){
				yaEsta = true;
			}
		}
		if (yaEsta == false) {
			eggs = eggs + "," + n.ToString ();
			PlayerPrefs.SetString ("Eggs", eggs);
			buttonsEggs [n].GetComponent<Image> ().color = new Color (1, 1, 1, 1);
			buttonsEggs [n].interactable = true;
			imageBtnEggs.SetActive (true);
		}
	}

    /// <summary>
    /// Eggs already placed in incubators get their incubator image shown and their button shrunk to
    /// 70x70, matching what YesPanelEggs does when an egg is placed.
    /// </summary>
    private void IncubatorEggs(){
		inIncubator = PlayerPrefs.GetString ("InIncubators");
		listIncubator = inIncubator.Split (separator);

		for (int i = 1; i < listIncubator.Length; i++) {
			int index = int.Parse (listIncubator [i]);
			incubatorImage [index].SetActive (true);
			buttonsEggs [index].GetComponent<Image> ().color = new Color (1, 1, 1, 1);
			buttonsEggs [index].image.rectTransform.sizeDelta = new Vector2 (70, 70);
		}
	}

	public void Help(bool helpOn){
        inGame.GetComponent<AudioSource>().Play();
        inHelp = helpOn;
	}

	public void Menu(bool menuOn){
        inGame.GetComponent<AudioSource>().Play();
        inMenu = menuOn;
	}

	public void Pokedinos(bool pokedinosOn){
        inGame.GetComponent<AudioSource>().Play();
        inPokedinos = pokedinosOn;
        if (inPokedinos) {
            imageBtnPokedinos.SetActive(false);
        }
		touchCountAds = touchCountAds + 1;
    }

	public void CloseInfo(int n){
        inGame.GetComponent<AudioSource>().Play();
        panelInfo[n].SetActive (false);
		touchCountAds = touchCountAds + 1;
    }

	/// <summary>
	/// Opens the info panel only for creatures in listDinos, so tapping an uncaught entry does
	/// nothing but count the tap.
	/// </summary>
	public void OpenInfo(int n){
        inGame.GetComponent<AudioSource>().Play();
        for (int i = 1; i < listDinos.Length; i++) {
            if (int.Parse(listDinos[i]) == n) {
                panelInfo[n].SetActive(true);
            }
		}
		touchCountAds = touchCountAds + 1;
    }

	public void Specials(bool specialsOn){
        inGame.GetComponent<AudioSource>().Play();
        inSpecials = specialsOn;
        if (inSpecials) {
            imageBtnSpecials.SetActive(false);
        }
		touchCountAds = touchCountAds + 1;
    }

	public void CloseInfoSpecials(int n){
        inGame.GetComponent<AudioSource>().Play();
        panelInfoSpecials[n].SetActive(false);
		touchCountAds = touchCountAds + 1;
    }

	public void OpenInfoSpecials(int n){
        inGame.GetComponent<AudioSource>().Play();
        for (int i = 1; i < listSpecials.Length; i++) {
            if (int.Parse(listSpecials[i]) == n) {
                panelInfoSpecials[n].SetActive(true);
            }
        }
		touchCountAds = touchCountAds + 1;
    }

	public void Eggs(bool eggsOn){
        inGame.GetComponent<AudioSource>().Play();
        inEggs = eggsOn;
        if (inEggs) {
            imageBtnEggs.SetActive(false);
        }
		touchCountAds = touchCountAds + 1;
    }

	/// <summary>
	/// If the egg button's sprite is entry n of incubatorControl.end, this shows the end panel with
	/// that sprite and the special n sprite, then disables the egg button. Otherwise, with at least
	/// one incubator, it stores n for YesPanelEggs and opens the confirm panel. With no incubators,
	/// only the tap is counted.
	/// </summary>
	public void OpenPanelEggs(int n){
        inGame.GetComponent<AudioSource>().Play();
        if (buttonsEggs[n].GetComponent<Image>().sprite == incubatorControl.end[n]) {
            imagePanelEndEgg.GetComponent<Image>().sprite = buttonsEggs[n].GetComponent<Image>().sprite;
            imagePanelEndDino.GetComponent<Image>().sprite = buttonsSpecials[n].GetComponent<Image>().sprite;
            panelEndIncubator.SetActive(true);
            buttonsEggs[n].interactable = false;
        }
        else if (totalIncubator >= 1) {
            eggsSelected = n;
            imagePanelEggs.GetComponent<Image>().sprite = buttonsEggs[eggsSelected].image.sprite;
            panelEggs.SetActive(true);
        }
		touchCountAds = touchCountAds + 1;
    }

    /// <summary>
    /// Depends on eggsSelected set by OpenPanelEggs. It marks that egg as incubated, saves the list
    /// and spends one incubator.
    /// </summary>
    public void YesPanelEggs() {
        inGame.GetComponent<AudioSource>().Play();
        buttonsEggs[eggsSelected].image.rectTransform.sizeDelta = new Vector2(70, 70);
        incubatorImage[eggsSelected].SetActive(true);
        inIncubator = inIncubator + "," + eggsSelected.ToString();
        PlayerPrefs.SetString("InIncubators", inIncubator);
        panelEggs.SetActive(false);
        totalIncubator--;
		PlayerPrefs.SetInt ("TotalIncubator", totalIncubator);
		touchCountAds = touchCountAds + 1;
        }

    public void ClosePanelEggs() {
        inGame.GetComponent<AudioSource>().Play();
        panelEggs.SetActive(false);
		touchCountAds = touchCountAds +1;
    }

    public void ClosePanelEndIncubator() {
        inGame.GetComponent<AudioSource>().Play();
        inGame.GetComponent<AudioSource>().Play();
        panelEndIncubator.SetActive(false);
		touchCountAds = touchCountAds + 1;
        }

    /// <summary>
    /// Opening the shop fetches an incentivized video, so the availability checks in VideoBalls and
    /// VideoIncubator can succeed.
    /// </summary>
    public void Shop(bool shopOn) {
        inGame.GetComponent<AudioSource>().Play();
        inShop = shopOn;
        if (shopOn) {
            HZIncentivizedAd.Fetch();
        }
		touchCountAds = touchCountAds + 1;
    }

    /// <summary>
    /// When a video is available, this adds 5 balls and saves them in the same call that starts the
    /// video. Otherwise it opens the retry panel.
    /// </summary>
    public void VideoBalls(){
        inGame.GetComponent<AudioSource>().Play();

		if (HZIncentivizedAd.IsAvailable()) {
			HZIncentivizedAd.Show ();
			pokeballCount = pokeballCount + 5;
			PlayerPrefs.SetInt ("PocketBall", pokeballCount);
		} else {
			videoReward.SetActive (true);
			videoText.text = "Video not available. Retry?";
		}
	}

	public void VideoNo(){
        inGame.GetComponent<AudioSource>().Play();

		videoReward.SetActive (false);

		touchCountAds = touchCountAds + 1;
    }

	/// <summary>
	/// Each available video counts once; the third one grants an incubator, saves the count and
	/// resets the counter.
	/// </summary>
	public void VideoIncubator(){
        inGame.GetComponent<AudioSource>().Play();

		if (HZIncentivizedAd.IsAvailable()) {

			HZIncentivizedAd.Show ();
			videoCount++;
			if (videoCount >= 3) {
				totalIncubator = totalIncubator + 1;
				PlayerPrefs.SetInt ("TotalIncubator", totalIncubator);
				videoCount = 0;
			}

		} else {
			videoReward.SetActive (true);
			videoText.text = "Video not available. Retry?";
		}
	}
}
