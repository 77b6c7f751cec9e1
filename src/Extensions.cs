/*
 * Extension helpers for Unity transforms, animations, arrays and UI buttons. Disabling a button or
 * image swaps in a gray material from Shaders. Enabling passes that material to DisposeMaterial
 * and clears it, so the default UI material returns.
 */
using UnityEngine;
using UnityEngine.UI;

public static class Extensions {  

	//set position
	public static void SetPositionX(this Transform t, float newX)  
	{  
		// position returns a copy, so the whole vector is rebuilt with one axis changed and then
		// assigned back.
		t.position = new Vector3(newX, t.position.y, t.position.z); 
	}  

	public static void SetPositionY(this Transform t, float newY)  
	{  
		t.position = new Vector3(t.position.x, newY, t.position.z);  
	}  

	public static void SetPositionZ(this Transform t, float newZ)  
	{  
		t.position = new Vector3(t.position.x, t.position.y,newZ);  
	}

	public static float GetPositionX(this Transform t)  
	{  
		return t.position.x;
	}  

	public static float GetPositionY(this Transform t)  
	{  
		return t.position.y;
	}  

	public static float GetPositionZ(this Transform t)  
	{  
		return t.position.z;  
	}




	//set animation speed
	public static void SetSpeed(this Animation anim, float newSpeed) {  
		// Sets the speed only on the state of the animation's default clip.
		anim [anim.clip.name].speed = newSpeed;  
	}  

	/// <summary>
	/// Returns a new array holding srcArr's elements followed by addArr's; both inputs stay
	/// unchanged.
	/// </summary>
	public static T[] ArrayConcat<T>(this T[] srcArr, T[] addArr) {  
		int len1 = srcArr.Length;
		T[] destArr = new T[len1 + addArr.Length];
		for (int i=0; i<srcArr.Length; i++) {
				destArr [i] = srcArr[i];
		}
		for (int i=0; i<addArr.Length; i++) {
			destArr [i + len1] = addArr [i];
		}
		return destArr;
	}

	public static void SetEnabled (this Button button, bool enabled){
		button.enabled = enabled;

		// Finds the first Text on the button or its children; a button without one has only its
		// image grayed.
		Text text = button.GetComponentInChildren<Text>();

		if (!button.enabled) {
			button.image.material = Shaders.GetMaterial (Shaders.GRAY_SHADER);
			if (text != null) {
				text.material = Shaders.GetMaterial (Shaders.GRAY_SHADER);
			}
		} else {
			Shaders.DisposeMaterial(button.image.material);
			button.image.material = null;
			if (text != null) {
				Shaders.DisposeMaterial(text.material);
				text.material = null;
			}
		}
	}

	public static void SetEnabled(this Image image, bool enabled)
	{
		if (!enabled) {
			image.material = Shaders.GetMaterial (Shaders.GRAY_SHADER);
		} else {
			Shaders.DisposeMaterial(image.material);
			image.material = null;
		}
	}

	public static void AddListener (this Button button, UnityEngine.Events.UnityAction action)
	{
		if (button != null) {
			button.onClick.AddListener (action);
		}
	}

	public static void RemoveListener (this Button button, UnityEngine.Events.UnityAction action){
		if (button != null) {
			button.onClick.RemoveListener (action);
			// Also detaches the click-sound handler, whichever action is passed.
			button.onClick.RemoveListener(OnButtonClickPlaySound);
		}
	}

	/// <summary>
	/// Plays the sound configured for button clicks.
	/// </summary>
	private static void OnButtonClickPlaySound(){
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySound(Singleton<SceneConfigMgr>.Instance.GetSoundName((int)ESoundType.Button), false, 0f, 1f);
	}
}
