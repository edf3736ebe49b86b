/*
 * Two-leaf version of the swinging door: both leaves turn to the same openAngle and closeAngle,
 * and the timer and flag are private.
 */
using UnityEngine;

public class DoorOpen3 : MonoBehaviour
{
    public GameObject doorL;
    public GameObject doorR;
    public float openAngle;
    public float closeAngle;
    float timer;
    bool openFlag;

    // Update is called once per frame
    void Update ()
    {
        if (openFlag)
        {
            doorL.transform.localRotation = Quaternion.Lerp(doorL.transform.localRotation, Quaternion.Euler(0, openAngle, 0), Time.deltaTime * 5);
            doorR.transform.localRotation = Quaternion.Lerp(doorR.transform.localRotation, Quaternion.Euler(0, openAngle, 0), Time.deltaTime * 5);
        }
        if (timer > 0)
        {
            timer -= Time.deltaTime;
        }
        else
        {
            // Runs on every frame while the timer is at or below 0, so both leaves stay held at
            // closeAngle.
            doorL.transform.localRotation = Quaternion.Euler(0, closeAngle, 0);
            doorR.transform.localRotation = Quaternion.Euler(0, closeAngle, 0);
            openFlag = false;
        }

    }
    void OnTriggerStay(Collider other)
    {
        if (other.name == "cat") return;
        // Each stay frame restarts the 3 s countdown, so the leaves shut 3 s after the last
        // non-cat contact.
        timer = 3;
        openFlag =true;
    }
}
