/*
 * A test component that logs the current touch count each frame while the left mouse button is
 * held and the pointer is not over any EventSystem object. Its other input checks have empty
 * bodies.
 */
using FF.Unity.Visula;
using FF.Unity.Worker;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Src.Test
{
    class TestTouch : MonoBehaviour
    {
        public Canvas canvas;

        public void Start()
        {
        }

        // Update is called once per frame
        public void Update()
        {            
            if (Input.GetMouseButtonDown(0))
            {
            }
            if (Input.GetMouseButtonUp(0))
            {
            }
            if (Input.GetMouseButton(0) && !EventSystem.current.IsPointerOverGameObject())
            {
                Debug.Log(Input.touchCount);
            }
            if (Input.touchCount == 1)
            {
            }
        }
    }
}
