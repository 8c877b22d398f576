/*
 * Holds sign-in, log-out and register handlers, none of which runs any code.
 */
using UnityEngine;
using Vellatix;

public class GUIFrameLoginWindow : MonoBehaviour
{
	void G_SignIn()
	{
	}

	void G_LogOut()
	{
	}

	void G_Register()
	{
	}
}
