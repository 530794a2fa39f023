/*
 * Moves UI selection to the assigned listHeader selectable.
 */
using UnityEngine.UI;

public class vgMenuController : vgMonoBehaviour
{
	public Selectable listHeader;

	public void FocusOnListHeader()
	{
		listHeader.Select();
	}
}
