using UnityEngine;

public class GridScript : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Removed as soon as the player shoots or dies.
        if (PlayerScript.gameEnded)
        {
            Destroy(gameObject);
        }
    }
}
