using UnityEngine;
using UnityEngine.UI;

public class UIScenePanel : MonoBehaviour {
    public InputField mvpSay;
    public InputField mvpInfo;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
