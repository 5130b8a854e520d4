/*
 * Handles the thrown ball. Once ManagerGame arms it with ready, an upward swipe spends a ball and
 * FixedUpdate launches it with an impulse scaled by the swipe and the distance to the target.
 * Triggers then either return the ball to its rest pose or start the capture sequence, which pins
 * the ball, sets inAnim on ManagerGame, and after 2.5 s calls ManagerGame.Catched.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class PocketBall : MonoBehaviour {

    private float timeTouch;

    public bool directionChosen;
    private bool inTimeTouch;
    public bool ready;
    private bool rotateNow;

    private Rigidbody rb;

    public Transform PokeballPos;
    public Transform enemy;

    public GameObject boom;

    public Text consola;

    private Vector2 startPos;
    private Vector2 direction;
    public Vector3 pokePos;

    private ManagerGame managerGame;

	void Start () {
        rb = gameObject.GetComponent<Rigidbody>();
        rb.useGravity = false;
        directionChosen = false;
        managerGame = GameObject.FindGameObjectWithTag("Code").GetComponent<ManagerGame>();
        inTimeTouch = false;
        ready = false;
    }

    // Update is called once per frame
    void Update () {
        if (ready == true){
            if ((Input.touchCount > 0)) {
                    Touch touch = Input.GetTouch(0);

                    switch (touch.phase)
                    {

                        case TouchPhase.Began:
                        directionChosen = false;
                        startPos = touch.position;
                        direction = Vector2.zero;
                        timeTouch = 0;
                        inTimeTouch = true;
                        break;

                        case TouchPhase.Moved:
                        direction = touch.position - startPos;
                        break;

                        case TouchPhase.Ended:
                        // A throw needs the touch held at least 0.2 s and an upward swipe of at
                        // least 200 pixels. For example, a swipe from (500,300) to (520,650) held
                        // 0.3 s gives direction (20,350) and throws.
                        if (timeTouch >= 0.20f && direction.y >= 200f) {
                            inTimeTouch = false;
                            directionChosen = true;
                            managerGame.pokeballCount = managerGame.pokeballCount - 1;
                            PlayerPrefs.SetInt("PocketBall", managerGame.pokeballCount);
                            ready = false;
                        }
                        break;
                           
                    }
            } 
        }

        // The Jump button also launches, using the last recorded direction without spending a
        // ball.
        if ((Input.GetButtonDown("Jump"))) {
            directionChosen = true;
        }          

        if (inTimeTouch) {
            timeTouch += Time.deltaTime;
        }
    }

    void FixedUpdate() {
        if (directionChosen) {
            rb.useGravity = true;
            rb.isKinematic = false;
            // The impulse is (x·0.01, y·0.02, z-distance·2.5) in local space. For direction
            // (20,350) and a target 6 units away, this gives (0.2, 7, 15). directionChosen is
            // cleared so the impulse is applied once.
            rb.AddRelativeForce(direction.x * 0.01f, direction.y * 0.02f, Mathf.Abs(gameObject.transform.position.z - enemy.transform.position.z) * 2.5f, ForceMode.Impulse);
            directionChosen = false;
            rotateNow = true;

        }

    }

    /// <summary>
    /// Reaching the camera trigger resets the ball to its rest pose; when no balls remain, it also
    /// shows the prompt and hides the ball.
    /// </summary>
    void OnTriggerEnter(Collider col) {
        if (col.gameObject.CompareTag("MainCamera")) {
            rb.useGravity = false;
            rb.isKinematic = true;
            rotateNow = false;
            if (managerGame.pokeballCount > 0) {
                gameObject.transform.position = PokeballPos.position;
                gameObject.transform.rotation = PokeballPos.rotation;
            }else {
                managerGame.morePocketBall.enabled = true;
                gameObject.transform.position = PokeballPos.position;
                gameObject.transform.rotation = PokeballPos.rotation;
                gameObject.SetActive(false);
            }

        }
        // On a hit, the ball freezes and records pokePos, which ManagerGame uses to pin it and
        // pull the creature in.
        if (col.gameObject.CompareTag("EnemyCollider")) {
            pokePos = gameObject.transform.position;
            rb.useGravity = false;
            rb.isKinematic = true;
            rotateNow = false;
            gameObject.transform.rotation = PokeballPos.rotation;
            StartCoroutine( Catched());
        }
        
    }

    IEnumerator Catched() {
        GameObject clonar = Instantiate(boom, gameObject.transform.position, Quaternion.identity);
        gameObject.GetComponent<AudioSource>().Play();
        managerGame.inAnim = true;
        yield return new WaitForSeconds(2.5f);
        managerGame.Catched();
        managerGame.inAnim = false;
        Destroy(clonar.gameObject);
        gameObject.transform.position = PokeballPos.position;
        gameObject.transform.rotation = PokeballPos.rotation;
        yield return 0;
    }
}
