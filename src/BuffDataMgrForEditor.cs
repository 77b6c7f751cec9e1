/*
 * Keeps the editor's working set of buff definitions and writes it back to disk. The set is loaded
 * from Buff.xml under the project's data path and shared by reference with BuffManager's rawBuffs.
 * InitBuffConfigs must run first: it loads the file and points mRawBuffs at the manager's
 * dictionary, so AddBuff, ChangeBuffID and RemoveCurrentBuff then edit one table seen by both.
 * currentBuff holds the buff being edited. ExportSkillData builds a fresh XML document in the
 * static doc and root fields and hands each action to ActionToXML, which picks a per-type writer;
 * a failed required-value check clears isSaveOK so the file is not written.
 */
using Game;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;
public class BuffDataMgrForEditor : Singleton<BuffDataMgrForEditor>
{
    /// <summary>
    /// Sets up the label list, the target values and an empty buff table of its own; that table
    /// stays separate from BuffManager's until InitBuffConfigs replaces it.
    /// </summary>
    public BuffDataMgrForEditor()
    {
        List<string> list = new List<string>();
        // Ten labels in all, the first an empty string.
        list.Add(string.Empty);
        list.Add("动画");
        list.Add("特效");
        list.Add("音效");
        list.Add("状态设置");
        list.Add("关键事件");
        list.Add("屏幕颜色");
        list.Add("进化材质球设置");
        list.Add("镜头设置");
        list.Add("轨迹特效");
        this.actionTypeString = list;
        // Each value is a distinct power of two.
        this.targetTypeInt = new int[]
        {
            1,
            2,
            4,
            8
        };
        this.isSaveOK = true;
        this.mRawBuffs = new Dictionary<int, Buff>();
    }

    /// <summary>
    /// Plain wrapper over _currentBuff; AddBuff sets it, while RemoveCurrentBuff and
    /// InitBuffConfigs clear it.
    /// </summary>
    public Buff currentBuff
    {
        get
        {
            return this._currentBuff;
        }
        set
        {
            this._currentBuff = value;
        }
    }

    public void LoadXML()
    {
        // Reads the whole file as UTF-8 text and parses it into buffs keyed by their int id.
        string path = Application.dataPath + "/_Assetbundles/Configs/Buff.xml";
        Dictionary<int, Buff> dictionary = XMLReader.ReadTexts<int, Buff>(FileTools.FileToString(path, System.Text.Encoding.UTF8), "读取Buff.xml出错");
        // The parsed dictionary replaces the manager's table outright, and every loaded buff is
        // then reset before use.
        Singleton<BuffManager>.Instance.rawBuffs = dictionary;
        foreach (KeyValuePair<int, Buff> current in dictionary)
        {
            current.Value.Reset();
        }
    }

    public void InitBuffConfigs()
    {
        // After LoadXML, mRawBuffs is the very dictionary the manager holds, so later edits
        // through either reference show up in both.
        this.LoadXML();
        this.mRawBuffs = Singleton<BuffManager>.Instance.rawBuffs;
        // Nothing is selected right after a reload.
        this.currentBuff = null;
    }

    public void RemoveCurrentBuff()
    {
        // Finds the key by comparing object references, since currentBuff is held without its key;
        // with no selection nothing happens.
        if (this.currentBuff != null)
        {
            Dictionary<int, Buff>.Enumerator enumerator = this.mRawBuffs.GetEnumerator();
            while (enumerator.MoveNext())
            {
                KeyValuePair<int, Buff> current = enumerator.Current;
                if (current.Value == this.currentBuff)
                {
                    // The loop stops right after Remove, so the enumerator is never advanced over
                    // the changed dictionary. Because mRawBuffs and the manager share one
                    // dictionary after InitBuffConfigs, this single removal covers both.
                    this.mRawBuffs.Remove(enumerator.Current.Key);
                    this.currentBuff = null;
                    break;
                }
            }
        }
    }

