/*
 * Drives a modal or non-modal dialog with up to two buttons. Alert fills the texts, stores the
 * close handler and its argument, lays out the requested buttons and pops the panel in with a
 * scale tween. A button click hides the panel and reports which button was pressed, together with
 * the stored argument, to the handler.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Plugins;

public class UIAlert : MonoBehaviour
{
    public delegate void CloseHandler(int flag, object args);

    /// <summary>
    /// These are bit flags: pass OK | CANCEL (3) for both buttons, or OK (1) or CANCEL (2) for one.
    /// </summary>
    public static int OK = 1;
    public static int CANCEL = 2;

    public RectTransform okButton;
    public RectTransform cancelButton;

    protected Text mOkButtonText = null;
    protected Text mCancelButtonText = null;

    public Text titleText = null;
    public Text contentText = null;
    public Image modelImage = null;

    protected bool mModel = false;

    protected string mOKLabel = null;
    protected string mCancelLabel = null;

    protected CloseHandler mCloseHandler = null;
    protected object margs = null;

    protected int mButtons = OK | CANCEL;


    void Awake()
    {
        PropsProxy proxy = GetComponent<PropsProxy>();
        okButton = proxy.Get<RectTransform>("OKButton");
        cancelButton = proxy.Get<RectTransform>("CancelButton");

        titleText = proxy.Get<Text>("Title");
        contentText = proxy.Get<Text>("Content");
        modelImage = proxy.Get<Image>("AlertPanel");

        okButton.GetComponent<Button>().AddListener(OnButtonOKClick);
        cancelButton.GetComponent<Button>().AddListener(OnButtonCancelClick);
        mOkButtonText = okButton.GetComponentInChildren<Text>();
        mCancelButtonText = cancelButton.GetComponentInChildren<Text>();
    }
    // Use this for initialization
    void Start()
    {
        // Awake has already wired the buttons by this point, so the panel starts hidden until
        // Alert reactivates it.
        GameUtility.SetActiveSelf(gameObject, false);
    }

    protected void OnButtonCancelClick()
    {
        OnAlertClose(CANCEL);
    }

    protected void OnButtonOKClick()
    {
        OnAlertClose(OK);
    }



    protected void Reset()
    {

    }
    public void SetLabels(string oklabel, string cancellabel)
    {
        mOKLabel = oklabel;
        mCancelLabel = cancellabel;
    }
    public void Alert(string msg, string title, int buttons, CloseHandler closeHandler, string okLabel = "确定", string cancelLabel = "取消", object args = null, bool model = true)
    {
        GameUtility.SetActiveSelf(this.gameObject, true);

        mOkButtonText.text = mOKLabel ?? okLabel;
        mCancelButtonText.text = mCancelLabel ?? cancelLabel;
        titleText.text = title;
        contentText.text = msg;
        mCloseHandler = closeHandler;
        margs = args;
        mButtons = buttons;
    
        mModel = model;
        // The backdrop image is shown only for modal alerts.
        modelImage.enabled = model;


        // With both flags the buttons sit at x -130 and 130; with one flag that button is centred
        // and the other hidden. A value with neither flag changes no button, so the buttons keep
        // their previous state and position.
        if ((mButtons & OK) == OK && (mButtons & CANCEL) == CANCEL)
        {
            GameUtility.SetActiveSelf(this.okButton.gameObject, true);
            GameUtility.SetActiveSelf(this.cancelButton.gameObject, true);
            this.okButton.anchoredPosition = new Vector2(-130, this.okButton.anchoredPosition.y);
            this.cancelButton.anchoredPosition = new Vector2(130, this.cancelButton.anchoredPosition.y);
        }
        else if ((mButtons & OK) == OK)
        {
            GameUtility.SetActiveSelf(this.okButton.gameObject, true);
            GameUtility.SetActiveSelf(this.cancelButton.gameObject, false);
            this.okButton.anchoredPosition = new Vector2(0, this.okButton.anchoredPosition.y);
        }
        else if ((mButtons & CANCEL) == CANCEL)
        {
            GameUtility.SetActiveSelf(this.okButton.gameObject, false);
            GameUtility.SetActiveSelf(this.cancelButton.gameObject, true);
            this.cancelButton.anchoredPosition = new Vector2(0, this.cancelButton.anchoredPosition.y);
        }

       
            // Starts from zero scale and grows to full size over 0.15 seconds; the OutBack ease
            // with 1.5 overshoot gives a short pop past full size.
            gameObject.transform.localScale = new Vector3(0, 0, 0);

            Tweener tween = gameObject.transform.DOScale(new Vector3(1, 1, 1), 0.15f);
            tween.SetEase(Ease.OutBack, 1.5f);
        


    }


    protected void OnAlertClose(int buttonFlag)
    {
        // The panel is hidden before the handler runs, so a handler may call Alert again and the
        // new dialog stays open.
        GameUtility.SetActiveSelf(gameObject, false);
        if (mCloseHandler != null)
        {
            mCloseHandler(buttonFlag, margs);
        }
    }
}
