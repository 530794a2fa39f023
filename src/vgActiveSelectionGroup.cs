/*
 * Collects the Selectable of every descendant of this transform, depth first, with each parent
 * listed before its children.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class vgActiveSelectionGroup : vgMonoBehaviour
{
	public List<Selectable> selectables = new List<Selectable>();

	public void UpdateList()
	{
		// Cleared first, so repeated calls don't add duplicate entries.
		selectables.Clear();
		Gather(transform);
	}

	void Gather(Transform parent)
	{
		// The walk starts at the children, so a Selectable on the group's own object is not
		// listed.
		for (int i = 0; i < parent.childCount; i++)
		{
			Selectable selectable = parent.GetChild(i).GetComponent<Selectable>();
			if (selectable != null)
				selectables.Add(selectable);
			Gather(parent.GetChild(i));
		}
	}
}