    public void AddBuff(int id)
    {
        // A new buff starts with an empty action array, not null. An existing entry with the same
        // id is replaced in both tables, and the new buff becomes the selection. ExportSkillData
        // refuses to save while any buff's action array is still empty.
        Buff buff = new Buff();
        buff.id = id;
        buff.buffActions = new BuffAction[0];
        this.mRawBuffs[id] = buff;
        Singleton<BuffManager>.Instance.rawBuffs[id] = buff;
        this.currentBuff = buff;
    }

    public void ChangeBuffID(int id, Buff buff)
    {
        // Moving onto an id already in use needs the overwrite dialog to return true.
        // DisplayDialog as written returns false, so in that case the method returns with nothing
        // changed.
        if (this.mRawBuffs.ContainsKey(id))
        {
            if (!this.DisplayDialog("警告", "目前已存在Buff " + id + " 是否要覆盖?", "确定", "取消"))
            {
                return;
            }
            this.mRawBuffs.Remove(id);
            Singleton<BuffManager>.Instance.rawBuffs.Remove(id);
        }
        // The buff is taken out under its old key before its id changes, then stored under the new
        // one. Example: buff 100 moved to 200, with 200 free, ends with key 100 gone and key 200
        // holding the same object, whose id is now 200.
        this.mRawBuffs.Remove(buff.id);
        Singleton<BuffManager>.Instance.rawBuffs.Remove(buff.id);
        buff.id = id;
        this.mRawBuffs[id] = buff;
        Singleton<BuffManager>.Instance.rawBuffs[id] = buff;
    }

    public Buff GetBuff(int id)
    {
        Buff result;
        // A missing id is logged and result stays null, so the caller gets null back.
        if (!this.mRawBuffs.TryGetValue(id, out result))
        {
            GLogger.LogError("不存在Buff ID" + id);
        }
        return result;
    }

    /// <summary>
    /// Copies into a list, so the input array keeps its order and a new sorted array is returned.
    /// </summary>
    public BuffAction[] SortAction(BuffAction[] actions)
    {
        List<BuffAction> list = new List<BuffAction>(); 
        for (int i = 0; i < actions.Length; i++)
        {
            list.Add(actions[i]); 
        }
        list.Sort(new Comparison<BuffAction>(BuffDataMgrForEditor.ActionCompare));
        return list.ToArray();
    }

    private static int ActionCompare(BuffAction actionA, BuffAction actionB)
    {
        // Position in rank decides order, so types 1, 2, 3 and 4 sort in that order. Example:
        // types 3 and 1 give indexes 2 and 0, so the type 1 action comes first. A type absent from
        // rank gets -1 and sorts ahead of all of them. List.Sort is not stable, so actions of
        // equal rank may swap.
        int num = BuffDataMgrForEditor.rank.IndexOf((int)actionA.actionType);
        int num2 = BuffDataMgrForEditor.rank.IndexOf((int)actionB.actionType);
        int result;
        if (num > num2)
        {
            result = 1;
        }
        else
        {
            if (num < num2)
            {
                result = -1;
            }
            else
            {
                result = 0;
            }
        }
        return result;
    }

    /// <summary>
    /// Orders buffs by ascending id.
    /// </summary>
    private static int BuffCompare(Buff skillA, Buff skillB)
    {
        int result;
        if (skillA.id > skillB.id)
        {
            result = 1;
        }
        else
        {
            if (skillA.id < skillB.id)
            {
                result = -1;
            }
            else
            {
                result = 0;
            }
        }
        return result;
    }

    public string[] GetBuffsName()
    {
        // Dictionary order is not id order, so buffs are sorted first. Each label is the id and
        // the name joined by an underscore, e.g. id 12 named Slow gives "12_Slow", and array
        // positions follow ascending id.
        Dictionary<int, Buff>.Enumerator enumerator = this.mRawBuffs.GetEnumerator();
        List<string> list = new List<string>();
        List<Buff> list2 = new List<Buff>();
        while (enumerator.MoveNext())
        {
            list2.Add(enumerator.Current.Value);
        }
        list2.Sort(new Comparison<Buff>(BuffDataMgrForEditor.BuffCompare));
        for (int i = 0; i < list2.Count; i++)
        {
            list.Add(list2[i].id.ToString() + "_" + list2[i].name);
        }
        return list.ToArray();
    }

