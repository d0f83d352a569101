/*
 * Positions the camera. A slider sets its pitch and height, the camera follows the controlled unit
 * along x within bounds, and a touch drag pans it. The unit comes from the ControlUnit component
 * on the object tagged ControlUnit, and canMove lets other code turn panning off.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CameraMove : MonoBehaviour
{


    public Slider camSlider;
    public float moveSpeed;
    public float minX;
    public float maxX;

    internal bool canMove = true;
    void Start()
    {
    }

    void Update()
    {
        // A slider value of 0 gives a 15° pitch at height 2.75, and a value of 1 gives 30° at
        // height 5.25.
        transform.localEulerAngles = new Vector3(15 + camSlider.value * 15, transform.localEulerAngles.y, transform.localEulerAngles.z);
        transform.position = new Vector3(transform.position.x, 2.75f + camSlider.value * 2.5f, transform.position.z);
        GameObject findUnit = GameObject.FindGameObjectWithTag("ControlUnit").GetComponent<ControlUnit>().controlledUnit;
        if (findUnit != null)
        {
            // Following applies only strictly between minX and maxX. This runs every frame before
            // panning, so a drag lasts only until the next frame while the unit is inside the
            // bounds.
            if(findUnit.transform.position.x < maxX)
            {
                if (findUnit.transform.position.x > minX)
                {
                    transform.position = new Vector3(findUnit.transform.position.x, transform.position.y, transform.position.z);
                }
            }
        }
        


        foreach (Touch touch in Input.touches)
        {
            int fingerId = touch.fingerId;
            // Touches over UI are ignored. The break allows at most one pan step per frame.
            if (!EventSystem.current.IsPointerOverGameObject(fingerId))
            {
                if (Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Moved && canMove == true)
                {
                    // Dragging left pans right and dragging right pans left. Bounds are checked
                    // before each step, so the camera can pass a bound by one step.
                    if (Input.GetAxis("Mouse X") < -0.2f)
                    {
                        if(transform.position.x < maxX)
                        {
                            transform.Translate(Vector3.right * Time.deltaTime * moveSpeed);
                        }
                    }
                    if (Input.GetAxis("Mouse X") > 0.2f)
                    {
                        if (transform.position.x > minX)
                        {
                            transform.Translate(Vector3.left * Time.deltaTime * moveSpeed);
                        }
                    }
                    break;
                }
            }
        }
    }
}
