/*
 * Trigger below the play area. When the object named "ball" enters it, the ball stops and the
 * stage ends as a loss.
 */
using UnityEngine;

public class Model_RecoverLine : MonoBehaviour
{

	private void OnTriggerEnter2D(Collider2D collider)
	{
        if (collider.gameObject.name == "ball")
        {
            Game.instance.m_Ball.die();
            Game.instance.gameOver(false);
        }
	}
}
