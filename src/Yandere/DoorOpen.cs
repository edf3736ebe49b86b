/*
 * Slides two door leaves apart along local x while something stays in the trigger and slides them
 * back after it leaves, ending on the positions saved in Start.
 */
using UnityEngine;
namespace Yandere { 
public class DoorOpen : MonoBehaviour
{
    public GameObject doorL;
    public GameObject doorR;
    bool closing;
    Vector3 oldPosL;
    Vector3 oldPosR;
    // Use this for initialization
    void Start()
    {
        // Without doorL assigned, the script stays idle.
        if (doorL == null)
        {
            return;
        }
        oldPosL = doorL.transform.localPosition;
        oldPosR = doorR.transform.localPosition;
        closing = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (doorL == null)
        {
            return;
        }
        if (closing)
        {
            // Closing runs at 0.5 units/s, half the opening speed: from -0.8 the right leaf needs
            // 1.6 s to reach 0.
            if (doorR.transform.localPosition.x < 0)
            {
                doorR.transform.localPosition += Vector3.right * Time.deltaTime*0.5f;
            }
            if (doorL.transform.localPosition.x > 0)
            {
                doorL.transform.localPosition += -Vector3.right * Time.deltaTime*0.5f;
            }
            //閉じきったら
            if (doorR.transform.localPosition.x >= 0)
            {
                // Snapping to the saved positions removes any overshoot from the last step.
                doorR.transform.localPosition = oldPosR;
                doorL.transform.localPosition = oldPosL;
                closing = false;
            }
        }

    }
    void OnTriggerStay(Collider other)
    {
        // Stay is reported for each collider inside, so one collider leaving while another stays
        // starts closing, and the next stay cancels it.
        closing = false;
        if (doorL == null)
        {
            return;
        }
        if (doorR.transform.localPosition.x > -0.8f)
        {
            doorR.transform.localPosition += -Vector3.right * Time.deltaTime;
        }
        if (doorL.transform.localPosition.x < 0.8f)
        {
            doorL.transform.localPosition += Vector3.right * Time.deltaTime;
        }
    }
    void OnTriggerEnter(Collider other)
    {
    }
    void OnTriggerExit(Collider other)
    {
        closing = true;
    }
}
}
