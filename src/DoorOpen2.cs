/*
 * Swings one door about its local Y axis toward openAngle while anything not named "cat" stays in
 * the trigger, then snaps it to closeAngle once 3 s pass without such contact.
 */
using UnityEngine;

public class DoorOpen2 : MonoBehaviour
{
    public GameObject door;
    public float openAngle;
    public float closeAngle;
    public bool openFlag;
    public float timer;

	// Update is called once per frame
	void Update ()
    {
        if (openFlag)
        {
            // Eases part of the remaining turn each frame: at 60 fps, Time.deltaTime*5 is about
            // 0.08.
            door.transform.localRotation=Quaternion.Lerp(door.transform.localRotation,Quaternion.Euler(0,openAngle,0),Time.deltaTime*5);
        }
        if (timer > 0)
        {
            timer -= Time.deltaTime;
        }
        else
        {
            door.transform.localRotation = Quaternion.Euler(0, closeAngle, 0);
            openFlag = false;
        }

    }
    void OnTriggerEnter(Collider other)
    {
        

    }
    void OnTriggerStay(Collider other)
    {
        if(other.name=="cat") return;
        timer = 3;
        openFlag = true;
    }
}
