/*
 * Person target. loadData shows the idle role inside the sprite mask. A hit removes the mask and
 * drops the figure to y -4.5 over one second. showEndAni then swaps to the walking spine and walks
 * it off toward its own side before returning it to the pool. restore kills its tweens, so a
 * pooled copy stops moving.
 */
using System.Collections.Generic;
using DG.Tweening;
using VelviBex;
using UnityEngine;
using UnityEngine.Events;
public class Model_ColliderPeople : Model_ColliderElePart
{

    public VelviBex.SpineRole m_RoleAni;
    public VelviBex.SpineRole walkSpine;

    private SpriteMask mask;
    void Awake()
    {
        // Cached once; loadData and handleCollider toggle it.
        mask = gameObject.GetComponent<SpriteMask>();
    }
    void Start()
   {
       
   }   
   void OnEnable() {

   }

   public override void loadData(ColloderElePart_Data partData){
       base.loadData(partData);
       
        // Turns back on the mask that an earlier hit turned off, since parts are reused from the
        // pool.
        mask.enabled = true;
       m_RoleAni.skeletonAnimation.maskInteraction = UnityEngine.SpriteMaskInteraction.VisibleInsideMask;
       m_RoleAni.gameObject.SetActive(true);
        walkSpine.gameObject.SetActive(false);
        m_RoleAni.PlayAnim("1",null,true);
   }

   /// <summary>
   /// 退出关卡，重置状态使用
   /// </summary>
    public override void restore(){
        transform.DOKill();
    }

   public override void showEndAni()
    {
        // Kills the drop tween before the walk starts.
        transform.DOKill();
        float targetX = 4;
        // The direction comes from position. At x 0 or above, the figure walks to 4 with a
        // negative x scale. Below 0, for example at x -1.5, it walks to -4 with a positive scale.
        float scaleX = -Mathf.Abs(walkSpine.transform.localScale.x);
        if(gameObject.transform.localPosition.x < 0){
            targetX = -targetX;
            scaleX = -scaleX;
        }

        m_RoleAni.gameObject.SetActive(false);
        walkSpine.gameObject.SetActive(true);
        walkSpine.transform.localScale = new Vector3(scaleX,walkSpine.transform.localScale.y,walkSpine.transform.localScale.z);
        transform.DOLocalMoveX(targetX,1).OnComplete(()=>{
            Pool.Remove(gameObject);
        });
    }
   protected override void handleCollider(Collider2D collider){
       mask.enabled = false;
       m_RoleAni.skeletonAnimation.maskInteraction = UnityEngine.SpriteMaskInteraction.None;
        gameObject.transform.DOLocalMoveY(-4.5f,1).OnComplete(()=>{
              showEndAni();
        });
   }
}
