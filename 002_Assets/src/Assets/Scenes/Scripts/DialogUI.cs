using UnityEngine;

// Mission dialog state: true while no mission dialog plays. Nothing in the game plays one yet.
public class DialogUI : MonoBehaviour
{
	public static bool ended = true;
}
