/*
 * Moves the object on a circle of rotationRadius around rotationCenter, advancing angle by
 * angularSpeed radians per second. The position uses the angle from before this frame's step.
 */
using UnityEngine;

public class CircluarMotionBall : MonoBehaviour
{
    private static CircluarMotionBall instance;
    [SerializeField] Transform rotationCenter;
    [SerializeField] float rotationRadius = 2f;
    [SerializeField] float angularSpeed = 2f;

    float posX, posY, angle;

    private void Awake()
    {
        instance = this;
    }

    public static CircluarMotionBall Instance()
    {
        return instance;
    }
    void Update()
    {
        posX = rotationCenter.position.x + Mathf.Cos(angle) * rotationRadius;
        posY = rotationCenter.position.y + Mathf.Sin(angle) * rotationRadius;
        transform.position = new Vector2(posX, posY);
        angle = angle + Time.deltaTime * angularSpeed;
        // Wrapping keeps angle within 0 to 2π. At angularSpeed 2, a full turn takes about 3.14
        // seconds.
        if(angle >= 2 * Mathf.PI)
        {
            angle -= 2 * Mathf.PI;
        }
    }
}
