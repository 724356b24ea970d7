using UnityEngine;

public class TestCube : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

        // Applies one upward force at start. This throws if the object has no Rigidbody.
        gameObject.GetComponent<Rigidbody>().AddForce(0,50,0);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
