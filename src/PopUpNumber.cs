/*
 * Moves to a world position, sets the text and replays its tween; a position tween, if present,
 * rises two units from there.
 */
using UnityEngine;

public class PopUpNumber : MonoBehaviour
{
	public UnityEngine.UI.Text label;
	public UIPlayTween tweener;
	private TweenPosition tweenPos;
	private Transform _transform;

	void Awake(){
		tweenPos = GetComponent<TweenPosition>();
		_transform = transform;
	}

	public void ShowText(string text, Vector2 pos){
		_transform.position = pos;

		if (tweenPos) {
			tweenPos.from = pos;
			tweenPos.to = pos + new Vector2(0, 2);
		}

		label.text = text;
		tweener.Play (true);
	}

	public void DoDeactivate(){
		gameObject.SetActive(false);
	}
}
