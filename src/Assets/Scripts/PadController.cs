using UnityEngine;

// The game-pad buttons the game listens to (Android TV pads).
public enum ControllerButtons
{
	UP,
	LEFT,
	RIGHT,
	BUTA,
	BUTB
}

// Game-pad input: the pads Unity reports as connected, and each button read as the key the editor maps
// it to (keys, in ControllerButtons order).
public class PadController : MonoBehaviour
{
	/// <summary>
	/// One key per ControllerButtons member, in declaration order; a button's int value is its
	/// index here, so the array needs at least five entries.
	/// </summary>
	public KeyCode[] keys;

	/// <summary>
	/// Counts every slot Unity reports, including those left empty by an unplugged pad.
	/// </summary>
	public int PadCount()
	{
		return Input.GetJoystickNames().Length;
	}

	// A pad that was unplugged keeps its slot with an empty name.
	public bool KnownPad(int pad)
	{
		return Input.GetJoystickNames()[pad] != string.Empty;
	}

	public bool isDown(ControllerButtons button)
	{
		return Input.GetKey(keys[(int)button]);
	}

	/// <summary>
	/// True only on the frame the key went down; isDown stays true for as long as it is held.
	/// </summary>
	public bool isPressed(ControllerButtons button)
	{
		return Input.GetKeyDown(keys[(int)button]);
	}
}
