/*
 * Moves the camera smoothly toward the target's height and shakes it when the ball reports a hit.
 * The ball's event only sets a flag, and Update turns that flag into one shake coroutine.
 * Coroutines resume after Update, so the shake's offset overrides TargetFollow each frame. When
 * the shake ends, the camera returns to where the shake began.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    private static CameraFollow instance;
    bool isStartcamShake;

    [SerializeField] float shakeDuration;
    [SerializeField] private AnimationCurve shakeCurve;

    private float smoothTime = 0.2f;
    [SerializeField] private AnimationCurve smoothTimeCurve;
    [SerializeField] Transform target;

    Vector2 velocity = Vector2.zero;

    private void Awake()
    {
        instance = this;
    }

    public static CameraFollow Instance()
    {
        return instance;
    }
    void Start()
    {
        // Subscribing in Start relies on Ball's Awake having already set its static instance.
        Ball.Instance().onCamShake += CameraFollow_onCamShake;
    }

    private void CameraFollow_onCamShake()
    {
        isStartcamShake = true;
    }

    void Update()
    {
        TargetFollow();

        if(isStartcamShake)
        {
            isStartcamShake = false; 
            StartCoroutine(CamShake());
        }
    }

    private void TargetFollow()
    {
        // The horizontal goal is the camera's own x clamped to -3..3, so the camera follows the
        // target only vertically.
        float clampX = Mathf.Clamp(transform.position.x, -3f, 3f);

        Vector2 target = new Vector2(clampX, this.target.position.y);
        transform.position = Vector2.SmoothDamp(transform.position, target, ref velocity, smoothTimeCurve.Evaluate(smoothTime));
    }

    private IEnumerator CamShake()
    {
        Vector3 startPosition = transform.position;
        float elapsedTime = 0f;

        while (elapsedTime < shakeDuration)
        {
            elapsedTime += Time.deltaTime;
            float strength = shakeCurve.Evaluate(elapsedTime / shakeDuration);
            transform.position = startPosition + (Vector3)Random.insideUnitCircle * strength;
            yield return null;
        }

        transform.position = startPosition;
    }
}
