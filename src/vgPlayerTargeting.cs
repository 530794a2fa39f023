/*
 * On Start, registers itself as the input handler's targeting component.
 */
using UnityEngine;

public class vgPlayerTargeting : vgMonoBehaviour
{
	public Transform bestTarget;

	public void Start()
	{
		vgInputHandler.Instance.targeting = this;
	}
}
