/*
 * Turns accumulated sound into a white screen overlay. IncreaseSoundLevel adds scaled amounts, and
 * each frame Update shrinks the raw value and writes it into the sprite's colour. The overlay
 * stops changing once PlayerScript.gameEnded is set.
 */
using UnityEngine;

public class BlindnessScript : MonoBehaviour
{
    private float overallSoundLevel = 0f;
    [SerializeField] private float colorLinearDecayRate;
    [SerializeField] private float colorQuadraticDecayRate;
    private SpriteRenderer spriteRenderer;
    private float rawWhitenessValue = 0f;
    private float whitenessValue;
    [SerializeField] private float soundScale;


    // Start is called before the first frame update
    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        if (!PlayerScript.gameEnded)
        {
            // The three-argument Color on the next lines sets alpha to 1, so after the first frame
            // the multiplier is the quadratic rate minus the linear rate times deltaTime. For
            // example, 0.98 − 0.5 × 0.02 gives 0.97 per frame.
            rawWhitenessValue *= spriteRenderer.color.a * colorQuadraticDecayRate - colorLinearDecayRate * Time.deltaTime;
            whitenessValue = rawWhitenessValue;
            spriteRenderer.color = new Color(whitenessValue, whitenessValue, whitenessValue);
        }
    }

    public void IncreaseSoundLevel(float amount)
    {
        rawWhitenessValue += amount * soundScale;
    }
}
