/*
 * Moves an enemy forward at a constant speed. At randomised intervals it either turns toward the
 * player or veers randomly, and each turn reports a sound to the player through HearSound.
 * Movement stops once PlayerScript.gameEnded is set, but the arena clamp still runs every frame.
 */
using UnityEngine;


public class EnemyScript : MonoBehaviour
{
    private float timer;
    [SerializeField] private float turnTime;
    [SerializeField] private float speed;
    private GameObject player;
    private PlayerScript playerScript;
    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.Find("Player");
        playerScript = player.GetComponent<PlayerScript>();
        // Integer Random.Range excludes its maximum, so each axis gives -1 or 0 and a centre of -5
        // or 5, then jitter of up to 2.5 is added.
        transform.position = new Vector3(Random.Range(-1, 1) * 10 + 5, Random.Range(-1, 1) * 10 + 5, 0);
        transform.position += new Vector3(Random.Range(-2.5f, 2.5f), Random.Range(-2.5f, 2.5f), 0);
        transform.rotation = Quaternion.Euler(0, 0, Random.Range(-180, 180));
    }

    // Update is called once per frame
    void Update()
    {
        if (!PlayerScript.gameEnded)
        {
            timer += Time.deltaTime;
            transform.position += speed * Time.deltaTime * transform.up;
            if (timer > turnTime)
            {
                // The integer range 0–2 gives a one-in-three chance of aiming straight at the
                // player. The -90 turns the atan2 angle so the sprite's up axis faces the target.
                if (Random.Range(0, 3) == 0)
                {
                    Vector3 vectorToTarget = player.transform.position - transform.position;
                    Quaternion newRotation = Quaternion.AngleAxis(Mathf.Atan2(vectorToTarget.y, vectorToTarget.x) * Mathf.Rad2Deg - 90, Vector3.forward);
                    transform.rotation = newRotation;
                }
                else
                {
                    transform.rotation *= Quaternion.Euler(0, 0, Random.Range(-30f, 30f));
                }
                playerScript.HearSound(transform.position);
                // Resetting to a random value instead of zero puts the next turn between turnTime
                // − 1.5 and turnTime + 1.5 seconds later.
                timer = Random.Range(-1.5f, 1.5f);
            }
        }
        // Keeps the enemy inside the square from -25 to 25 on both axes, the same bounds the
        // player uses.
        transform.position = new Vector3(Mathf.Clamp(transform.position.x, -25, 25), Mathf.Clamp(transform.position.y, -25f, 25f), transform.position.z);
    }
}
