using UnityEngine;

public class Test : MonoBehaviour
{


    public SpawnStage stageData1;


    // Update is called once per frame
    void Update()
    {

        // A new random spin is applied every frame, scaled by the frame time, so the speed does
        // not follow the frame rate.
        transform.Rotate(new Vector3(Random.Range(0,1000), Random.Range(0, 1000), 
            Random.Range(0, 1000)) * Time.deltaTime);
    }
}
