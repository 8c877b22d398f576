/*
 * Turns a UI press into a held signal: G_ControlDown and G_ControlUp set a flag, and every frame
 * _message is sent to the scene's UIControls with true or false, so release reaches it as a steady
 * false.
 */
using UnityEngine;

public class UIControlTrigger : MonoBehaviour
{
	[SerializeField]
	private string _message;

	private bool _isPressing;
	private UIControls _controls;

	private void Awake()
	{
		// The first UIControls found in the scene at Awake is used for the object's whole life.
		_controls = FindObjectOfType<UIControls>();
	}

	public void G_ControlDown()
	{
		_isPressing = true;
	}

	public void G_ControlUp()
	{
		_isPressing = false;
	}

	void Update()
	{
		if (_isPressing)
		{
			_controls.SendMessage(_message, true);
		}
		else
		{
			_controls.SendMessage(_message, false);
		}
	}

}
