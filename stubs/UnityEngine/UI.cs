// Stand-in of the Unity engine's UnityEngine.UI and UnityEngine.EventSystems, from the game's callers.
using UnityEngine.EventSystems;

namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour
	{
		public static EventSystem current { get; set; }
		public GameObject currentSelectedGameObject { get; private set; }

		void Awake() => current = this;
		void OnEnable() => current = this;
		/// <summary>
		/// SetSelectedGameObject only stores the object, unlike Unity, which also sends deselect
		/// and select events.
		/// </summary>
		public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
	}
}

namespace UnityEngine.UI
{
	public class Selectable : MonoBehaviour
	{
		public bool interactable = true;

		public void Select()
		{
			if (EventSystem.current != null)
				EventSystem.current.SetSelectedGameObject(gameObject);
		}
	}

	public class Button : Selectable { }
	public class Image : MonoBehaviour { }

	public class Text : MonoBehaviour
	{
		public string text;
	}

	public class GraphicRaycaster : MonoBehaviour { }
}
