/*
 * Controls the player, who faces the mouse and moves with the move action until a shot or any
 * collision sets the shared static gameEnded flag that freezes the other scripts. After a shot,
 * each frame places the bullet along the facing and raycasts forward to record whether an Enemy is
 * in line. 1.5 seconds later the win or lose scene loads. Enemies call HearSound to spawn a
 * direction indicator whose opacity falls with distance.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.InputSystem;

public class PlayerScript : MonoBehaviour
{
    [SerializeField] private InputAction move;
    [SerializeField] private InputAction shoot;
    [SerializeField] private float shootCooldown;
    /// <summary>
    /// Starting high lets the first shot fire at once, as long as shootCooldown is below 100.
    /// </summary>
    private float shootTimer = 100f;
    [SerializeField] private float moveSpeed;
    [SerializeField] private GameObject soundIndicator;
    private GameObject bullet;
    private float winTimer = 0;
    /// <summary>
    /// Static so that other scripts can read it; CameraShake clears it before returning to the
    /// menu.
    /// </summary>
    public static bool gameEnded = false;
    private bool didIHit = false;

    // Start is called before the first frame update
    void Start()
    {
        bullet = GameObject.Find("Bullet");
        move.Enable();
        shoot.Enable();
    }

    // Update is called once per frame
    void Update()
    {
        if (!gameEnded)
        {
            Vector3 vectorToTarget = Camera.main.ScreenToWorldPoint(Mouse.current.position.ReadValue()) - transform.position;
            Quaternion newRotation = Quaternion.AngleAxis(Mathf.Atan2(vectorToTarget.y, vectorToTarget.x) * Mathf.Rad2Deg - 90, Vector3.forward);
            transform.rotation = newRotation;
            transform.position += new Vector3(move.ReadValue<Vector2>().x * Time.deltaTime * moveSpeed, move.ReadValue<Vector2>().y * Time.deltaTime * moveSpeed, 0);
        }
        else
        {
            winTimer += Time.deltaTime;
            bullet.transform.SetPositionAndRotation(transform.position, transform.rotation);
            bullet.transform.position += 50.1875f * bullet.transform.up;
            bullet.GetComponent<SpriteRenderer>().enabled = true;
            gameObject.GetComponent<CircleCollider2D>().enabled = false;
            // The ray runs 100 units along the player's facing. With the player's own collider
            // disabled, the ray cannot report the player. didIHit is recomputed every frame, so
            // the latest result decides the outcome.
            RaycastHit2D hitInformation = Physics2D.Raycast(transform.position, transform.up, 100);
            if (hitInformation)
            {
                if (hitInformation.collider.CompareTag("Enemy"))
                {
                    didIHit = true;
                }
                else
                {
                    didIHit = false;
                }
            }
            else
            {
                didIHit = false;
            }

        }

        // Any positive shoot value past the cooldown ends the game, hides the Blindness overlay
        // and shakes the camera.
        if (shootTimer > shootCooldown && shoot.ReadValue<float>() > 0)
        {
            GameObject.Find("Blindness").GetComponent<SpriteRenderer>().enabled = false;
            StartCoroutine(GameObject.Find("Main Camera").GetComponent<CameraShake>().Shake(1.25f));
            gameEnded = true;
            shootTimer = 0;
        }

        // winTimer only advances after the game ends, so the result scene loads 1.5 seconds after
        // the shot.
        if (winTimer > 1.5f)
        {
            if (didIHit)
            {
                SceneManager.LoadScene("YouWin");
            }
            else
            {
                SceneManager.LoadScene("YouLose");
            }
        }


        // Keeps the player inside the square from -25 to 25 on both axes.
        transform.position = new Vector3(Mathf.Clamp(transform.position.x, -25, 25), Mathf.Clamp(transform.position.y, -25f, 25f), transform.position.z);

    }

    public void HearSound(Vector3 position)
    {
        Vector3 vectorToTarget = position - transform.position;
        float angle = Mathf.Atan2(vectorToTarget.y, vectorToTarget.x) * Mathf.Rad2Deg;
        float distance = vectorToTarget.magnitude;
        // Opacity falls linearly from 1 at the player to 0 at 15 units; for example, a sound 6
        // units away gives 0.6.
        float opacity = Mathf.Clamp(1 - distance / 15, 0, 1);
        // The square root of a uniform value from 0 to 90 gives an error of up to about 9.5
        // degrees, weighted toward larger values. With a random sign, the indicator only roughly
        // points at the source.
        float direction = Mathf.Sqrt(Random.Range(0f, 90f));
        if (Random.Range(0, 2) == 0)
        {
            direction = -direction;
        }
        Quaternion indicatorRotation = Quaternion.AngleAxis(angle - 90 + direction, Vector3.forward);
        GameObject newIndicator = Instantiate(soundIndicator, transform.position, indicatorRotation);
        newIndicator.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, opacity);
    }

    /// <summary>
    /// Any collision ends the game and loads YouDied, with the bullet scaled to zero first.
    /// </summary>
    void OnCollisionEnter2D(Collision2D collision)
    {
        gameEnded = true;
        shootTimer = 0;
        bullet.transform.localScale = new Vector3(0f, 0f, 0f);
        SceneManager.LoadScene("YouDied");
    }
}