    /// <summary>
    /// Uses the static doc, so it works only after ExportSkillData has created that document.
    /// </summary>
    private static XmlElement CreateProps(string nodeName, string value)
    {
        XmlElement xmlElement = BuffDataMgrForEditor.doc.CreateElement(nodeName);
        xmlElement.InnerText = value;
        return xmlElement;
    }

    public void ExportSkillData()
    {
        // doc and root are rebuilt on every export. All the ...ToXML helpers write into this
        // static doc, so they are valid only during an export.
        BuffDataMgrForEditor.doc = new XmlDocument();
        BuffDataMgrForEditor.root = BuffDataMgrForEditor.doc.CreateElement("Buffs");
        BuffDataMgrForEditor.doc.AppendChild(BuffDataMgrForEditor.root);
        // Reset so that an earlier failed export does not block this one.
        this.isSaveOK = true;
        // Buffs are written in dictionary order, not sorted by id.
        Dictionary<int, Buff>.Enumerator enumerator = this.mRawBuffs.GetEnumerator();
        while (enumerator.MoveNext())
        {
            Buff value = enumerator.Current.Value;
            XmlElement xmlElement = BuffDataMgrForEditor.doc.CreateElement("Buff");
            BuffDataMgrForEditor.root.AppendChild(xmlElement);
            xmlElement.AppendChild(BuffDataMgrForEditor.CreateProps("id", value.id.ToString()));
            xmlElement.AppendChild(BuffDataMgrForEditor.CreateProps("name", value.name));
            xmlElement.AppendChild(BuffDataMgrForEditor.CreateProps("time", value.time.ToString()));
            XmlElement xmlElement2 = BuffDataMgrForEditor.doc.CreateElement("actions");
            xmlElement.AppendChild(xmlElement2);
            // A buff with no actions ends the whole export at once: no file is written and later
            // buffs are not visited.
            if (value.buffActions == null || value.buffActions.Length == 0)
            {
                this.DisplayDialog("Error Saving", "保存失败 id：" + value.id + "事件为空", "Ok");
                return;
            }
            for (int i = 0; i < value.buffActions.Length; i++)
            {
                // ActionToXML may clear isSaveOK. The loop keeps going, and the check after it
                // decides whether anything is written.
                this.ActionToXML(xmlElement2, value.buffActions[i]);
            }
        }
        // A failed action check leaves the file on disk untouched.
        if (!this.isSaveOK)
        {
            return;
        }
        string text = Application.dataPath + "/_Assetbundles/Configs/Buff.xml";
        // Append is false, so the file is overwritten rather than extended, and it is written as
        // UTF-8.
        StreamWriter streamWriter = new StreamWriter(text, false, System.Text.Encoding.UTF8);
        BuffDataMgrForEditor.doc.Save(streamWriter);
        streamWriter.Close();
        this.DisplayDialog("Done Saving", "成功导出BUFF配置", "Ok");
    }

    private void ActionToXML(XmlElement parentNode, BuffAction action)
    {
        XmlElement xmlElement = BuffDataMgrForEditor.doc.CreateElement("action");
        parentNode.AppendChild(xmlElement);
        // The action element is already attached, so this early return leaves an empty action node
        // in doc. Clearing isSaveOK keeps that document from being saved.
        if (action.actionType == BuffActionType.UnKnown)
        {
            this.DisplayDialog("Error Saving", "保存失败 事件类型为空", "Ok");
            this.isSaveOK = false;
            return;
        }
        // Enums are stored as their int values. These three fields are written for every action
        // type.
        xmlElement.AppendChild(BuffDataMgrForEditor.CreateProps("actionType", ((int)action.actionType).ToString()));
        xmlElement.AppendChild(BuffDataMgrForEditor.CreateProps("executeTiming", ((int)action.executeTiming).ToString()));
        xmlElement.AppendChild(BuffDataMgrForEditor.CreateProps("delay", action.delay.ToString()));
        
        // A type with no case here gets only the three common fields. Each helper casts with as,
        // so an action object whose class does not match its actionType gives null, and the first
        // field read throws.
        switch (action.actionType)
        {
            case BuffActionType.ANIMATION:
                this.AnimationToXML(xmlElement, action);
                break;
            case BuffActionType.EFFECT:
                this.EffectToXML(xmlElement, action);
                break;
            case BuffActionType.SOUND:
                this.SoundToXML(xmlElement, action);
                break;
            case BuffActionType.STATE_CHANGE:
                this.StateChangeToXML(xmlElement, action);
                break;
            case BuffActionType.KEY_EVENT:
                this.KeyEventToXML(xmlElement, action);
                break;
            case BuffActionType.SCREEN_COLOR:
                this.ScreenColorToXML(xmlElement, action);
                break;
            case BuffActionType.EVO_UPDATE_MATERIAL:
                this.EvoUpdateMaterialToXML(xmlElement, action);
                break;
            case BuffActionType.CAMERA:
                this.CameraToXML(xmlElement, action);
                break;
            case BuffActionType.MOTION_EFFECT:
                this.MotionEffectToXML(xmlElement, action);
                break;
        }
    }

