/*
 * Spins the front wheel and pedal found under this object each frame, looking them up once in
 * Start by partial name.
 */
using UnityEngine;

public class bikeTear : MonoBehaviour {
	GameObject frontWheel,pedal,handle;
    float angle;
    // Use this for initialization
    void Start () {
		frontWheel = FindDeep(this.gameObject, "Cylinder098");
		pedal		= FindDeep(this.gameObject,"PedalPivot");
		handle = FindDeep(this.gameObject, "HandleSet");
    }
	
	// Update is called once per frame
	void Update () {
        frontWheel.transform.Rotate(new Vector3(0f, 0f, angle));
		pedal.transform.Rotate(new Vector3(0f, 0f, angle));
        // angle is degrees added per frame and grows 0.3 per second, so the spin speeds up until
        // angle wraps at 360.
        angle += Time.deltaTime * 0.3f;
        if (angle >= 360f)
        {
            angle = angle - 360f;
        }
    }
	GameObject FindDeep(GameObject self, string name)
	{
		var children = self.GetComponentsInChildren<Transform>();
		foreach (var child in children)
		{
			// IndexOf matches substrings, so the first transform whose name contains the text
			// wins, this object included; null comes back when none match.
			if (child.name.IndexOf(name) >= 0)
			{
				return child.gameObject;
			}
		}
		return null;
	}
}
