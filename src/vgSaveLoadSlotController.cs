/// <summary>
/// UI slot linking one save handle to its save/load menu.
/// </summary>
public class vgSaveLoadSlotController : vgMonoBehaviour
{
	public vgSaveGameHandle saveHandle;
	public vgSaveLoadMenuController saveLoadController;
}