    private void AnimationToXML(XmlElement parentNode, BuffAction _action)
    {
        BuffAnimationAction buffAnimationAction = _action as BuffAnimationAction;
        parentNode.AppendChild(BuffDataMgrForEditor.CreateProps("animation", buffAnimationAction.animation.ToString()));
        // Booleans here go through bool.ToString, giving "True" or "False", while the key-event,
        // screen-colour and state-change writers lower-case theirs.
        parentNode.AppendChild(BuffDataMgrForEditor.CreateProps("lockAnimator", buffAnimationAction.lockAnimator.ToString()));
        parentNode.AppendChild(BuffDataMgrForEditor.CreateProps("triggerType", ((int)buffAnimationAction.triggerType).ToString()));
    }

    private void EffectToXML(XmlElement parentNode, BuffAction _action)
    {
        BuffEffectAction buffEffectAction = _action as BuffEffectAction;
        // resID is required. This check runs before any effect field is written, so a failure
        // leaves the action element with only the common fields.
        if (string.IsNullOrEmpty(buffEffectAction.resID))
        {
            this.DisplayDialog("Error Saving", "保存失败 特效路径不能为空", "Ok");
            this.isSaveOK = false;
            return;
        }
        // The resource id is stored lower-cased.
        parentNode.AppendChild(BuffDataMgrForEditor.CreateProps("resid", buffEffectAction.resID.ToString().ToLower()));
        // The skinIDList element is omitted entirely when the list is null.
        if (buffEffectAction.skinIDList != null)
        {
            parentNode.AppendChild(BuffDataMgrForEditor.CreateProps("skinIDList", buffEffectAction.skinIDList.ToString()));
        }
        parentNode.AppendChild(BuffDataMgrForEditor.CreateProps("time", buffEffectAction.time.ToString()));
        parentNode.AppendChild(BuffDataMgrForEditor.CreateProps("attachName", buffEffectAction.attachName));
        // This check comes after resid, skinIDList, time and attachName are written, so a failure
        // leaves those in the element; isSaveOK being false still blocks the save.
        if (buffEffectAction.locationType == BuffEffectLocationType.None)
        {
            this.DisplayDialog("Error Saving", "保存失败 特效位置类型不能为空", "Ok");
            this.isSaveOK = false;
            return;
        }
        parentNode.AppendChild(BuffDataMgrForEditor.CreateProps("locationType", ((int)buffEffectAction.locationType).ToString()));
        parentNode.AppendChild(BuffDataMgrForEditor.CreateProps("withOutScale", buffEffectAction.withOutScale.ToString()));
        parentNode.AppendChild(BuffDataMgrForEditor.CreateProps("effectType", ((int)buffEffectAction.effectType).ToString()));
        // ToString("R") prints the value with round-trip precision, and Substring drops the first
        // and last characters. So text printed as "(0, 1.5, 0)" is stored as "0, 1.5, 0".
        parentNode.AppendChild(BuffDataMgrForEditor.CreateProps("offset", buffEffectAction.offset.ToString("R").Substring(1, buffEffectAction.offset.ToString("R").Length - 2)));
        parentNode.AppendChild(BuffDataMgrForEditor.CreateProps("rotation", buffEffectAction.rotation.ToString("R").Substring(1, buffEffectAction.rotation.ToString("R").Length - 2)));
        parentNode.AppendChild(BuffDataMgrForEditor.CreateProps("scale", buffEffectAction.scale.ToString("R").Substring(1, buffEffectAction.scale.ToString("R").Length - 2)));
        parentNode.AppendChild(BuffDataMgrForEditor.CreateProps("triggerType", ((int)buffEffectAction.triggerType).ToString()));
        parentNode.AppendChild(BuffDataMgrForEditor.CreateProps("eventType", buffEffectAction.eventType));
        parentNode.AppendChild(BuffDataMgrForEditor.CreateProps("delayRemove", buffEffectAction.delayRemove.ToString()));
        parentNode.AppendChild(BuffDataMgrForEditor.CreateProps("removeFromParent", buffEffectAction.removeFromParent.ToString()));
        parentNode.AppendChild(BuffDataMgrForEditor.CreateProps("playTrigger", buffEffectAction.playTrigger.ToString()));
        parentNode.AppendChild(BuffDataMgrForEditor.CreateProps("endPlayTrigger", buffEffectAction.endPlayTrigger.ToString()));
        parentNode.AppendChild(BuffDataMgrForEditor.CreateProps("forceRemoveEndTrigger", buffEffectAction.forceRemoveEndTrigger.ToString()));
        parentNode.AppendChild(BuffDataMgrForEditor.CreateProps("endPlayTime", buffEffectAction.endPlayTime.ToString()));
    }

