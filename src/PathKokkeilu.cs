/*
 * Moves ship through PathParent's children in child order once startPath has set running, easing
 * its heading toward the current point, holding a fixed roll, and advancing to the next child on
 * arrival until the last one.
 */
using UnityEngine;

public class PathKokkeilu : MonoBehaviour
{
    public Transform ship;
    public float speed = 30;
    public Transform PathParent;
    private Transform targetPoint;
    private int selectedPoint;
    public float zRotation = -15f;

    void Start() 
    {
        targetPoint = PathParent.GetChild(selectedPoint);
    }

    void Update()
    {
        if (!running)
            return;
        float currentStep = speed * Time.deltaTime;

        // On the last point there is no direction left, so the ship keeps its heading.
        Quaternion _lookRotation = ship.position == targetPoint.position ? ship.rotation : Quaternion.LookRotation(
            (targetPoint.position - ship.position),
            Vector3.up
        );

        // A factor of Time.deltaTime * 2 turns only part of the remaining angle each frame, so the
        // heading eases in rather than snapping.
        Vector3 _rotation = Quaternion.Slerp(
            ship.rotation, 
            _lookRotation,
            Time.deltaTime * 2f
        ).eulerAngles; 
        // Roll is overwritten every frame, so only pitch and yaw follow the path.
        _rotation.z = zRotation;
        ship.rotation = Quaternion.Euler(_rotation);

        ship.position = Vector3.MoveTowards(
            ship.position,
            targetPoint.position,
            currentStep
        );

        // Exact equality works because MoveTowards lands on the target once a step covers the
        // remaining distance; at speed 30 and deltaTime 0.02 a step is 0.6 units.
        if (ship.position == targetPoint.position && (selectedPoint+1) < PathParent.childCount)
        {
            selectedPoint ++;
            targetPoint = PathParent.GetChild(selectedPoint);
        }
    }
    private bool running;

    public void startPath() 
    {
        running = true;
    }
}
