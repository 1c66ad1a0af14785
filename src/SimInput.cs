/*
 * Lets on-screen controls feed input. A set axis overrides Input.GetAxis only while it is
 * non-zero, while a set button overrides Input.GetButton for that name whatever its value.
 */
using UnityEngine;
using System.Collections.Generic;

public class SimInput
{
	static Dictionary<string, float> axes = new Dictionary<string, float>();
	static Dictionary<string, bool> buttons = new Dictionary<string, bool>();

	public static float GetAxis(string name)
	{
		if (axes.ContainsKey(name))
		{
			float value = axes[name];
			if (value != 0)
			{
				return value;
			}
		}
		return Input.GetAxis(name);
	}

	public static void SetAxis(string name, float value)
	{
		// Entries are only overwritten, never removed.
		axes[name] = value;
	}

	public static bool GetButton(string name)
	{
		if (buttons.ContainsKey(name))
		{
			return buttons[name];
		}
		return Input.GetButton(name);
	}

	public static void SetButton(string name, bool down)
	{
		buttons[name] = down;
	}
}
