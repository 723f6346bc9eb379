/*
 * Keeps one main camera across scenes and runs the end-of-game sequence. On the main menu the
 * background fades in. When PlayerScript.gameEnded becomes true the background turns white, and
 * once a result scene is active a single shake plays, sized by which scene it is. The background
 * then fades to black and the main menu reloads. The local gameEnded and shaken flags carry this
 * sequence across the scene change, and the shared static flag is cleared at the end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CameraShake : MonoBehaviour
{
    private Camera myCamera;
    private float x;
    private float y;
    [SerializeField] private float magnitudeDecay;
    private bool gameEnded = false;
    private bool shaken = false;
    private float finishTimer;
    private Vector3 originalPosition;

    /// <summary>
    /// Coroutine that jitters the camera around the Player's position, or the origin if the lookup
    /// throws, with z set to -10. Magnitude is multiplied by magnitudeDecay each frame, and the
    /// loop ends once it is 0.05 or less, so magnitudeDecay must be below 1. For example, a start
    /// of 3 with a decay of 0.9 runs about 39 frames.
    /// </summary>
    public IEnumerator Shake(float magnitude)
    {
        try
        {
            originalPosition = GameObject.Find("Player").transform.position + new Vector3(0f, 0f, -10f);
        }
        catch
        {
            originalPosition = new Vector3(0f, 0f, -10f);
        }
        float elapsed = 0.0f;

        while (magnitude > 0.05f)
        {
            x = Random.Range(-1f, 1f) * magnitude;
            y = Random.Range(-1f, 1f) * magnitude;
            transform.position = originalPosition + new Vector3(x, y, 0f);
            elapsed += Time.deltaTime;
            magnitude *= magnitudeDecay;
            yield return 0;
        }
        transform.position = originalPosition;
    }

    /// <summary>
    /// When a newly loaded scene brings its own MainCamera, two tagged cameras exist, so the
    /// newcomer destroys itself and the persisted one stays.
    /// </summary>
    void Awake()
    {
        if (GameObject.FindGameObjectsWithTag("MainCamera").Length == 1)
        {
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        
        myCamera = GetComponent<Camera>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Time.timeSinceLevelLoad < 1.5f)
        {
            if (SceneManager.GetActiveScene().name == "MainMenu")
            {
                // During the menu's first 1.5 seconds the grey level rises from 0 to about 1.0
                // (1.5 × 0.667).
                myCamera.backgroundColor = new Color(Time.timeSinceLevelLoad * 0.667f, Time.timeSinceLevelLoad * 0.667f, Time.timeSinceLevelLoad * 0.667f);
            }
        }
        if (PlayerScript.gameEnded)
        {
            gameEnded = true;
            myCamera.backgroundColor = Color.white;
        }
        if (gameEnded)
        {
            // The shake waits until MainGame has been left, so it plays in the result scene, and
            // shaken limits it to one start.
            if (SceneManager.GetActiveScene().name != "MainGame")
            {
                if (!shaken)
                {
                    shaken = true;
                    if (SceneManager.GetActiveScene().name == "YouDied")
                    {
                        StartCoroutine(Shake(3f));
                    }
                    else
                    {
                        originalPosition = new Vector3(0f, 0f, -10f);
                        StartCoroutine(Shake(0.125f));
                    }
                }
            }
        }
        if (shaken)
        {
            finishTimer += Time.deltaTime;
            if (finishTimer > 2.5f)
            {
                // This value is 2.083 at 2.5 s. Values above 1 show as white, so the visible fade
                // runs from 4.125 s, where the value is 1, to 5.625 s, where it is 0.
                myCamera.backgroundColor = new Color(3.75f - finishTimer / 1.5f, 3.75f - finishTimer / 1.5f, 3.75f - finishTimer / 1.5f);
            }
            if (finishTimer > 6.5f)
            {
                // Resetting the timer and both flags lets the next game run the whole sequence
                // again.
                SceneManager.LoadScene("MainMenu");
                finishTimer = 0f;
                gameEnded = false;
                PlayerScript.gameEnded = false;
                shaken = false;
            }
        }
    }
}
