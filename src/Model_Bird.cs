/*
 * Decorative bird that patrols between its starting x and the mirrored x with no end.
 */
using DG.Tweening;
using UnityEngine;

public class Model_Bird : MonoBehaviour
{
    public VelviBex.SpineRole m_RoleAni;


    /*鸟儿飞行动画使用
     */
    void Start()
    {
        fly();
    }
	public void fly() {
		// For example, starting at x 3 it moves to -3 over 7 seconds, flips its x scale almost at
		// once, returns to 3 and flips back. SetLoops(-1) repeats this without end.
		float time = 7;
		float curScaleX = gameObject.transform.localScale.x;
		float curLocalPosX = gameObject.transform.localPosition.x;
		Sequence mySequence = DOTween.Sequence();
		mySequence.Append(gameObject.transform.DOLocalMoveX(0-curLocalPosX, time));
		mySequence.Append(gameObject.transform.DOScaleX(0-curScaleX, 0.01f));
		mySequence.Append(gameObject.transform.DOLocalMoveX(curLocalPosX, time));
		mySequence.Append(gameObject.transform.DOScaleX(curScaleX, 0.01f));
		mySequence.SetLoops(-1);
	}
    
    private void OnEnable()
    {

    }
}
