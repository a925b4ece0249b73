using UnityEngine;

public class Generator : MonoBehaviour
{
    // Start is called before the first frame update
    public GameObject boxToGenerate;
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Space))
        {
            // Each press of Space adds a new copy of the box at the prefab's own position.
            Instantiate(boxToGenerate);
        }
    }
}
