/*
 * Runs a flat list of AI items: Update and FixedUpdate call the matching method on every item that
 * is running and not complete, then remove completed items. The manager is running by default and
 * never reports itself complete, so it can sit inside another manager's list.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class AIManager : IAI {

	private Action<IAI> _onComplate;
	public Action<IAI> OnComplate { get{ return _onComplate;} set{_onComplate = value;}}
	protected List<IAI> AIList = new List<IAI>();

	public virtual void Begin(){
	}

	public virtual void Update(){
		if(AIList != null){
			for(int index = 0 ; index < AIList.Count ; index ++){
				var ai = AIList[index];
				if(ai.IsRunning && !ai.IsComplate){
					ai.Update();
				}
			}
			clearComplateAI();
		}
	}
	
	private void clearComplateAI(){
		if(AIList != null){
			// Walks backwards so RemoveAt does not shift items that are still to be checked.
			for(int index = AIList.Count - 1 ; index >= 0 ; index --){
				if(AIList[index].IsComplate){
					AIList.RemoveAt(index);
				}
			}
		}
	}
	
	public virtual void FixedUpdate(){
		if(AIList != null){
			for(int index = 0 ; index < AIList.Count ; index ++){
				var ai = AIList[index];
				if(ai.IsRunning && !ai.IsComplate){
					ai.FixedUpdate();
				}
			}
			clearComplateAI();
		}
	}
	
	public bool IsComplate{ get{ return false ;}}

	private bool _isRunning = true;
	public bool IsRunning{get {return _isRunning;} protected set {_isRunning = value;}}
	
}
