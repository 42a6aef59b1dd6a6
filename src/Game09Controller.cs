/*
 * Caches the Animator parameter hash for shouldFly, read by FlyingFairyController.
 */
using UnityEngine;

public class Game09Controller : MonoBehaviour {
	public static int shouldFlyBool = Animator.StringToHash("shouldFly");
}
