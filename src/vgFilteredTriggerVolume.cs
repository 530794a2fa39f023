/*
 * Accepts or rejects a collider by comparing its GameObject's tag with filterTags.
 */
using System.Collections.Generic;
using UnityEngine;

public class vgFilteredTriggerVolume : vgMonoBehaviour
{
	[Tooltip("Tags let in; empty lets every object in.")]
	public List<string> filterTags = new List<string>();

	public bool CheckTriggerFilters(Collider collider, bool logRejection, out string reason)
	{
		reason = null;
		// List.Contains compares tags as exact strings, so case must match.
		if( filterTags.Count == 0 || filterTags.Contains(collider.gameObject.tag) == true )
			return true;
		// The reason is built on every rejection, even when logRejection is false, so callers can
		// still read it.
		reason = string.Format("{0} rejected {1} with tag {2}", name, collider.gameObject.name, collider.gameObject.tag);
		if( logRejection == true )
			vgDebug.Log(reason);
		return false;
	}
}
