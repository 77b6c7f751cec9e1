/*
 * MonoBehaviour base that holds a view's controller and model manager. InitView stores both before
 * OnInitView runs, and OnDestory clears them.
 */
using UnityEngine;

public class BaseView<C, M> : MonoBehaviour
    where C : BaseController<C>
    where M : BaseModelMgr {
    protected C controller;
    protected M modelMgr;
    public void InitView(C ctr, M model) {
        controller = ctr;
        modelMgr = model;
        OnInitView();
    }
    protected virtual void OnInitView() {
    }
    public virtual void OnDestory() {
        controller = null;
        modelMgr = null;
    }
}