    private void MotionEffectToXML(XmlElement parentNode, BuffAction _action)
    {
        // Same required checks and shared fields as EffectToXML, plus motionEffectType. It omits
        // effectType, triggerType, eventType, removeFromParent and forceRemoveEndTrigger.
        BuffMotionEffectAction buffEffectAction = _action as BuffMotionEffectAction;
        if (string.IsNullOrEmpty(buffEffectAction.resID))
        {
            this.DisplayDialog("Error Saving", "保存失败 特效路径不能为空", "Ok");
            this.isSaveOK = false;
            return;
        }
        parentNode.AppendChild(BuffDataMgrForEditor.CreateProps("resid", buffEffectAction.resID.ToString().ToLower()));
        if (buffEffectAction.skinIDList != null)
        {
            parentNode.AppendChild(BuffDataMgrForEditor.CreateProps("skinIDList", buffEffectAction.skinIDList.ToString()));
        }
        parentNode.AppendChild(BuffDataMgrForEditor.CreateProps("time", buffEffectAction.time.ToString()));
        parentNode.AppendChild(BuffDataMgrForEditor.CreateProps("attachName", buffEffectAction.attachName));
        if (buffEffectAction.locationType == BuffEffectLocationType.None)
        {
            this.DisplayDialog("Error Saving", "保存失败 特效位置类型不能为空", "Ok");
            this.isSaveOK = false;
            return;
        }
        parentNode.AppendChild(BuffDataMgrForEditor.CreateProps("locationType", ((int)buffEffectAction.locationType).ToString()));
        parentNode.AppendChild(BuffDataMgrForEditor.CreateProps("withOutScale", buffEffectAction.withOutScale.ToString()));

        parentNode.AppendChild(BuffDataMgrForEditor.CreateProps("motionEffectType", ((int)buffEffectAction.motionEffectType).ToString()));
        parentNode.AppendChild(BuffDataMgrForEditor.CreateProps("offset", buffEffectAction.offset.ToString("R").Substring(1, buffEffectAction.offset.ToString("R").Length - 2)));
        parentNode.AppendChild(BuffDataMgrForEditor.CreateProps("rotation", buffEffectAction.rotation.ToString("R").Substring(1, buffEffectAction.rotation.ToString("R").Length - 2)));
        parentNode.AppendChild(BuffDataMgrForEditor.CreateProps("scale", buffEffectAction.scale.ToString("R").Substring(1, buffEffectAction.scale.ToString("R").Length - 2)));
        parentNode.AppendChild(BuffDataMgrForEditor.CreateProps("delayRemove", buffEffectAction.delayRemove.ToString()));
        parentNode.AppendChild(BuffDataMgrForEditor.CreateProps("playTrigger", buffEffectAction.playTrigger.ToString()));
        parentNode.AppendChild(BuffDataMgrForEditor.CreateProps("endPlayTrigger", buffEffectAction.endPlayTrigger.ToString()));
        parentNode.AppendChild(BuffDataMgrForEditor.CreateProps("endPlayTime", buffEffectAction.endPlayTime.ToString()));

        // Circle settings are written only for the CIRCLE motion type; other motion types store
        // none of them.
        if (buffEffectAction.motionEffectType == MotionEffectType.CIRCLE)
        {
            parentNode.AppendChild(BuffDataMgrForEditor.CreateProps("startAngle", buffEffectAction.startAngle.ToString()));
            parentNode.AppendChild(BuffDataMgrForEditor.CreateProps("degreeSpeed", buffEffectAction.degreeSpeed.ToString()));
            parentNode.AppendChild(BuffDataMgrForEditor.CreateProps("circleRadius", buffEffectAction.circleRadius.ToString()));
            parentNode.AppendChild(BuffDataMgrForEditor.CreateProps("crossObstacle", buffEffectAction.crossObstacle.ToString()));
            parentNode.AppendChild(BuffDataMgrForEditor.CreateProps("autoJustFace", buffEffectAction.autoJustFace.ToString()));
            parentNode.AppendChild(BuffDataMgrForEditor.CreateProps("hitDestroy", buffEffectAction.hitDestroy.ToString()));
            parentNode.AppendChild(BuffDataMgrForEditor.CreateProps("hitDemageSkillID", buffEffectAction.hitDemageSkillID.ToString()));
            parentNode.AppendChild(BuffDataMgrForEditor.CreateProps("whenBuffIdAddedOvrride", buffEffectAction.whenBuffIdAddedOvrride.ToString()));
            parentNode.AppendChild(BuffDataMgrForEditor.CreateProps("whenBuffIdAddedOvrrideHitDemageSkillID", buffEffectAction.whenBuffIdAddedOvrrideHitDemageSkillID.ToString()));
            parentNode.AppendChild(BuffDataMgrForEditor.CreateProps("whenBuffIdAddedOvrrideEffectPlayTrigger", buffEffectAction.whenBuffIdAddedOvrrideEffectPlayTrigger.ToString()));
            parentNode.AppendChild(BuffDataMgrForEditor.CreateProps("whenBuffIdAddedOvrrideMoveSpeed", buffEffectAction.whenBuffIdAddedOvrrideMoveSpeed.ToString()));
        }
    }

