/*
 * Base AI step: Begin marks it running, Complate sets the complete flag and then calls OnComplate
 * with itself, and Update and FixedUpdate do nothing until a subclass overrides them.
 */
using UnityEngine;
using System;

public class RobotAIItem : IAI,IRobotAIItem {


	private Action<IAI> _onComplate;

	public Action<IAI> OnComplate { get{ return _onComplate;} set{_onComplate = value;}}

	private bool _isComplate = false;

	private RobotAIManager _robotAIManager;

	public virtual void Begin(){
		_isRunning = true;
	}
	public virtual void Update(){
	}
	public virtual void FixedUpdate(){
	}

	public bool IsComplate{ get{ return _isComplate ;}}
	public void Complate(){
		_isComplate = true;

		if (OnComplate != null) {
			OnComplate(this);
		}
	}

	public RobotAIManager RobotAIManager{ get{ return _robotAIManager;} set{_robotAIManager = value;}}

	private bool _isRunning = true;
	public bool IsRunning{get {return _isRunning;} protected set {_isRunning = value;}}

}
