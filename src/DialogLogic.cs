/*
 * Shows one modal dialog at a time and queues any others. A title, text, optional sprite and a
 * button set are chosen by dialog type. Callers use SetupDialog through the static _instance. The
 * dialog's buttons call OnConfirm, OnAccept or OnCancel, which raise static events. While enabled,
 * the component subscribes HideDialog to all three events, so any button closes the dialog and
 * shows the next queued request. Other scripts add their own handlers to the same events to react
 * to the player's choice. The share methods post the current total score through the share
 * utility.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class DialogInfo
{
	public string title;
	public string content;
	public DialogType type;
	public AudioClip soundClip;
	public Sprite sprite;

	public DialogInfo(string tit, string con, DialogType typ, AudioClip clip, Sprite spr)
	{
		title = tit;
		content = con;
		type = typ;
		soundClip = clip;
		sprite = spr;
	}
}

/// <summary>
/// Shows one dialog at a time; requests made while one is showing wait in dialogQueue and are shown
/// first-in first-out as each is hidden.
/// </summary>
public class DialogLogic : MonoBehaviour {

	public GameObject dialogBox;
	
	private UIPlayTween _tweener;

	public UILabel titleLabel;
	public UILabel contentLabel;
	public UI2DSprite contentSprite;

	public GameObject confirmOption;
	public GameObject okOption;
	public GameObject shareOption;

	/// <summary>
	/// Items are appended at the end and taken from index 0.
	/// </summary>
	public static List<DialogInfo> dialogQueue;
	/// <summary>
	/// True from the end of SetupDialog until HideDialog runs, and while true SetupDialog only
	/// queues. It is static, so every caller shares one flag.
	/// </summary>
	public static bool isShowing;
	
	void Awake()
	{
		_instance = this;
		
		_tweener = GetComponent<UIPlayTween>();
		_tweener.resetOnPlay = true;

		// Recreated on every Awake, so any dialogs still queued or showing when the scene reloads
		// are dropped.
		dialogQueue = new List<DialogInfo>();
		isShowing = false;
	}

	void OnEnable()
	{
		// Handlers added here run before any handler another script adds later, because a
		// multicast event calls its handlers in subscription order.
		dialogConfirm += HideDialog;
		dialogAccept += HideDialog;
		dialogCancel += HideDialog;
	}

	void OnDisable()
	{
		dialogConfirm -= HideDialog;
		dialogAccept -= HideDialog;
		dialogCancel -= HideDialog;
	}

	public void SetupDialog(DialogInfo info)
	{
		SetupDialog(info.title, info.content, info.type, info.soundClip, info.sprite);
	}

	public void SetupDialog(string title, string content, DialogType type, AudioClip soundClip = null, Sprite sprite = null)
	{
		if (isShowing)
		{
			// A queued request changes no UI and plays no sound now; its clip plays when
			// HideDialog dequeues it.
			var dialog = new DialogInfo(title, content, type, soundClip, sprite);
			
			dialogQueue.Add(dialog);
			return;
		}

		Debug.Log("Setting up dialog box");
		dialogBox.SetActive(true);

		if (_tweener)
		{
			_tweener.Play(true);
		}

		if (GetComponent<AudioSource>() && soundClip)
		{
			GetComponent<AudioSource>().PlayOneShot(soundClip, Jukebox.GetSFXVolume());
		}

		// Clears every button set so that only the one picked by type below is visible. A type the
		// switch does not handle leaves no buttons shown.
		DisableAll();

		titleLabel.text = title;
		contentLabel.text = content;
		
		if (sprite)
		{
			contentSprite.gameObject.SetActive(true);
			contentSprite.sprite2D = sprite;
			CosmeticManager.ResizeSprite(contentSprite, 200);
			Debug.Log("Sprite Unlocked: " + sprite.texture.name);
		}
		else
		{
			contentSprite.sprite2D = null;
			contentSprite.gameObject.SetActive(false);
		}

		if (contentSprite.sprite2D)
		{
			contentSprite.MakePixelPerfect();
		}

		switch (type)
		{
			case DialogType.ALERT: //OK only
				okOption.SetActive(true);
				break;
			case DialogType.CONFIRMATION: //OK/Cancel
				confirmOption.SetActive(true);
				break;
			case DialogType.SHARE: //Share options
				shareOption.SetActive(true);
				break;
			case DialogType.UNLOCK: //OK only
				okOption.SetActive(true);
				break;
		}
		// Set only after the box is filled, so a SetupDialog call made from HideDialog shows its
		// item instead of re-queuing it.
		isShowing = true;
	}

	void DisableAll()
	{
		confirmOption.SetActive(false);
		okOption.SetActive(false);
		shareOption.SetActive(false);
	}

	public void HideDialog()
	{
		// Must be cleared before dequeuing; otherwise SetupDialog would put the next item straight
		// back into the queue. With a queue of [A, B], A is shown and then removed, leaving [B].
		isShowing = false;

		if (dialogQueue.Count > 0)
		{
			SetupDialog(dialogQueue[0]);
			dialogQueue.RemoveAt(0);
		}
		else
		{
			dialogBox.gameObject.SetActive(false);
		}
	}

	public static DialogLogic _instance = null;
	public delegate void DialogAction();
	public static event DialogAction dialogConfirm;
	public static event DialogAction dialogAccept;
	public static event DialogAction dialogCancel;

	public void OnConfirm()
	{
		// Raising an event with no subscribers would throw, which is why there is a null check;
		// OnAccept and OnCancel guard the same way.
		if (dialogConfirm != null)
		{
			dialogConfirm();
		}
	}

	public void OnAccept()
	{
		if (dialogAccept != null)
		{
			dialogAccept();
		}
	}

	public void OnCancel()
	{
		if (dialogCancel != null)
		{
			dialogCancel();
		}
	}

	public static event DialogAction OnFacebookPressed;
	public static event DialogAction OnTwitterPressed;

	public void ShareViaIntent()
	{
		AchievementController.SubmitAchievementFromString("Share_Score", 1);
		SPShareUtility.ShareMedia("#cloudbounce: New Highscore!", "I just got a score of " + Character.GetTotalScore().ToString() + 
		                          "! Come try and beat it! #cloudbounce #highscore");
	}

	public void FacebookPressed()
	{
		SPShareUtility.FacebookShare("I just got a score of " + Character.GetTotalScore().ToString() + "! Come try and beat it! #cloudbounce");
	}

	public void TwitterPressed()
	{
		SPShareUtility.TwitterShare("I just got a score of " + Character.GetTotalScore().ToString() + "! Come try and beat it! #cloudbounce");
	}
}