    private void SoundToXML(XmlElement parentNode, BuffAction _action)
    {
        BuffSoundAction buffSoundAction = _action as BuffSoundAction;
        // eventType and sound are strings and go in as they are.
        parentNode.AppendChild(BuffDataMgrForEditor.CreateProps("triggerType", ((int)buffSoundAction.triggerType).ToString()));
        parentNode.AppendChild(BuffDataMgrForEditor.CreateProps("eventType", buffSoundAction.eventType));
        parentNode.AppendChild(BuffDataMgrForEditor.CreateProps("sound", buffSoundAction.sound));
        parentNode.AppendChild(BuffDataMgrForEditor.CreateProps("loop", buffSoundAction.loop.ToString()));
        parentNode.AppendChild(BuffDataMgrForEditor.CreateProps("onlySelf", buffSoundAction.onlySelf.ToString()));
        parentNode.AppendChild(BuffDataMgrForEditor.CreateProps("downOtherSoundVolume", buffSoundAction.downOtherSoundVolume.ToString()));
    }

    public void KeyEventToXML(XmlElement parentNode, BuffAction _action)
    {
        BuffKeyEventAction buffKeyEventAction = _action as BuffKeyEventAction;
        parentNode.AppendChild(BuffDataMgrForEditor.CreateProps("eventType", buffKeyEventAction.eventType));
        parentNode.AppendChild(BuffDataMgrForEditor.CreateProps("eventParam", buffKeyEventAction.eventParam));
        // Booleans in this writer are lower-cased, giving "true" or "false".
        parentNode.AppendChild(BuffDataMgrForEditor.CreateProps("dispatch", buffKeyEventAction.dispatch.ToString().ToLower()));
        parentNode.AppendChild(BuffDataMgrForEditor.CreateProps("onlySelf", buffKeyEventAction.onlySelf.ToString().ToLower()));
    }

