/*
 * Runs a stage of the ball game and owns its lifecycle. startGame, called from the menu, resets to
 * level 1 and calls loadStage. loadStage clears old targets, spawns each part listed in the stage
 * JSON from the pool, records how many remain and launches the ball. Targets call
 * eliminateColliderEle as they are hit. The control board ends the game as a win when the count is
 * zero, and the recover line ends it as a loss. gameOver pauses time and opens ResultPanel, whose
 * buttons come back through nextStage or resetStage.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using Vector2 = UnityEngine.Vector2;

public class Game : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy; the other scripts reach the game through it.
    /// </summary>
    public static Game instance;
    public Camera m_Camera;
    public GameObject GameMenuBtnGroup;
    public GameObject createEleGroup;
    public GameObject containerLayer;
    public GameObject m_RecoverLine;
    public float gameOverWaitSecond = 0.5f;
    public GameObject editorLayer;
    public Model_Ball m_Ball;
    public Model_ContralBoard m_ContralBoard;
    public Text stageNum;
    public GameObject topColliderBoard;
    public bool gameIsPause{
        // Pausing sets Time.timeScale to 0, which also freezes physics and so the ball; unpausing
        // sets it back to 1.
        set{
            _gameIsPause = value;
            if(_gameIsPause){
                Time.timeScale = 0;
            }
            else{
                Time.timeScale = 1;
            }
        }
        get{
            return _gameIsPause;
        }
    }
    /// <summary>
    /// Starts true without going through the setter, so Time.timeScale is untouched. Update still
    /// does nothing until initData sets this false.
    /// </summary>
    private bool _gameIsPause = true;
		
	void OnDestroy()
	{
        instance = null;
	}
	void Awake()
	{
		instance = this;

        // Runs the daily reset before any stage loads.
        G.loadData();
	}

	/// <summary>
	/// initData runs first, so the ball and board reset even when targets are kept. With reLoad,
	/// each target is restored before it goes back to the pool, which stops its tweens first, and
	/// their count is cleared with them.
	/// </summary>
	public void clearData(bool reLoad){
        initData();
        if(reLoad){
            _gameRemainColliderEle = 0;
            Model_ColliderElePart[] components = containerLayer.GetComponentsInChildren<Model_ColliderElePart>();
            for (int i = 0; i < components.Length; i++)
            {
                components[i].restore();
                Pool.Remove(components[i].gameObject);
            }
        }
    }

    /// <summary>
    /// Guards gameOver, so a second trigger is ignored until initData clears it.
    /// </summary>
    private bool _gameIsOver = false;
    public bool isWin =  false;
    /// <summary>
    /// Remaining target count. It is set after a stage spawns its parts, zeroed by clearData(true)
    /// and decremented by eliminateColliderEle.
    /// </summary>
    private int _gameRemainColliderEle;
    private void initData(){
        _gameIsOver = false;
        gameIsPause = false;
        isWin = false;

        m_Ball.restore();
        m_ContralBoard.restore();
    }
    public void loadStage(int stageNum){
        // Clears with reLoad, so the previous stage's targets go back to the pool before new ones
        // spawn.
        clearData(true);
        // Because LoadJson runs this callback immediately, the stage is built before the
        // background colour below is set.
        G.LoadJson("stage/stage"+stageNum, (string str) => {
            Stage_Data stageData = JsonUtility.FromJson<Stage_Data>(str);
            if(stageData == null){
                Debug.Log("loadStage"+ stageNum+"  is null");
                // Returns without spawning or launching the ball, which leaves the stage empty.
                return;
            }
            for (int i = 0; i < stageData.partList.Count; i++)
            {
                ColloderElePart_Data partData = stageData.partList[i];
                // partData.name is the pool key, so each JSON entry must name a pooled prefab that
                // carries a Model_ColliderElePart.
                Model_ColliderElePart go = Pool.Spawn(partData.name).GetComponent<Model_ColliderElePart>();
                go.loadData(partData);
                go.gameObject.transform.SetParent(containerLayer.transform);
            }
            // Set after spawning, so it equals the number of parts listed. A stage with no parts
            // starts at zero, and the first board hit wins it.
            _gameRemainColliderEle = stageData.partList.Count; 
            this.stageNum.text = "第"+stageNum+"关";
            m_Ball.play();
        });
        m_Camera.backgroundColor = ValueManager.Instance.getBgColor(stageNum);
    }
    public void eliminateColliderEle(int num = 1){
        // Each target calls this once, from its trigger handler, with the default of one.
        _gameRemainColliderEle -=num;
    }
    public int getRemainColliderEle(){
        return _gameRemainColliderEle;
    }
    public void gameOver(bool isWin)
    {
        if(_gameIsOver){
            return;
        }
        Debug.Log("gameOver==============="+isWin);
        // Pausing comes first, so Update and physics stop before the result panel opens.
        gameIsPause = true;
        _gameIsOver = true;
        this.isWin = isWin;
        PanelManger.Instance.Show<ResultPanel>("ResultPanel");
    }
    public void nextStage()
    {
        // Past the last level, shows a tip and goes home instead of advancing. For example, with
        // MAX_LEVEL 10, finishing level 10 does not load level 11.
        if(G.player.level+1 > ValueManager.Instance.MAX_LEVEL){
            UI_TIP.Show("关卡开发中。。。",2f);
            home();
            return;
        }
        // The increment writes through Player.level, which saves it and may raise maxLevel.
        G.player.level++;
        loadStage(G.player.level);
        Debug.Log("nextStage"+G.player.level);
    }
    public void resetStage()
    {
        loadStage(G.player.level);
        Debug.Log("resetStage"+G.player.level);
    }
	void Update ()
    {
        if(gameIsPause){
            return;
        }
        if(_gameIsOver){
            return;
        }
        // The board's input is polled from here, and only while play is running.
        m_ContralBoard.UpdateSelf();
    }

    public void refresh(){
        // The child count and the timestamp feed only the debug log.
        int childCountBefore = containerLayer.transform.childCount;
        long current = G.GetTimeStamp(false);
        clearData(false);
        // The targets and their count stay; the reset ball is launched again.
        m_Ball.play();
        Debug.Log("refresh"+containerLayer.transform.childCount+"  total:"+(G.GetTimeStamp(false)-current)+"              curTime:"+current);
		UI_TIP.Show("重新开始",1.5f);
    }
    
    public void home(){
        GameMenuBtnGroup.SetActive(false);
        MenuManger.instance.show();
        // Targets stay in place; only the ball, the board and the flags reset.
        clearData(false);
        Debug.Log("home");
    }

    private void Start()
    {
        Application.targetFrameRate = 60;
        
        // Runs adaptationScreen by name 0.02 seconds later instead of inside Start.
        this.Invoke("adaptationScreen",0.02f);
    }
    /// <summary>
    /// 适配特殊屏幕
    /// </summary>
    public void adaptationScreen(){
        if(topColliderBoard != null){
            Vector3 pos = topColliderBoard.transform.localPosition;
            // Scales only the y of the top board's local position; for example, y 5 with scaleY
            // 1.2 becomes 6.
            pos.y *= CameraAuto.scaleY;
            topColliderBoard.transform.localPosition = pos;
        }
    }
    public void startGame(){

		VelviBex.AudioManager.PlayBackground("bg");
        // In debug mode only the music starts: the editor layer stays and no stage loads.
        if(ValueManager.Instance.debug){
            return;
        }
        if(editorLayer){
            Destroy(editorLayer);
        }
        // Always restarts from level 1 and saves it; maxLevel is not lowered, because that setter
        // only raises it.
        G.player.level = 1;
        loadStage(G.player.level);
        GameMenuBtnGroup.SetActive(true);
    }


}
