// Stand-in for 2D Toolkit's text mesh and button: the text is kept; the button carries only enabled,
// since the player's taps reach the scripts as SendMessage.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
    public string text;
}

public class tk2dButton : MonoBehaviour { }