    public void ScreenColorToXML(XmlElement parentNode, BuffAction _action)
    {
        BuffScreenColorAction buffScreenColorAction = _action as BuffScreenColorAction;
        parentNode.AppendChild(BuffDataMgrForEditor.CreateProps("setFromColor", buffScreenColorAction.setFromColor.ToString().ToLower()));
        // Each colour becomes its r, g, b and a components joined by commas, e.g. "1,0.5,0,1".
        parentNode.AppendChild(BuffDataMgrForEditor.CreateProps("fromColors", string.Concat(new object[]
        {
            buffScreenColorAction.fromColor.r,
            ",",
            buffScreenColorAction.fromColor.g,
            ",",
            buffScreenColorAction.fromColor.b,
            ",",
            buffScreenColorAction.fromColor.a
        })));
        parentNode.AppendChild(BuffDataMgrForEditor.CreateProps("toColors", string.Concat(new object[]
        {
            buffScreenColorAction.toColor.r,
            ",",
            buffScreenColorAction.toColor.g,
            ",",
            buffScreenColorAction.toColor.b,
            ",",
            buffScreenColorAction.toColor.a
        })));
        parentNode.AppendChild(BuffDataMgrForEditor.CreateProps("time", buffScreenColorAction.time.ToString()));
        parentNode.AppendChild(BuffDataMgrForEditor.CreateProps("fadeOutTime", buffScreenColorAction.fadeOutTime.ToString()));
        parentNode.AppendChild(BuffDataMgrForEditor.CreateProps("hideWhenFinished", buffScreenColorAction.hideWhenFinished.ToString().ToLower()));
    }

    public void CameraToXML(XmlElement parentNode, BuffAction _action)
    {
        BuffCameraAction buffCameraAction = _action as BuffCameraAction;
        parentNode.AppendChild(BuffDataMgrForEditor.CreateProps("triggerType", ((int)buffCameraAction.triggerType).ToString()));
        parentNode.AppendChild(BuffDataMgrForEditor.CreateProps("eventType", buffCameraAction.eventType.ToString()));
        parentNode.AppendChild(BuffDataMgrForEditor.CreateProps("shakeType", ((int)buffCameraAction.shakeType).ToString()));
        parentNode.AppendChild(BuffDataMgrForEditor.CreateProps("shakePower", buffCameraAction.shakePower.ToString()));
        parentNode.AppendChild(BuffDataMgrForEditor.CreateProps("shakeTime", buffCameraAction.shakeTime.ToString()));
        parentNode.AppendChild(BuffDataMgrForEditor.CreateProps("shakeFreq", buffCameraAction.shakeFreq.ToString()));
        // shakeDir is trimmed the same way as the effect vectors, losing its first and last
        // characters.
        parentNode.AppendChild(BuffDataMgrForEditor.CreateProps("shakeDir", buffCameraAction.shakeDir.ToString("R").Substring(1, buffCameraAction.shakeDir.ToString("R").Length - 2)));
    }

    public void EvoUpdateMaterialToXML(XmlElement parentNode, BuffAction _action)
    {
        BuffEVOMaterialUpdateAction buffEVOMaterialUpdateAction = _action as BuffEVOMaterialUpdateAction;
        parentNode.AppendChild(BuffDataMgrForEditor.CreateProps("triggerType", ((int)buffEVOMaterialUpdateAction.triggerType).ToString()));
        // The evoMaterials element is added even when the array is null, in which case it stays
        // empty.
        XmlElement xmlElement = BuffDataMgrForEditor.doc.CreateElement("evoMaterials");
        parentNode.AppendChild(xmlElement);
        if (buffEVOMaterialUpdateAction.evoMaterials != null)
        {
            for (int i = 0; i < buffEVOMaterialUpdateAction.evoMaterials.Length; i++)
            {
                this.EVOMaterialUpdateToXML(xmlElement, buffEVOMaterialUpdateAction.evoMaterials[i]);
            }
        }
    }

