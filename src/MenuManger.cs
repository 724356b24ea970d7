/*
 * Main menu controller, reachable through a static instance set in Start. StartGame hides the menu
 * and starts play, and Game.home calls show to bring it back.
 */
using UnityEngine;
using VelviBex;
using UnityEngine.UI;
using DG.Tweening;

public class MenuManger : MonoBehaviour {

	public static MenuManger instance;
	// Use this for initialization

	void Start () {
		MenuManger.instance = this;

	}

	void hide()
	{
		gameObject.SetActive(false);
	}

	public void show(){
			gameObject.SetActive(true);
	}

	public void StartGame()
	{
		this.hide();
		Game.instance.startGame();
	}

	public void setCallback() {
		Debug.Log("设置");
	}
}
