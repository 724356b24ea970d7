/*
 * Gold target. When hit, it returns itself to the pool, adds one gold and drops a separate pooled
 * gold sprite from its spot.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Model_ColliderGold : Model_ColliderElePart
{
   void Start()
   {
       
   }



    private void OnEnable() {

    }
    protected override void handleCollider(Collider2D collider)
    {
        //播放金币下落动画
        GameObject tmpGold = Pool.Spawn("gold");
        tmpGold.transform.parent = gameObject.transform.parent;
        tmpGold.transform.localPosition = gameObject.transform.localPosition;
        
        // The sprite falls to local y -5 over 0.7 seconds, and only then goes back to the pool.
        tmpGold.transform.DOLocalMoveY(-5,0.7f).OnComplete(()=>{
            Pool.Remove(tmpGold);
        });
        Pool.Remove(gameObject);
        G.player.gold++;
    }
}
