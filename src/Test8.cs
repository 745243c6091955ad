/*
 * Holds three serialized RectTransform references and has no behavior.
 */
using UnityEngine;

public class Test8 : MonoBehaviour
{
    [SerializeField]
    private RectTransform canvas;
    [SerializeField]
    private RectTransform rect1;
    [SerializeField]
    private RectTransform rect2;
}
