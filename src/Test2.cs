/*
 * Moves this object toward target in a coroutine along a curving path, stopping once within 0.5
 * units. Each step faces the target, turns so the local right axis points at it, and then tilts
 * about the local z axis. It then moves along that tilted right axis, with the step capped at the
 * remaining distance.
 */
using System.Collections;
using UnityEngine;

public class Test2 : MonoBehaviour
{
    public GameObject target;
    float distanceToTarget;
    public float speed = 0.1f;
    bool move = true;

    void Start()
    {
        distanceToTarget = Vector3.Distance(transform.position, target.transform.position);
        StartCoroutine(Shoot());
    }

    IEnumerator Shoot()
    {
        while (move)
        {
            Vector3 targetPos = target.transform.position;
            transform.LookAt(targetPos);
            transform.Rotate(Vector3.up, -90f);

            float newDist = Vector3.Distance(transform.position, targetPos);
            // The tilt shrinks with the distance: at half the starting distance it is 30 degrees,
            // and Min caps it at 60 if the target moves farther away.
            float angle = Mathf.Min(1, newDist / distanceToTarget) * 60;
            transform.Rotate(Vector3.back, -angle);
            if (newDist < 0.5f)
            {
                move = false;
            }

            transform.Translate(Vector3.right * Mathf.Min(speed * Time.deltaTime, newDist));
            yield return null;
        }
    }
}
