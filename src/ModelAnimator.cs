/*
 * A MonoBehaviour whose Start and Update hooks do nothing.
 */
using UnityEngine;

public class ModelAnimator : MonoBehaviour 
{
	void Start () 
	{
	}
	
	void Update () 
	{
	}
}
