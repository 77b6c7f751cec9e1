/*
 * Shows the main role's fight intensify state as a row of bar images, a level text and an add
 * button, and sends an intensify request when the button is pressed. It refreshes on the
 * ROLE_FIGHT_INTENSIFY_CHANGE and ENTER_GAME_SCENE events. Those listeners exist only between
 * OnEnable and OnDisable, so changes made while the object is inactive appear at the next event
 * after it is shown again.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Game;

public class UIIntensifyItem : MonoBehaviour
{
    private Image[] mIntensifyItems;
    private Text mTextIntensifyAck;
    private Button mBtn_Add_Ack;
    private void Awake()
    {
        var proxy = gameObject.GetComponent<PropsProxy>();
        // GetComponentsInChildren also returns an Image on the bar object itself, and it returns
        // the images in hierarchy order, which is the order in which they light up.
        mIntensifyItems = proxy.GetGameObject("TextIntensifyBar").GetComponentsInChildren<Image>();
        mTextIntensifyAck = proxy.Get<Text>("TextIntensifyAck");
        mBtn_Add_Ack = proxy.Get<Button>("Btn_Add_Ack");
        mBtn_Add_Ack.onClick.AddListener(OnBtnAckClick);
    }

    private void OnEnable()
    {
        GameDispatcher.AddEventListener("ROLE_FIGHT_INTENSIFY_CHANGE", OnIntensifyChange);
        GameDispatcher.AddEventListener("ENTER_GAME_SCENE", OnEnterGameScene);
    }

    private void OnDisable()
    {
        GameDispatcher.RemoveEventListener("ROLE_FIGHT_INTENSIFY_CHANGE", OnIntensifyChange);
        GameDispatcher.RemoveEventListener("ENTER_GAME_SCENE", OnEnterGameScene);
    }

    private void OnIntensifyChange()
    {
        UpdateView();
    }

    private void OnEnterGameScene()
    {
        UpdateView();
    }

    private void UpdateView()
    {
        // With no main role the method returns without changes, so the view keeps whatever it
        // showed last.
        if (Singleton<GameScene>.Instance.mainRole != null)
        {
            var data = Singleton<GameScene>.Instance.mainRole.GetElementData<p_vmap_role>();

            for (int i = 0; i < mIntensifyItems.Length; i++)
            {
                // With 5 images and intensifys = 3, images 0 to 2 are shown and 3 to 4 are hidden.
                // Zero or less hides all of them.
                mIntensifyItems[i].enabled = i < data.intensifys;
            }

            mTextIntensifyAck.text = string.Format(LanguageMgr.Get("lv.{0}"), data.ack_intensify);
            // Disabling the Button component stops it reacting to clicks, while its GameObject
            // stays visible.
            mBtn_Add_Ack.enabled = data.intensifys > 0;
        }
    }

    private void OnBtnAckClick()
    {
        SceneController.Instance.RequestIntensify(4);
    }

    private void OnBtnDefClick()
    {
        SceneController.Instance.RequestIntensify(5);
    }
}
