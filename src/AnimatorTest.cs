/*
 * Draws two on-screen buttons that swap this object's Animator between two assigned controllers at
 * runtime.
 */
using UnityEngine;

public class AnimatorTest : MonoBehaviour
{

	
	public RuntimeAnimatorController controller1;
	public RuntimeAnimatorController controller2;

	protected Animator animator;
	// Use this for initialization
	void Start ()
	{
		// Cached once here, so OnGUI depends on an Animator being on the same GameObject.
		animator = GetComponent<Animator> ();
	}

	public void OnGUI()
	{
		if (GUILayout.Button("切换形态1"))
		{
			animator.runtimeAnimatorController = controller1;
		}
		if (GUILayout.Button("切换形态2"))
		{
			animator.runtimeAnimatorController = controller2;
		}
	}
	
}
