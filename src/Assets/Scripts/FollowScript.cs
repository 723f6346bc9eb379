/*
 * Eases the camera toward the Player during MainGame each LateUpdate, and stops following once the
 * game ends.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class FollowScript : MonoBehaviour
{
    private GameObject player;
    [SerializeField]private float offset;
    [SerializeField]private float smoothAmount;
    private Vector3 desiredPosition;
    private Vector3 smoothedPosition;

    void LateUpdate()
    {
        if (!PlayerScript.gameEnded)
        {
            if (SceneManager.GetActiveScene().name == "MainGame")
            {
                if (player == null)
                {
                    player = GameObject.Find("Player");
                }
                desiredPosition = player.transform.position + new Vector3(0f, 0f, offset);
                // Each frame covers a smoothAmount × deltaTime share of the remaining gap. For
                // example, 5 × 0.02 closes 10% of it, and the offset only shifts z.
                smoothedPosition = Vector3.Lerp(transform.position, desiredPosition, smoothAmount * Time.deltaTime);
                transform.position = smoothedPosition;
            }
        }
    }
}
