/*
 * Draws and animates a parabolic arc between this object and target. Start initializes JobCenter
 * with a main-thread Unity driver and a background thread driver. Update draws the straight line
 * and sampled arc points in the Scene view. Run tweens t from 0 to 1 over d seconds with ease e,
 * and each tween step places moveTarget on the arc. GetPoint lifts the straight lerp by maxH times
 * (1 - x squared), with x running from -1 to 1. The arc therefore has zero height at both ends and
 * peaks at maxH halfway.
 */
using DG.Tweening;
using FF.Unity.Worker;
using FF.Worker;
using System.Threading;
using UnityEngine;

public class Test3 : MonoBehaviour
{
    public Transform target;
    public Transform moveTarget;
    private float t = 0;
    public float h = 2;
    public float d = 2;
    public Ease e = Ease.InQuad;

    private float a = -1;
    private float c = 1;

    void Start()
    {
        UnityWorkerDriver mainDriver = new UnityWorkerDriver("MAIN", Thread.CurrentThread.ManagedThreadId);
        ThreadWorkerDriver assistantDriver = new ThreadWorkerDriver("ASSISTANT", 50);
        JobCenter.Ins.Init(mainDriver, assistantDriver);
    }

    void Update()
    {
        Vector3 s = transform.position;
        Vector3 e = target.position;
        Debug.DrawLine(s, e, Color.blue);
        for (float f = 0; f <= 1; f += 0.01f)
        {
            var p = GetPoint(f, s, e, h);
            Debug.DrawLine(s, p, Color.green);
            Debug.DrawLine(e, p, Color.green);
        }
    }

    public void Run()
    {
        t = 0;
        DOTween.To(GetT, SetT, 1, d)
            .SetEase(e);
    }

    float GetT()
    {
        return t;
    }

    void SetT(float v)
    {
        t = v;
        // Endpoints are read on every step, so the arc follows them if they move during the tween.
        Vector3 s = transform.position;
        Vector3 e = target.position;
        moveTarget.position = GetPoint(t, s, e, h);
    }

    Vector3 GetPoint(float t, Vector3 start, Vector3 end, float maxH)
    {
        Vector3 lerp = Vector3.Lerp(start, end, t);
        // With h = 2 and t = 0.25, x is -0.5, Fx gives 0.75, and the point sits 1.5 above the
        // lerp.
        float f = Fx(Mathf.Lerp(-1, 1, t)) * maxH;
        return lerp + Vector3.up * f;
    }

    /// <summary>
    /// x^2轨迹
    /// 顶点（0,max)
    /// </summary>
    /// <param name="x"></param>
    /// <returns></returns>
    float Fx(float x)
    {
        return a * Mathf.Pow(x, 2) + c;
    }

    void Fx2(float t, out float x, out float y)
    {
        float s = Mathf.Lerp(180, 0, t) * Mathf.PI / 180;
        x = Mathf.Cos(s);
        y = Mathf.Sin(s);
    }
}
