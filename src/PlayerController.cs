/*
 * Drives a tap-to-rise character: each tap not over UI sets an upward velocity, and the Animator
 * gets the vertical speed and a colour index. Update runs two timers down: doubleTimes flashes the
 * score panel and then clears the GameController's double flag, and invisibleTimes drives blinking
 * in its last 2 s. Pickups and Dash set these timers, toggle child 0 (the shield visual) and child
 * 1, and start coroutines that take away and later restore gravity and control. Layer 8 collisions
 * and Border triggers end in PlayerOver, which either spends the shield or hands the death to the
 * GameController.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class PlayerController : MonoBehaviour {
    /// <summary>
    /// Upward speed added on each tap; Initialize sets it to 9.
    /// </summary>
    float vSpeed;

    [SerializeField]
    string m_Color;
    public string M_Color => m_Color;
    /// <summary>
    /// Indexed by colorInt on the normal colour path; Random.Range(0, 4) in Initialize stays within
    /// these four entries.
    /// </summary>
    private string[] colors = new string[] { "Green", "Red", "Yellow", "Blue" };
    /// <summary>
    /// Colour index written to the animator by SetColor; pickups and Dash write 4 straight to the
    /// animator and leave this field unchanged.
    /// </summary>
    private float colorInt = 1;
    public ENUM_CHARACTER character;

    Rigidbody2D rbody2d;
    Animator ani;
    GameController gc;
    UiController uc;
    CameraFlw cf;
    SpriteRenderer m_SpriteRenderer;
    public GameObject hitPrefab;
    GameObject hitInstance;

    public bool hasReborn;

    public bool canControl = true;

    public bool finshedDash;

    /// <summary>
    /// Seconds between score panel flashes during double.
    /// </summary>
    float doubleInterval = 0.3f;

    /// <summary>
    /// Rise speed used by both AutoUp and Dashing.
    /// </summary>
    float autoUpSpeed = 20;

    /// <summary>
    /// Seconds of invisibility a dash lasts.
    /// </summary>
    float dashTime = 5;

    bool haveShield;

    bool isDoubleTwinkle;

    bool isAutoUp;

    bool isDashing;

    /// <summary>
    /// Length of the final blink window of any invisibility, and the invisibility a shield save or
    /// Reborn grants.
    /// </summary>
    public const float invisibleTwinkleTime = 2;

    /// <summary>
    /// doubleTimes holds the double seconds left; doubleTimeToken is the next threshold at which
    /// the panel toggles, lowered by doubleInterval on each toggle.
    /// </summary>
    float doubleTimes;
    float doubleTimeToken;
    public float invisibleTimes;

    void Start() {
        Initialize();
    }

    void Update() {
        Controll();
        AniControl();

        if (doubleTimes > 0) {
            doubleTimes -= Time.deltaTime;
            // Example: GetDoubleProp sets 15 and 14.7; once doubleTimes falls below 14.7 the panel
            // toggles and the token drops to 14.4, so it flips about every 0.3 s.
            if (doubleTimes < doubleTimeToken && doubleTimes > 0) {
                doubleTimeToken -= doubleInterval;
                uc.DoubleTwinkle(isDoubleTwinkle);
                isDoubleTwinkle = !isDoubleTwinkle;
            }
            // When time runs out the panel is left visible and the controller's double flag is
            // cleared.
            if (doubleTimes <= 0) {
                doubleTimes = 0;
                uc.DoubleTwinkle(true);
                gc.isInDouble = false;
            }
        }

        if (invisibleTimes > 0) {
            invisibleTimes -= Time.deltaTime;

            // Blinking starts only once the 2 s window is reached, and not while a dash is
            // running.
            if (invisibleTimes <= invisibleTwinkleTime) {
                if (!isDashing) {
                    StartCoroutine(Twinkle());
                }
            }
        }

        #region Test

        // F1 and F2 grant a 5 s sandy pickup and a shield directly.
        if (Input.GetKeyDown(KeyCode.F1)) {
            GetSandyProp(5);
        }
        if (Input.GetKeyDown(KeyCode.F2)) {
            GetShieldProp();
        }
        #endregion
    }
    void Initialize() {
        m_SpriteRenderer = GetComponent<SpriteRenderer>();
        cf = Camera.main.GetComponent<CameraFlw>();
        gc = GameObject.Find("GameController").GetComponent<GameController>();
        uc = GameObject.Find("Canvas").GetComponent<UiController>();
        vSpeed = 9.0f;
        rbody2d = GetComponent<Rigidbody2D>();
        ani = GetComponent<Animator>();
        ChangeMyColor(Random.Range(0, 4));
    }

    void Controll() {
        // A touch is checked by its finger id; a mouse click with no touch by the mouse's, -1.
        if (Input.GetMouseButtonDown(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began)) {
            // Taps do nothing while control is off: after a death, during AutoUp or Dash, and for
            // 0.2 s after a shield save.
            if (canControl) {
                if (EventSystem.current.IsPointerOverGameObject(Input.touchCount > 0 ? Input.GetTouch(0).fingerId : -1)) {
                    return;
                }

                // If physics is off, the first tap switches it on.
                if (!rbody2d.simulated) {

                    rbody2d.simulated = true;
                }
                gc.PlayAudioSound(0);
                // Keeps upward momentum but discards any fall: y velocity is floored at 0, vSpeed
                // is added, then the result is capped at 12. Example: falling at -4 gives 0 + 9 =
                // 9; rising at 5 gives 14, capped to 12.
                float tempVelocity = Mathf.Clamp(rbody2d.velocity.y, 0, rbody2d.velocity.y) + vSpeed;
                tempVelocity = Mathf.Clamp(tempVelocity, tempVelocity, 12);
                rbody2d.velocity = new Vector2(0, tempVelocity);
            }
        }
    }

    void AniControl() {
        ani.SetFloat("vSpeed", rbody2d.velocity.y);
    }

    void SetColor() {
        ani.SetFloat("colorInt", colorInt);
    }

    /// <summary>
    /// While invisible, only the stored index and the visible variant's colour change; m_Color and
    /// the GameController's circle stay as they were until Twinkle calls this again with colorInt
    /// after invisibility ends. The pirate's animator colour is set only inside the blink window.
    /// </summary>
    public void ChangeMyColor(float colorNum) {
        if (invisibleTimes > 0) {
            colorInt = colorNum;
            if (character == ENUM_CHARACTER.PIRATE) {
                transform.GetChild(1).GetComponent<PirateSprite>().SetColorSp((int)colorInt);
                if (invisibleTimes < invisibleTwinkleTime) {
                    SetColor();
                }
            }
            else if(character == ENUM_CHARACTER.WARRIOR || character == ENUM_CHARACTER.NINJA) {
                ani.SetFloat("colorNum", colorInt);
            }
            return;
        }

        colorInt = colorNum;
        // colorNum has to lie in 0 to 3; the cast truncates, and an index outside that range
        // throws.
        m_Color = colors[(int)colorInt];
        SetColor();
        gc.ChangeCircle();
    }

    void OnCollisionEnter2D(Collision2D c) {
        // Layer 8 contacts end the run through PlayerOver with a small downward speed; with a
        // shield, the circle rotation call and hit effect are skipped and PlayerOver spends the
        // shield.
        if (c.collider.gameObject.layer == 8) {
            if (!haveShield) {
                gc.SetCircleRot(false);
                if (hitInstance != null)//碰单块出现多个hit预设件
                    return;
                // The effect is destroyed after 0.9 s; only then can a new contact spawn another
                // one.
                hitInstance = Instantiate(hitPrefab, c.contacts[0].point, Quaternion.identity);
                Destroy(hitInstance, 0.9f);
            }
            PlayerOver(true, -0.5f);

        }
    }

    void OnTriggerEnter2D(Collider2D c) {
        if (c.tag == "Border") {
            // A Border trigger always ends the run, with an upward speed of 9 and no shield save.
            PlayerOver(false, 9);
        }
    }

    /// <summary>
    /// A shield saves the player only when canSave is true. An obstacle hit can be saved, the
    /// border cannot. The shield gives 2 s of invisibility and returns control after 0.2 s. A death
    /// switches gravity off only before the first reborn; a save leaves it as it was.
    /// </summary>
    public void PlayerOver(bool canSave, float ySpeed) {
        rbody2d.velocity = new Vector2(0, ySpeed);
        // Zeroing invisibility also ends Twinkle's loop and releases Dashing's wait, and Dashing
        // then calls PlayerOver again with -5.
        invisibleTimes = 0;
        gc.RemoveCircleCol();
        canControl = false;
        // The shield visual is hidden whether the shield saves or not.
        transform.GetChild(0).gameObject.SetActive(false);
        if (haveShield && canSave) {
            cf.Shake();
            // Setting exactly the blink window makes Update start blinking at once;
            // LaterController is invoked by name after 0.2 s to give control back.
            invisibleTimes = invisibleTwinkleTime;
            haveShield = false;
            Invoke("LaterController", 0.2f);
            return;
        }

        cf.ShortShake();
        if (!hasReborn) {
            rbody2d.gravityScale = 0;
        }

        // As a trigger, the collider no longer collides, so the body passes through obstacles
        // after death.
        GetComponent<Collider2D>().isTrigger = true;
        gc.GameJudge();
    }

    void LaterController() {
        canControl = true;
    }

    public void TimeOver() {
        // Any call while control is off does nothing, so it cannot end the game twice.
        if (!canControl) {
            return;
        }

        canControl = false;
        rbody2d.velocity = new Vector2(0, -3);
        // Removing the collider before the 0.5 s delayed destroy stops further hits and Border
        // triggers.
        Destroy(GetComponent<Collider2D>());
        Destroy(gameObject, 0.5f);
        gc.PlayAudioSound(2);
        gc.GameOver();
    }


    public void GetDoubleProp() {
        // 15 s of double, with the first flash due at 14.7 s.
        doubleTimes = 15;
        doubleTimeToken = doubleTimes - doubleInterval;
        gc.isInDouble = true;
        gc.PlayAudioSound(9);
    }

    public void GetShieldProp() {
        // Ignored without sound while dashing; an existing shield still plays the sound but is not
        // stacked.
        if (isDashing) {
            return;
        }
        gc.PlayAudioSound(9);
        if (haveShield) {
            return;
        }
        haveShield = true;
        transform.GetChild(0).gameObject.SetActive(true);
    }

    /// <summary>
    /// Sets invisibility to _times seconds even while dashing, which replaces whatever dash time
    /// was left.
    /// </summary>
    public void GetSandyProp(int _times) {
        invisibleTimes = _times;
        gc.PlayAudioSound(9);
        gc.RemoveCircleCol();

        if (isDashing) {
            return;
        }

        if (!gc.GetAudioSource(5).isPlaying) {
            gc.PlayAudioSound(5);
        }
        // colorInt is overwritten with 4, so the real index moves to colorNum; SetColor in AutoUp
        // or Twinkle restores it later.
        ani.SetFloat("colorInt", 4);
        ani.SetFloat("colorNum", colorInt);
        // NOMOUTH and SHEEP get only the timer and animator change. If child 1 is already active,
        // a running rise is not restarted, but the timer has already been refreshed.
        if (character != ENUM_CHARACTER.NOMOUTH && character != ENUM_CHARACTER.SHEEP) {
            if (transform.GetChild(1).gameObject.activeInHierarchy) {
                return;
            }
            if (character == ENUM_CHARACTER.PIRATE) {
                // Control stays off until AutoUp reaches the 2 s window.
                canControl = false;
                StartCoroutine(AutoUp());
                Transform candy = transform.GetChild(1);
                candy.gameObject.SetActive(true);
                candy.GetComponent<PirateSprite>().SetColorSp((int)colorInt);
            }
            else if(character == ENUM_CHARACTER.NINJA || character == ENUM_CHARACTER.WARRIOR || character == ENUM_CHARACTER.PANDA) {
                Debug.Log(character);
                canControl = false;
                StartCoroutine(AutoUp());
                Transform candy = transform.GetChild(1);
                candy.gameObject.SetActive(true);
            }
        }
    }


    /// <summary>
    /// Returns true only when neither invisibility nor a shield protects the player; the check
    /// itself uses up a shield.
    /// </summary>
    public bool BeBomb() {
        if (invisibleTimes > 0) {
            return false;
        }
        if (haveShield) {
            haveShield = false;
            transform.GetChild(0).gameObject.SetActive(false);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Undoes what PlayerOver changed: physics, gravity 1.5, a solid collider and control.
    /// hasReborn keeps gravity on at any later death. A player more than 11 units below the camera
    /// is moved up: camera y 30 and player y 10 place it at (0, 19). It ends with the 2 s blinking
    /// invisibility.
    /// </summary>
    public void Reborn() {
        rbody2d.simulated = true;
        rbody2d.gravityScale = 1.5f;
        GetComponent<Collider2D>().isTrigger = false;
        hasReborn = true;
        canControl = true;
        if (Camera.main.transform.position.y - transform.position.y > 11) {
            transform.position = new Vector2(0, Camera.main.transform.position.y - 11);
        }
        invisibleTimes = invisibleTwinkleTime;
    }

    public void Dash() {
        // Stops any running Twinkle or AutoUp so they cannot restore gravity or control in the
        // middle of a dash; a blink stopped while the sprite is hidden shows it again.
        StopAllCoroutines();
        m_SpriteRenderer.enabled = true;
        canControl = false;
        finshedDash = true;
        isDashing = true;
        ani.SetFloat("colorInt", 4);
        // invisibleTimes doubles as the dash timer: Dashing waits for it to reach 0.
        invisibleTimes = dashTime;
        StartCoroutine(Dashing(dashTime));
        if (character == ENUM_CHARACTER.PIRATE) {
            Transform candy = transform.GetChild(1);
            candy.gameObject.SetActive(true);
            candy.GetComponent<PirateSprite>().SetColorSp((int)colorInt);
        }
        else if (character == ENUM_CHARACTER.NINJA || character == ENUM_CHARACTER.WARRIOR || character == ENUM_CHARACTER.PANDA) {
            Transform candy = transform.GetChild(1);
            candy.gameObject.SetActive(true);
            ani.SetFloat("colorNum", colorInt);
        }
    }

    /// <summary>
    /// Toggles the sprite every 0.1 s inside the blink window and leaves early if invisibility
    /// rises above 2 s. Once it reaches 0 outside a dash, it stops audio source 5 and reapplies
    /// colorInt through ChangeMyColor, which now takes the full colour path.
    /// </summary>
    IEnumerator Twinkle() {
        bool isShow = true;
        while (invisibleTimes > 0) {
            if (invisibleTimes > invisibleTwinkleTime) {
                break;
            }
            isShow = !isShow;
            m_SpriteRenderer.enabled = isShow;
            yield return new WaitForSeconds(0.1f);
        }
        m_SpriteRenderer.enabled = true;
        if (!isDashing && invisibleTimes <= 0) {
            gc.StopAudioSound(5);
            ChangeMyColor(colorInt);
        }
    }

    IEnumerator AutoUp() {
        rbody2d.velocity = new Vector2(0, autoUpSpeed);
        rbody2d.gravityScale = 0;

        // The auto-rise lasts until only the 2 s blink window is left. Then control and gravity
        // come back, unless PlayerOver cut the invisibility to 0.
        while (invisibleTimes > invisibleTwinkleTime) {
            yield return new WaitForEndOfFrame();
        }
        if (invisibleTimes > 0) {
            canControl = true;
            rbody2d.gravityScale = 1.5f;
        }
        // Child 1 is hidden and the animator colour restored whether or not control came back.
        transform.GetChild(1).gameObject.SetActive(false);
        SetColor();
    }

    /// <summary>
    /// Rises at autoUpSpeed with gravity off until invisibleTimes reaches 0. It then restores
    /// gravity, hides child 1 for the characters listed and restores the colour. The run ends
    /// through PlayerOver with no shield save.
    /// </summary>
    IEnumerator Dashing(float _time) {
        rbody2d.velocity = new Vector2(0, autoUpSpeed);
        rbody2d.gravityScale = 0;
        rbody2d.simulated = true;
        yield return new WaitUntil(() => {
            return invisibleTimes <= 0;
        });
        rbody2d.gravityScale = 1.5f;
        if (character == ENUM_CHARACTER.PIRATE || character == ENUM_CHARACTER.NINJA || character == ENUM_CHARACTER.WARRIOR || character == ENUM_CHARACTER.PANDA) {
            transform.GetChild(1).gameObject.SetActive(false);
        }
        SetColor();
        PlayerOver(false, -5);
    }
}
