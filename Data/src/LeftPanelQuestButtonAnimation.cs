/*
 * Slides the quest button in when the left panel reports a quest popup and slides it back after
 * ten seconds. Show plays the tween forward, its finish callback starts the Hide coroutine, and a
 * repeat Show while shown restarts that wait.
 */
using UnityEngine;
using System.Collections;

public class LeftPanelQuestButtonAnimation : MonoBehaviour
{
	private const int QuestShowTime = 10;

	private TweenPosition _tween;
	private bool _isShowed;

	void Start()
	{
		_tween = GetComponent<TweenPosition>();
		_tween.AddOnFinished(OnTweenFinished);

		Ngui.gui.LeftPanel.QuestPopuped += LeftPanelOnQuestPopuped;
	}

	void LeftPanelOnQuestPopuped(object sender, System.EventArgs eventArgs)
	{
		Show(0.5f);
	}

	public void Show(float startDelay = 0)
	{
		if (_tween == null) return;

		if (_isShowed)
		{
			OnTweenFinished();
		}
		else
		{
			_isShowed = true;
			_tween.delay = startDelay;
			_tween.PlayForward();
		}
	}

	private void OnTweenFinished()
	{
		// Reverse playback also ends in this callback, but Hide has already cleared _isShowed, so
		// no new hide starts.
		if (!_isShowed) return;

		StopAllCoroutines();
		StartCoroutine(Hide());
	}

	private IEnumerator Hide()
	{
		if (_tween == null) yield break;

		yield return new WaitForSeconds(QuestShowTime);

		_tween.PlayReverse();
		_isShowed = false;
	}
}
