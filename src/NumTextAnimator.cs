/*
 * Animates the number shown by a Text toward NewNumber. Each frame copies NewNumber into
 * TargetNumber, and any change there restarts a timer that runs for AnimDuration seconds. The
 * displayed value follows SourceNumber + (target − SourceNumber)·t⁴, so it starts slowly and
 * speeds up near the end. The result is written through Formatter.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class NumTextAnimator : MonoBehaviour
{
    public string Formatter { get; set; } = "{0:#}";
    public float Precision = 1.0F;
    public float AnimDuration = 0.6f;

    private float mNumChangedTimer = 0.0f;
    private float mNumChangedDuration = 0.0f;
    private Text mText;

    private void Start()
    {
        this.mText = this.GetComponent<Text>();
    }

    public float SourceNumber = 0;
    private float mCurrentNumber;

    public float NewNumber = 0;
    private float mTargetNumber = 0;

    public float TargetNumber
    {
        get { return mTargetNumber; }
        set
        {
            if (mTargetNumber != value)
            {
                this.mCurrentNumber = this.SourceNumber;
                this.mTargetNumber = value;

                this.mNumChangedTimer = 0.0f;
                this.mNumChangedDuration = this.AnimDuration;
            }
        }
    }

    // Update is called once per frame
    private void Update()
    {
        this.TargetNumber = this.NewNumber;


        if (mTargetNumber != this.SourceNumber)
        {
            mNumChangedTimer += Time.deltaTime;
            var process = mNumChangedTimer / mNumChangedDuration;

            // Lerp clamps its factor to [0,1], so after the duration the value rests on the
            // target. For example, halfway through a 0-to-100 change, t⁴ is 0.0625 and the value
            // is 6.25.
            var value = Mathf.Lerp(this.SourceNumber, mTargetNumber, Mathf.Pow(process, 4));
            var delta = Mathf.Abs(this.mCurrentNumber - value);
            // The text is rewritten after the value moves at least Precision, and once more when
            // it reaches the target.
            if (delta >= Precision || process >= 1 && delta > 0)
            {
                this.mCurrentNumber = value;
                this.mText.text = string.Format(this.Formatter, this.mCurrentNumber);
            }
        }
    }
}
