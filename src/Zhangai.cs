/*
 * Attaches a collision callback whose body performs no action.
 */
using UnityEngine;

public class Zhangai : MonoBehaviour {
	private void OnCollisionEnter(Collision collision)
	{
		
	}


}