    /// <summary>
    /// Writes one evoMaterial element per entry, with every value written through ToString.
    /// </summary>
    private void EVOMaterialUpdateToXML(XmlElement parentNode, BuffEVOMaterialUpdate animation)
    {
        XmlElement xmlElement = BuffDataMgrForEditor.doc.CreateElement("evoMaterial");
        parentNode.AppendChild(xmlElement);
        xmlElement.AppendChild(BuffDataMgrForEditor.CreateProps("propertyName", animation.propertyName.ToString()));
        xmlElement.AppendChild(BuffDataMgrForEditor.CreateProps("startValue", animation.startValue.ToString()));
        xmlElement.AppendChild(BuffDataMgrForEditor.CreateProps("endValue", animation.endValue.ToString()));
        xmlElement.AppendChild(BuffDataMgrForEditor.CreateProps("fadeTime", animation.fadeTime.ToString()));
        xmlElement.AppendChild(BuffDataMgrForEditor.CreateProps("duration", animation.duration.ToString()));
    }

    private void StateChangeToXML(XmlElement parentNode, BuffAction _action)
    {
        BuffStateChangeAction buffStateChangeAction = _action as BuffStateChangeAction;
        // The four flags are lower-cased; the two skill values keep their plain ToString output.
        parentNode.AppendChild(BuffDataMgrForEditor.CreateProps("canMove", buffStateChangeAction.canMove.ToString().ToLower()));
        parentNode.AppendChild(BuffDataMgrForEditor.CreateProps("isRotation", buffStateChangeAction.isRotation.ToString().ToLower()));
        parentNode.AppendChild(BuffDataMgrForEditor.CreateProps("isCanUseSkill", buffStateChangeAction.isCanUseSkill.ToString().ToLower()));
        parentNode.AppendChild(BuffDataMgrForEditor.CreateProps("isBreakSkill", buffStateChangeAction.isBreakSkill.ToString().ToLower()));
        parentNode.AppendChild(BuffDataMgrForEditor.CreateProps("changeNormalSkillID", buffStateChangeAction.changeNormalSkillID.ToString()));
        parentNode.AppendChild(BuffDataMgrForEditor.CreateProps("changeNormalSkillUseCount", buffStateChangeAction.changeNormalSkillUseCount.ToString()));
    }

    /// <summary>
    /// Both overloads return false without showing anything. Callers that branch on the result take
    /// the cancel path, and the messages passed to them are not displayed.
    /// </summary>
    public bool DisplayDialog(string title, string message, string ok)
    {
        return false;
    }

    public bool DisplayDialog(string title, string message, string ok, string cancel)
    {
        return false;
    }

    /// <summary>
    /// Null gives an empty string instead of throwing.
    /// </summary>
    public string ToLower(string v)
    {
        if (v == null)
        {
            return string.Empty;
        }
        return v.ToLower();
    }

    public List<string> actionTypeString;
    public int[] targetTypeInt;
    private Buff _currentBuff;
    /// <summary>
    /// After InitBuffConfigs this is the same dictionary object as BuffManager's rawBuffs.
    /// </summary>
    public Dictionary<int, Buff> mRawBuffs;
    /// <summary>
    /// Shared by CreateProps and every XML writer; set only by ExportSkillData.
    /// </summary>
    private static XmlDocument doc;
    private static XmlElement root;

    /// <summary>
    /// Sort order for ActionCompare, listing action type values in the order they should appear.
    /// </summary>
    private static List<int> rank = new List<int>
    {
        1,
        2,
        3,
        4
    };

    /// <summary>
    /// Cleared by any failed action check during an export. ExportSkillData resets it at the start
    /// and writes the file only if it is still true.
    /// </summary>
    private bool isSaveOK;
}
