/*
 * Renders one GM command line in a data list by showing the assigned string in the Text component
 * on the same object. Index is stored, and selection is not shown.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Game;
using UnityEngine.SceneManagement;

public class GMCMDListItem : MonoBehaviour, IDataRenderer {
    private Text text;
    private string _data;
    private int _index;

    void Awake() {
        text = GetComponent<Text>();
    }

    public object data {
        set {
            // A value that is not a string becomes null here.
            _data = value as string;
            text.text = _data;
            // Forces a layout rebuild so the new text size takes effect at once.
            Canvas.ForceUpdateCanvases();
        }
        get {
            return _data;
        }
    }
    public int index {
        set {
            _index = value;
        }
        get {
            return _index;
        }
    }

    public void SetSelected(bool value) {
    }
}
