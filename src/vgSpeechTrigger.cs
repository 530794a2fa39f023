/// <summary>
/// Component holding a speech and a one-shot flag.
/// </summary>
public class vgSpeechTrigger : vgMonoBehaviour
{
	public bool OneShot;
	public vgSpeechInstance speech = new vgSpeechInstance();
}
