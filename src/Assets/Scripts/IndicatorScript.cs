/*
 * A fading sound marker. Each frame it lowers its alpha, and while it exists it adds that alpha to
 * the Blindness overlay's brightness.
 */
using UnityEngine;

public class IndicatorScript : MonoBehaviour
{
    private SpriteRenderer spriteRenderer;
    [SerializeField] private float colorLinearDecayRate;
    [SerializeField] private float colorQuadraticDecayRate;
    private GameObject blindness;
    private BlindnessScript blindnessScript;
    // Start is called before the first frame update
    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        blindness = GameObject.Find("Blindness");
        blindnessScript = blindness.GetComponent<BlindnessScript>();
    }

    // Update is called once per frame
    void Update()
    {
        // For example, alpha 0.8 with rates 0.99 and 0.5 at deltaTime 0.02 becomes 0.792 − 0.01 =
        // 0.782.
        spriteRenderer.color = new Color(1f, 1f, 1f, spriteRenderer.color.a * colorQuadraticDecayRate - colorLinearDecayRate * Time.deltaTime);
        if (spriteRenderer.color.a <= 0f || PlayerScript.gameEnded)
        {
            Destroy(gameObject);
        }
        // Destroy takes effect at the end of the frame, so this still contributes on the final
        // frame.
        blindnessScript.IncreaseSoundLevel(spriteRenderer.color.a * Time.deltaTime);
    }
}
