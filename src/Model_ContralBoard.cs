/*
 * The player's paddle. Game.Update calls UpdateSelf each frame while play runs. It reads a single
 * touch and routes its phase to touchStart, touchMove or touchUp, which animate the role and drag
 * the board sideways. A ball collision either wins the stage when no targets remain, or plays the
 * throw animation and changes the ball's jump animation.
 */
using UnityEngine;

public class Model_ContralBoard : MonoBehaviour
{
    private bool isTouched;
    private Vector3 _initPos;
    public VelviBex.SpineRole m_RoleAni;
    void Start()
    {
        _initPos = gameObject.transform.localPosition;
    }
    void OnEnable()
    {

    }

    public void UpdateSelf()
    {
            // Two or more fingers are ignored.
            if (Input.touchCount == 1)
            {
                if (Input.touches[0].phase == TouchPhase.Began)
                {
                    touchStart();
                }
                else if (Input.touches[0].phase == TouchPhase.Moved)
                {
                    touchMove();
                }
                else if (Input.touches[0].phase == TouchPhase.Canceled || Input.touches[0].phase == TouchPhase.Ended)
                {
                    touchUp();
                }
            }
    }

    protected void OnCollisionEnter2D(Collision2D collider)
    {
        if(collider.gameObject.name == "ball"){
            // The win is checked on the next board hit after the last target is gone, not at the
            // moment that target is removed.
            if(Game.instance.getRemainColliderEle() == 0){
                Game.instance.gameOver(true);
                return;
            }
            showThrowAni();
            collider.gameObject.GetComponent<Model_Ball>().changeRoleJumpAni();
        }
    }

    private void touchStart()
    {
        isTouched = true;
        m_RoleAni.PlayAnim("1",null,true);
    }
    private void touchMove()
    {
        if(!isTouched){
            return;
        }
        // Converts Input.mousePosition with the main camera, then keeps the board's own y, so only
        // x follows the finger.
        Vector2 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        pos.y = gameObject.transform.localPosition.y;
        // Clamps x to the range -2 to 2; a finger at world x 3.1 puts the board at 2.
        if(pos.x < -2){
            pos.x = - 2;
        }
        else if(pos.x > 2){
            pos.x = 2;
        }
        // The world-space x is assigned to localPosition directly.
        gameObject.transform.localPosition = pos;
    }
    private void touchUp()
    {
        if(!isTouched){
            return;
        }
        m_RoleAni.StopAnim();
        isTouched = false;
        Vector2 pos = Input.mousePosition;
    }

    public void restore(){
        gameObject.transform.localPosition = _initPos;
    }
    public void showThrowAni(){
        // Once the throw animation finishes, the callback restores normal speed and loops the idle
        // animation.
        m_RoleAni.PlayAnim("2",delegate(){
            m_RoleAni.skeletonAnimation.timeScale = 1f;
            m_RoleAni.PlayAnim("1",null,true);
        });
        // Speeds the throw animation to three times normal until its callback resets it.
        m_RoleAni.skeletonAnimation.timeScale = 3f;
    }
}
