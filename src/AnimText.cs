/*
 * Drives a TextMesh on the same object with two timed effects, a typewriter reveal and a number
 * count, each idle while its index is -1 and advanced in Update.
 */
using UnityEngine;

public class AnimText : MonoBehaviour {

    string text;
    int advTextIdx = -1;
    int advStep;
    TextMesh tm;

    float advTextTick;
    float advTextInterval;

    int countNumberStart;
    int countNumberEnd;
    int countNumberStep;
    int countNumberStepIdx = -1;
    float countNumberTick;
    float countNumberInterval;

    void Awake() {
        tm = GetComponent(typeof(TextMesh)) as TextMesh;
    }

    void Update() {
        if (advTextIdx >= 0) {
            advTextTick += Time.deltaTime;
            if (advTextTick >= advTextInterval) {
                advTextTick = 0;
                // Shows the first advTextIdx + 1 characters each 0.03 s tick: 5 characters with
                // advStep 2 show 1, 3 and 5, then the reveal stops; Mathf.Min keeps the last step
                // on the final character.
                tm.text = text.Substring(0, advTextIdx + 1);
                if (advTextIdx >= text.Length - 1) {
                    advTextIdx = -1;
                } else {
                    advTextIdx = Mathf.Min(text.Length - 1, advTextIdx + advStep);
                }
            }
        }
        if (countNumberStepIdx >= 0) {
            countNumberTick += Time.deltaTime;
            if (countNumberTick >= countNumberInterval) {
                countNumberTick = 0;
                countNumberStepIdx++;
                if (countNumberStepIdx <= countNumberStep) {
                    // Tick n shows the value n/step of the way from start to end, rounded: 0 to
                    // 100 in 4 steps shows 25, 50, 75, 100, and one more tick writes the end again
                    // and stops.
                    tm.text = Mathf.RoundToInt(Mathf.Lerp(countNumberStart, countNumberEnd, 1f * countNumberStepIdx / countNumberStep)).ToString();
                } else {
                    countNumberStepIdx = -1;
                    tm.text = countNumberEnd.ToString();
                }
            }
        }
    }

    public void SetText(string text) {
        this.text = Utils.WrapTextByMark(text);
        tm.text = this.text;
    }
    public void SetColor(Color color) {
        renderer.material.color = color;
    }

    public void AdvanceText(string text, int advStep) {
        this.text = Utils.WrapTextByMark(text);
        this.advStep = advStep;
        // A null or empty text is shown at once with no reveal.
        if (this.text != null && this.text.Length > 0) {
            advTextIdx = 0;
            advTextTick = 0;
            advTextInterval = 0.03f;
        } else {
            advTextIdx = -1;
            tm.text = this.text;
        }
    }
    public void CountNumber(int start, int end, int step) {
        countNumberStart = start;
        countNumberEnd = end;
        countNumberStep = step;
        // Equal start and end show the end at once; otherwise the count first shows the start.
        if (start != end) {
            countNumberStepIdx = 0;
            countNumberTick = 0;
            countNumberInterval = 0.05f;
            tm.text = start.ToString();
        } else {
            countNumberStepIdx = -1;
            tm.text = end.ToString();
        }
    }
}
