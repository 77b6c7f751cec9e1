/*
 * Shows the Background image only while the toggle is off, the reverse of the toggle's state.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIToggleBtn : MonoBehaviour
{

    Toggle toggle;
    Image bg;
    void Awake()
    {
        this.toggle = gameObject.GetComponent<Toggle>();
        this.bg = this.gameObject.transform.FindChild("Background").GetComponent<Image>();
        this.toggle.onValueChanged.AddListener(OnToggleChange);
        // Sets the starting state here, because the listener fires only on later changes.
        bg.enabled = !this.toggle.isOn;

    }

    void OnToggleChange(bool toggle)
    {
        if (toggle)
        {
            this.bg.enabled = false;
        }
        else
        {
            this.bg.enabled = true;
        }
    }
}
