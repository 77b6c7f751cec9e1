/*
 * Queues routines and starts them on the next Update, in the order they were added. Each one runs
 * inside InternalCorotine, which waits for it to finish, calls its callback unless stop was set,
 * and then returns the entry to ObjectPool.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CoroutineManager : SingletonMonoBehaviour<CoroutineManager>
{
	public class CorotineInfo
	{
		public IEnumerator routine;
		public Action<object> callBack;
		public object args;
		public bool stop;

		public static CoroutineManager.CorotineInfo Creator()
		{
			return new CoroutineManager.CorotineInfo();
		}
	}

	public List<CoroutineManager.CorotineInfo> corotineList = new List<CoroutineManager.CorotineInfo>();

	public void BeginCorotine(IEnumerator routine, Action<object> callBack, object args = null)
	{
		CoroutineManager.CorotineInfo objectCustom = ObjectPool.GetObject<CoroutineManager.CorotineInfo>(new object[0]);
		objectCustom.routine = routine;
		objectCustom.callBack = callBack;
		objectCustom.args = args;
		objectCustom.stop = false;
		this.corotineList.Add(objectCustom);
	}

	public void EndCortine(CoroutineManager.CorotineInfo corotine)
	{
		// An entry that is still listed has not started yet, so it is dropped and pooled at once.
		// Otherwise only its callback is suppressed.
		if (this.corotineList.Contains(corotine))
		{
			this.corotineList.Remove(corotine);
			ObjectPool.DisposeObject(corotine);
		}
		else
		{
			corotine.stop = true;
		}
	}

	internal IEnumerator InternalCorotine(CoroutineManager.CorotineInfo corotineInfo)
	{
		// The callback waits until the nested routine completes.
		yield return corotineInfo.routine;
		if (corotineInfo != null && !corotineInfo.stop)
		{
			corotineInfo.callBack(corotineInfo.args);
		}
		ObjectPool.DisposeObject(corotineInfo);
	}

	public void Update()
	{
		// This drains the whole list each frame, oldest entry first.
		while (this.corotineList.Count > 0)
		{
			base.StartCoroutine(this.InternalCorotine(this.corotineList[0]));
			this.corotineList.RemoveAt(0);
		}
	}
}
