/*
 * Element that gets a small push each time it is enabled and pops in from zero scale when loaded.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using VelviBex;

public class Model_Ele : MonoBehaviour
{
    public int type;
    
    void Start()
    {

    }

    void OnEnable(){
        // xForce lies between 0 and 0.1, so the push is almost straight down with force 5.
        float xForce =  UnityEngine.Random.Range(0f,5f) * 0.02f;
        GetComponent<Rigidbody2D>().AddForce(new Vector2(xForce, -5));
    }

    /// <summary>
    /// 检测回收
    /// </summary>
    void Update(){
        float targetY = transform.localPosition.y;
        float baseY = Game.instance.m_RecoverLine.transform.localPosition.y;
    }

    public void loadData(int type)
    {
        gameObject.transform.localScale = new Vector2(0f, 0f);
        // Grows from zero to 0.46 over 0.12 seconds.
        gameObject.transform.DOScale(new Vector2(0.46f, 0.46f), .12f);
        this.type = type;
    }

    protected void clickCallback()
    {

    }
}
