/*
 * Base pop-up that animates its animationPart in when enabled and out when hidden. It either
 * scales with LeanTween, slides horizontally with iTween, or does not animate at all. Start
 * actions run after the show animation ends. Hide actions run before the dialog removes itself
 * from UILoader, resets the time scale and destroys its object. The setters return the dialog so
 * calls can be chained.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


namespace Turkey {
public class Dialog : MonoBehaviour {
	public GameObject animationPart;
	public AnimationType animationType;
    public Vector3 scaleFrom = new Vector3(0.3f, 0.3f, 0.3f);
	public Vector3 scaleTo = Vector3.one;
	/// <summary>
	/// Show sets this to false, and Hide and HideAndCleanUp set it to true, so other code can tell
	/// a closing dialog apart.
	/// </summary>
	[HideInInspector] public bool isHiding = false;
	
	protected List<Action> OnHideEndActionList = new List<Action>();
	protected List<Action> OnStartEndActionList = new List<Action>();

	public enum AnimationType {
		None,
		Scale,
		Move
	}

	/// <summary>
	/// Appends to the hide actions, unlike SetOnHideCompleteAction, which replaces them. Null is
	/// ignored.
	/// </summary>
	public Dialog AddOnHideCompleteAction(Action action) {
		if (action != null) {
			OnHideEndActionList.Add(action);
		}
		return this;
	}

	public Dialog SetOnHideCompleteAction(Action action) {
		OnHideEndActionList.Clear();
		
		if (action != null) {
			OnHideEndActionList.Add(action);
		}
		return this;
	}

	/// <summary>
	/// Sets the start pose before Show runs. The in-animations then begin from scale 0.6 and x =
	/// -700 respectively.
	/// </summary>
	void OnEnable() {
			switch (animationType) {
				case AnimationType.Scale:
					animationPart.GetComponent<RectTransform>().localScale = scaleFrom;
					break;
				case AnimationType.Move:
					animationPart.GetComponent<RectTransform>().localPosition = new Vector3(-1000, 0, 0);
					break;
				
			}

			Show();
	}

	public virtual void Show() {
		isHiding = false;
		Debug.Log("Dialog Show is Called " + gameObject.name);

		switch (animationType) {
			case AnimationType.None:
				break;
			case AnimationType.Scale:
				ScaleAnimationIn();
				break;
			case AnimationType.Move:
				MoveAnimationIn();
				break;
		}
	}

	public virtual void Hide() {
		isHiding = true;
		switch (animationType) {
			case AnimationType.None:
				HideAndCleanUp();
				break;
			case AnimationType.Scale:
				ScaleAnimationOut();
				break;
			case AnimationType.Move:
				MoveAnimationOut();
				break;
		}
	}

	/// <summary>
	/// Hide actions run in order before the removal and the destroy. An exception from any step is
	/// caught and logged, and every step after it is skipped.
	/// </summary>
	public virtual void HideAndCleanUp() {
		try {
			Debug.Log("Dialog Destroy is Called " + gameObject.name +" OnHideEndActionList count:"+OnHideEndActionList.Count);
			isHiding = true;

			for (int i = 0; i < OnHideEndActionList.Count; i++) {
				if (OnHideEndActionList[i] != null) {
					OnHideEndActionList[i]();
				}
			}
			UILoader.Instance.RemoveDialog(this);

			// Any dialog that closes this way resets the time scale to 1, no matter what set it.
			if (Time.timeScale != 1.0f) {
				Time.timeScale = 1.0f;
			}
			Destroy(gameObject);
		} catch (Exception e) {
			Debug.LogError(e.StackTrace);
		}
	}

	/// <summary>
	/// Replaces any earlier start actions. Passing null leaves the list empty.
	/// </summary>
	public Dialog SetOnStartEndAction(Action action) {
		OnStartEndActionList.Clear();
		
		if (action != null) {
			OnStartEndActionList.Add(action);
		}
		return this;
	}
    
	/// <summary>
	/// Runs only from the in-animation's completion callback. AnimationType.None starts no tween,
	/// so this never runs for it.
	/// </summary>
	void StartEndActionRun() {
		try {
			for (int i = 0; i < OnStartEndActionList.Count; i++) {
				if (OnStartEndActionList[i] != null) {
					OnStartEndActionList[i]();
				}
			}
		} catch (Exception e) {
			Debug.LogError(e.StackTrace);
		}
	}

	protected virtual void ScaleAnimationIn() {
        animationPart.GetComponent<RectTransform>().localScale = new Vector3(.6f, .6f, 1);

		// Tweens the scale from 0.6 to scaleTo over 0.3 s. setIgnoreTimeScale keeps the tween
		// running even when Time.timeScale is 0.
		LeanTween.scale(animationPart, scaleTo, 0.3f).setEaseOutBack().setIgnoreTimeScale(true).setOnComplete(StartEndActionRun);
	}

	protected virtual void ScaleAnimationOut() {
		LeanTween.scale(animationPart, Vector3.zero, 0.3f).setEaseInBack().setIgnoreTimeScale(true).setOnComplete(HideAndCleanUp);
	}

	protected virtual void MoveAnimationIn() {
		// Tweens a float from -700 to 0 over 0.5 s and writes it to x on every update, with y and
		// z held at 0.
		iTween.ValueTo(animationPart, iTween.Hash("from", -700.0f, "to", 0.0f, "time", 0.5f, "easeType", iTween.EaseType.easeOutBack
			, "onupdate", (Action<System.Object>)((newVal) => {
				Vector3 tempPos = new Vector3((float)newVal, 0, 0);
				animationPart.GetComponent<RectTransform>().localPosition = tempPos;
			}), "oncomplete", (Action<System.Object>)(a => {
				StartEndActionRun();
			}))
		);
	}

	protected virtual void MoveAnimationOut() {
		// Slides from x = 0 to -1000 over 0.3 s and then calls HideAndCleanUp.
		iTween.ValueTo(animationPart, iTween.Hash("from", 0.0f, "to", -1000.0f, "time", 0.3f, "easeType", iTween.EaseType.easeInBack
			, "onupdate", (Action<System.Object>)((newVal) => {
				Vector3 tempPos = new Vector3((float)newVal, 0, 0);
				animationPart.GetComponent<RectTransform>().localPosition = tempPos;
			}), "oncomplete", (Action<System.Object>)(a => {
				HideAndCleanUp();
			}))
		);
	}
}
}
