/*
 * Per-type singleton base for controllers. InitController builds T through its parameterless
 * constructor, which runs Init to fetch NetSocketManager.Instance and then the virtual
 * InitListeners hook, where subclasses register socket handlers. Instance logs an error and
 * returns default until T is created. Dispose clears the model listeners and the singleton slot.
 */
using System;
using UnityEngine;

public class BaseController<T>  {
    protected BaseModelMgr modelMgr;
    protected NetSocketManager socketMgr;

    private static T uniqueInstance;
    public BaseController() {
        if (uniqueInstance != null) {
            GLogger.LogError("This is Singleton:" + this.GetType().Name);
        }
        Init();
    }

    public static T Instance {
        get {
            if (uniqueInstance == null) {
                GLogger.LogError(typeof(T).Name + " 需要没有被Create");
            }
            return uniqueInstance;
        }
    }

    public static void InitController() {
        if (uniqueInstance == null) {
            Type classType = typeof(T);
			// The constructor, and so InitListeners, runs before this assignment, so Instance is
			// still unset inside them.
			uniqueInstance =  (T)System.Activator.CreateInstance(classType);
        }
    }

    public void Init() {
        socketMgr = NetSocketManager.Instance; 
        InitListeners();
    }

    public virtual void Dispose() {
        // This base never assigns modelMgr, so a subclass must set it before Dispose or this line
        // throws.
        modelMgr.RemoveEventListeners(null); // 移除数据通知
        modelMgr = null;
        uniqueInstance = default(T);
    }

	protected virtual void InitListeners(){}

    //协议监听
    protected void AddSocketListener(string type, EventCallback<Game.m_hdr> callBack) {
		socketMgr.AddEventListener<Game.m_hdr>(type, callBack);
    }
	
    protected void RemoveSocketListener(string type, EventCallback<Game.m_hdr> callBack) {
		socketMgr.RemoveEventListener<Game.m_hdr>(type, callBack);
    }

    protected void SendSocketMessage(Game.m_hdr msg) {
		socketMgr.SendMessage(msg);
    }   
}
