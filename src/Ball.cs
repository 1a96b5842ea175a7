/*
 * Runs the player ball as a two-state machine. Each frame it reads the first touch, checks for
 * overlap with the platform layer, and then either moves the ball or waits for a restart. In play
 * the ball rises at a fixed speed and steers by device tilt. A hit hides the ball, shows the
 * restart text and switches to idle. On the first frame of a hit it also raises onCamShake, plays
 * the death sound and spawns a pooled particle by tag.
 */
using UnityEngine;

public class Ball : MonoBehaviour
{
    private static Ball instance;

    [SerializeField] Transform startPosition;
    [SerializeField] LayerMask platformLayer;
    [SerializeField] Color ballColor;
    [SerializeField] float colisionRadius;
    [SerializeField] float horizontalSpeed = 20;
    [SerializeField] float verticalSpeed = 10;
    [SerializeField] GameObject playText, restartText;
    [SerializeField] string particleTag;

    AudioSource deadSoundSource;

    enum State
    {
        play,
        idle
    }

    /// <summary>
    /// isCamShake limits the shake, sound and particle to the first frame of each hit, because the
    /// hidden ball stays on the platform and overlaps it every idle frame until restart.
    /// </summary>
    bool deadCounterOnce, isCamShake;
    /// <summary>
    /// Remaining restart cooldown in seconds; it is set to deadCounterMax whenever play starts and
    /// only counts down while idle.
    /// </summary>
    float deadCounter;
    float deadCounterMax;
    Vector2 startPoint;
    TrailRenderer ballTrailRend;
    SpriteRenderer ballRend;
    Touch ballTouchInput;
    float horizontalDirection;
    State state;

    public event System.Action onCamShake;

    private void Awake()
    {
        instance = this;
    }

    public static Ball Instance()
    {
        return instance;
    }
    void Start()
    {
        startPoint = new Vector2(startPosition.position.x, startPosition.position.y);
        playText.SetActive(true);
        restartText.SetActive(false);
        ballTrailRend = GetComponent<TrailRenderer>();
        ballRend = GetComponent<SpriteRenderer>();
        deadSoundSource = GetComponent<AudioSource>();
        transform.position = startPoint;
        ballTrailRend.enabled = true;
        state = State.idle;
    }

    /// <summary>
    /// Order matters: the first tap forces play, the hit check can then push the ball back to idle in
    /// the same frame, and only then does the state logic run.
    /// </summary>
    void Update()
    {
        StartTouchInput();
        When_Ball_Is_Hitting_Any_Obsticle();
        BallStateSwitch();
    }

    private void BallStateSwitch()
    {
        switch (state)
        {
            case State.play:
                MovmentAndClamp();
                playText.SetActive(false);
                restartText.SetActive(false);
                break;
            case State.idle:

                // A restart needs a touch and an expired cooldown. With deadCounterMax at 0.5 and
                // 60 frames per second, about 30 idle frames pass after a hit before a new tap is
                // accepted.
                if (Input.touchCount > 0 && deadCounter <= 0)
                {
                    ballTouchInput = Input.GetTouch(0);

                    if (ballTouchInput.phase == TouchPhase.Began)
                    {
                        // Moving back to the start point before re-entering play means the next
                        // frame's overlap check runs at the start point rather than at the hit
                        // spot.
                        transform.position = startPoint;

                        if (transform.position.x == startPoint.x && transform.position.y == startPoint.y)
                        {
                            ballColor.a = 255;
                            ballRend.color = ballColor;
                            ballTrailRend.enabled = true;
                            deadCounter = deadCounterMax;
                            isCamShake = false;
                            state = State.play;
                        }
                    }
                }
                else
                {
                    deadCounter -= Time.deltaTime;
                }

                break;
        }
    }

    private void When_Ball_Is_Hitting_Any_Obsticle()
    {
        if (IsBallTouch())
        {
            if (!isCamShake)
            {
                if (onCamShake != null)
                {
                    onCamShake();
                }
                deadSoundSource.Play();
                ObjectPool.Instance().SpawnFromPool(particleTag, transform.localPosition, Quaternion.identity);
                isCamShake = true;
            }
            ballColor.a = 0;
            ballRend.color = ballColor;
            ballTrailRend.enabled = false;
            restartText.SetActive(true);
            state = State.idle;
        }
    }

    private void StartTouchInput()
    {
        if (Input.touchCount > 0)
        {
            ballTouchInput = Input.GetTouch(0);

            if (ballTouchInput.phase == TouchPhase.Began)
            {
                // The first tap sets the cooldown length, which never changes afterwards, and
                // starts play. Later taps restart through the cooldown in BallStateSwitch.
                if (!deadCounterOnce)
                {
                    deadCounterMax = 0.5f;
                    deadCounter = deadCounterMax;
                    deadCounterOnce = true;
                    state = State.play;
                }
            }
        }
    }

    private void MovmentAndClamp()
    {
        // With acceleration.x 0.5, horizontalSpeed 20 and a 0.016 s frame, the ball shifts 0.16
        // units sideways, and its x is then kept within -3 to 3.
        horizontalDirection = Input.acceleration.x * horizontalSpeed * Time.deltaTime;
        transform.Translate(Vector2.up * verticalSpeed * Time.deltaTime); //Up
        transform.position = new Vector2(Mathf.Clamp(transform.position.x + horizontalDirection, -3f, 3f), transform.position.y);
    }

    private bool IsBallTouch()
    {
        // OverlapCircle returns a collider on platformLayer within colisionRadius, or null, and
        // any collider found counts as a hit.
        if (Physics2D.OverlapCircle(transform.position, colisionRadius, platformLayer))
        {
            return true;
        }
        return false;
    }

}
