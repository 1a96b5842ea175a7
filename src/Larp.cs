/*
 * Scales the object from one toward scale, following curve evaluated at the seconds since it began
 * updating. Time keeps rising, so the curve's wrap mode governs later values.
 */
using UnityEngine;

public class Larp : MonoBehaviour
{
    private static Larp instance;

    [SerializeField] Vector3 scale;
    [SerializeField] AnimationCurve curve;
    float time;

    private void Awake()
    {
        instance = this;
    }

    public static Larp Instance()
    {
        return instance;
    }

    private void Update()
    {
        time += Time.deltaTime;
        transform.localScale = Vector3.Lerp(Vector3.one, scale, curve.Evaluate(time));                      
    }
}
