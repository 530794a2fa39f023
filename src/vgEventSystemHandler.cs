/*
 * Keeps a stack of open UI canvases: each push activates a canvas, and each pop deactivates the
 * top one. Instance points at the most recently awakened handler.
 */
using System.Collections.Generic;
using UnityEngine;

public class vgEventSystemHandler : vgMonoBehaviour
{
	public static vgEventSystemHandler Instance;

	public bool inSaveGameScreen;
	public Stack<GameObject> openCanvases = new Stack<GameObject>();

	public void Awake()
	{
		Instance = this;
	}

	public void OnDestroy()
	{
		if (Instance == this)
			Instance = null;
	}

	public void PushUICanvas(GameObject canvas)
	{
		openCanvases.Push(canvas);
		canvas.SetActive(true);
	}

	public void PopUICanvas()
	{
		// Pop on an empty stack throws InvalidOperationException.
		openCanvases.Pop().SetActive(false);
	}
}
