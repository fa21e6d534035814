/*
 * Each frame it orbits the object around the z-axis at 20 degrees per second, about a point 20
 * units below it.
 */
using UnityEngine;

public class RotateAround : DynamicObjectBase
{
	public override void DoStart ()
	{
	}
	
	public override void DoActiveAction ()
	{
	}
    // Update is called once per frame
    void Update()
    {
		Vector3 center = new Vector3 (myTransform.position.x, myTransform.position.y - 20, myTransform.position.z);
		myTransform.RotateAround(center, new Vector3(0, 0 , 1), 20*Time.deltaTime);
    }
}
