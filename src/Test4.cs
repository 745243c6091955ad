/*
 * Logs a JSON round trip for a Pos, an Area and a Vector2, printing each serialized string and the
 * value parsed back from it, so the two can be compared.
 */
using UnityEngine;

public class Test4 : MonoBehaviour
{
    void Start()
    {
        FF.Common.Pos p = FF.Common.Pos.Create(123, 456);
        string json = p.ToJson();
        Debug.Log(json);
        var p2 = json.ToPos();
        Debug.Log(p2);

        FF.Common.Area area = FF.Common.Area.Create(0, 0, 100, 100);
        string json2 = area.ToJson();
        Debug.Log(json2);
        var area2 = json2.ToArea();
        Debug.Log(area2);


        Vector2 v1 = new Vector2(11, 22);
        var v1Str = v1.ToJson();
        Debug.Log(v1Str);
        Vector2 v2 = v1Str.ToVector2();
        Debug.Log(v2);
    }
}
