/*
 * Skeleton for a GUIBase screen: Init does nothing, Update polls bike input every frame, and OnGUI
 * only opens the window group, sets focus and closes it; EndUI disables the component.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GUITemplate : GUIBase {
	
	public GUITemplate(){
	}
	
	public override IEnumerator Init(CInitData data){
		
		// 初期化を子クラスで
		
		yield break;
	}
	
	public override void StartUI(CStartData data){
	}
	
	private void Update(){
		// 入力処理を子クラスで
		
		CheckBikeInput();
	}
	
	public override void OnGUI () {
		GUI.BeginGroup(m_rWindow);
		GUI.depth = 3;
		
		// 表示処理を子クラスで
		
		SetGUIFocus();
		GUI.EndGroup();
	}
	
	public override void EndUI () {
		enabled = false;
	}
	
	public override void DestroyUI () {
		// これから削除されるという処理を子クラスで
	}
}
