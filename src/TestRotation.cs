/*
 * Each frame sets C's rotation to the one that turns the direction of A's position into that of
 * B's position, both measured from the world origin. It draws those vectors and C's world and
 * local up axes for comparison.
 */
using UnityEngine;

public class TestRotation : MonoBehaviour
{
    public Transform A;
    public Transform B;
    public Transform C;

    private Quaternion q1 = Quaternion.identity;

    void Start()
    {
    }

    void Update()
    {
        q1.SetFromToRotation(A.position, B.position);
        C.rotation = q1;

        Debug.DrawLine(Vector3.zero, A.position, Color.red);
        Debug.DrawLine(Vector3.zero, B.position, Color.green);
        Debug.DrawLine(C.position, C.position + new Vector3(0, 10, 0), Color.black);
        Debug.DrawLine(C.position, C.TransformPoint(Vector3.up * 15), Color.yellow);
    }
}
