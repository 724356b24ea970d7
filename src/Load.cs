/*
 * Editor-side helper whose enterGame switches to the scene named GameScene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
/// <summary>
/// 编辑器使用
/// </summary>
public class Load : MonoBehaviour
{
	
	void Start ()
	{
	}
	
	void enterGame()
	{
        SceneManager.LoadScene("GameScene");
    }
}
