/*
 * Places the object at the given point. When canFly is set, it adds an NGUI TweenPosition that
 * ping-pongs between 3 units above the point and the point itself, using a BounceIn curve.
 */
using UnityEngine;

public class Epic_Sprite : MonoBehaviour {

    public bool canMove;
    public bool canAnimate;
    public bool canFly;

    public void OnCreated(Vector2 newPos)
    {
        float newX = newPos.x;
        float newY = newPos.y;
        
        transform.position = new Vector2(newX, newY);

        if (canFly)
        {
            TweenPosition tween = gameObject.AddComponent<TweenPosition>();

            tween.from = new Vector3(newX, newY + 3);
            tween.to = new Vector3(newX, newY);
            tween.style = UITweener.Style.PingPong;
            tween.method = UITweener.Method.BounceIn;
            tween.enabled = true;
        }
    }
}
