/*
 * The ball. Start records its starting local position, so restore can sleep the Rigidbody2D and
 * put the ball back there. play launches it with an upward force and a random rightward push, and
 * changeRoleJumpAni picks a random jump animation on each board hit.
 */
using UnityEngine;

public class Model_Ball : MonoBehaviour
{
    public VelviBex.SpineRole m_RoleAni;

    public static string[] roleJumpAniNameArr = new string[]{
        "5",
        "6",
        "7",
        "8"
    };
    public int type;
    private Vector3 _initPos;
    void Start()
    {
        _initPos = gameObject.transform.localPosition;
    }
    void OnEnable()
    {

    }

    public void loadData(int type){
        this.type = type;
    }

    public void restore(){
        GetComponent<Rigidbody2D>().Sleep();
        gameObject.transform.localPosition = _initPos;
    }

    public void play()
    {
        // Random.Range with floats includes both ends, so xForce lies between 12 and 24, while the
        // upward force is always 60.
        float xForce =  UnityEngine.Random.Range(3f,6f) * 4;
        GetComponent<Rigidbody2D>().AddForce(new Vector2(xForce, 60));
    }
    public void die(){
        Debug.Log("die");
        GetComponent<Rigidbody2D>().Sleep();
    }
    public void changeRoleJumpAni(){
        // Integer Random.Range excludes the maximum, so the index runs from 0 to 3.
        m_RoleAni.PlayAnim(roleJumpAniNameArr[UnityEngine.Random.Range(0,roleJumpAniNameArr.Length)]);
    }
}
