/*
 * Subscribes to OPEN_SIGNIN_PANEL during listener setup; the handler's body is empty.
 */
using UnityEngine;

public class SigninController : BaseController<SigninController>
{
    protected override void InitListeners()
    {
        base.InitListeners();
        GameDispatcher.AddEventListener("OPEN_SIGNIN_PANEL", OnOpenSigninPanel);
    }

    private void OnOpenSigninPanel()
    {

    }
}
