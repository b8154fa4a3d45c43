/*
 * Holds the animators that TrackGhost sets recorded animation bools on.
 */
using UnityEngine;

public class GhostAnimators : MonoBehaviour {

	public Animator[] animator;

}
