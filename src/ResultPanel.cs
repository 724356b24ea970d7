/*
 * End-of-stage panel opened by Game.gameOver. Each time it starts opening, it reads Game.isWin and
 * shows the next button on a win or the again button on a loss.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResultPanel : PanelBase
{
    public Button againBtn;
    public Button nextBtn;
    public bool isWin;

    protected override void Awake()
    {
        base.Awake();
        onOpenStart.AddListener(()=>{
            updateData();
        });
    }
    private void Start() {

    }
    private void Update() {

    }
    protected void updateData(){
        isWin = Game.instance.isWin;

        againBtn.gameObject.SetActive(!isWin);
        nextBtn.gameObject.SetActive(isWin);
    }
    public void nextStageCallback(){
        // Loads the next stage before the panel closes.
        Game.instance.nextStage();
        ClosePanel(null);
    }
	public void againCallback(){
        // Reloads the current level before the panel closes.
        Game.instance.resetStage();
        ClosePanel(null);
    }
}
