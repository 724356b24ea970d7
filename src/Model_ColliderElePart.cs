/*
 * Base class for the stage targets that Game.loadStage spawns from the pool. loadData places a
 * part from its JSON data and turns its collider back on. On the first trigger entry the part runs
 * the subclass's handleCollider, disables its collider so later entries are ignored, and
 * decrements the game's remaining count.
 */
using System.Collections.Generic;
using UnityEngine;


public class Model_ColliderElePart : MonoBehaviour
{
    public enum MCE_Type{
        MCET_None,
        MCET_Gold,
        MCET_People
    }
    public MCE_Type m_Type;

    public virtual void showEndAni(){
        Debug.Log("====base==showEndAni=======");
        Pool.Remove(gameObject);
    }
    

    protected virtual void handleCollider(Collider2D collider){
        Debug.Log("====base==handleCollider=======");
    }

    public virtual void restore(){

    }

    public virtual void loadData(ColloderElePart_Data partData){
        transform.localPosition = partData.localPosition;
        transform.localScale = partData.localScale;
		transform.localEulerAngles = partData.localEulerAngles;

        // A pooled part may come back with its collider disabled from its last hit, so it is
        // turned on again here.
        if(!gameObject.GetComponent<Collider2D>().enabled){
            gameObject.GetComponent<Collider2D>().enabled = true;
        }
    }

    private void OnTriggerEnter2D(Collider2D collider){ 
        handleCollider(collider);
        // Disabling happens after handleCollider, so a subclass that returns itself to the pool
        // there is still counted below.
        gameObject.GetComponent<Collider2D>().enabled = false;
        Game.instance.eliminateColliderEle();
    }
}
