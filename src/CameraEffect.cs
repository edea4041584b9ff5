/*
 * Adds camera effects that Update advances each frame: a color mask fade, slow motion limited by
 * real time, a pan that shifts a companion object with the camera, and a focus that eases zoom,
 * position and rotation toward targets. Shake and Pan run through the AnimBody on the same object,
 * and the mask comes from a child named "Mask". Each effect has its own idle marker, a tick of -1
 * or a false flag, so several can run at once. Pause and Resume switch this component and the
 * AnimBody together.
 */
using UnityEngine;

public class CameraEffect : MonoBehaviour {

    AnimBody anim;
    Vector3 orgPos;
    Vector3 curPos;

    /// <summary>
    /// Default Focus intensity; each frame closes delta × intensity of the gap, about 16% at 60
    /// frames per second.
    /// </summary>
    const float focusChangingSpeed = 10;
    GameObject panStillObject;
    Vector3 panStillObjectOrgPos;
    bool panning;

    Material mtlMask;
    /// <summary>
    /// The sign of fadeDuration carries the direction: positive from FadeIn raises the mask alpha,
    /// negative from FadeOut lowers it.
    /// </summary>
    float fadeTick = -1;
    float fadeDuration;

    float slowMotionScale = 0f;
    float originalMotionScale = 0f;
    float slowMotionTick = -1;
    float slowMotionDuration = 0f;

    /// <summary>
    /// Orthographic size or field of view, whichever the camera uses; Focus zoom targets divide it.
    /// </summary>
    float orgFov;

    bool focusing;
    float focusToZoom;
    Vector3 focusToPos;
    Vector3 focusToRotate;
    float focusToIntense;

    Camera camera;

    bool pauseBackup = true;
    bool paused;

    void Awake() {
        camera = GetComponent(typeof(Camera)) as Camera;
        anim = GetComponent(typeof(AnimBody)) as AnimBody;
        Transform t = transform.Find("Mask");
        if (t != null) {
            mtlMask = t.renderer.material;
        }
        // Slow motion restores this Awake time scale, not the one in force when SlowMotion is
        // called.
        originalMotionScale = Time.timeScale;
        orgPos = transform.localPosition;
        curPos = orgPos;
        if (camera.orthographic) {
            orgFov = camera.orthographicSize;
        } else {
            orgFov = camera.fieldOfView;
        }
        focusToZoom = orgFov;
        focusToPos = orgPos;
        focusToRotate = Vector3.zero;
        if (t != null) {
            Vector3 scale = t.localScale;
            // Widens the mask to the screen aspect from its z scale: z 10 on 1920×1080 gives x
            // about 17.8.
            scale.x = scale.z * Screen.width / Screen.height;
            t.localScale = scale;
        }
    }

    void Update() {
        float delta = Time.deltaTime;
        // fade masking update
        if (fadeTick >= 0) {
            fadeTick += delta;
            if (fadeTick >= Mathf.Abs(fadeDuration)) {
                // The mask ends fully opaque after a FadeIn and clear after a FadeOut.
                Utils.SetMaterialAlpha(mtlMask, fadeDuration > 0 ? 1 : 0);
                fadeTick = -1;
            } else {
                float alpha = Mathf.Clamp01(fadeTick / Mathf.Abs(fadeDuration));
                // FadeOut(c, 2) gives fadeDuration -2; at 0.5 s alpha is 0.25 and the mask gets
                // 0.75.
                Utils.SetMaterialAlpha(mtlMask, fadeDuration > 0 ? alpha : 1 - alpha);
            }
        }
        // time slow motion update
        if (slowMotionTick >= 0) {
            // slowMotionTick holds the real time it began, so the length is counted in real time,
            // even at a timeScale of 0.
            if (Time.realtimeSinceStartup - slowMotionTick >= slowMotionDuration) {
                Time.timeScale = originalMotionScale;
                slowMotionTick = -1;
            } else {
                // Written every frame while running, so another timeScale change is overridden
                // until the duration passes.
                Time.timeScale = slowMotionScale;
            }
        }
        // panning update
        if (panning) {
            // While the camera's move runs, the still object is given the camera's x displacement
            // from orgPos through Utils.SetLocalTransformPosition with 0.
            if (anim.IsAnimating(BodyAnimType.Move)) {
                if (panStillObject != null) {
                    Vector3 offset = orgPos - transform.localPosition;
                    Utils.SetLocalTransformPosition(panStillObject.transform, 0, -offset.x);
                }
            } else {
                if (panStillObject != null) {
                    // One last shift after the move ends, then the object is released.
                    Vector3 offset = orgPos - transform.localPosition;
                    Utils.SetLocalTransformPosition(panStillObject.transform, 0, -offset.x);
                    panStillObject = null;
                }
                panning = false;
            }
        }
        // focusing update
        if (focusing) {
            if (camera.orthographic && focusToZoom != camera.orthographicSize) {
                // The gap shrinks by delta × focusToIntense each frame, slowing near the target,
                // and snaps once within 0.001.
                camera.orthographicSize = Mathf.Lerp(camera.orthographicSize, focusToZoom, delta * focusToIntense);
                if (Mathf.Abs(camera.orthographicSize - focusToZoom) < 0.001f) {
                    camera.orthographicSize = focusToZoom;
                }
            } else if (!camera.orthographic && focusToZoom != camera.fieldOfView) {
                camera.fieldOfView = Mathf.Lerp(camera.fieldOfView, focusToZoom, delta * focusToIntense);
                if (Mathf.Abs(camera.fieldOfView - focusToZoom) < 0.001f) {
                    camera.fieldOfView = focusToZoom;
                }
            }
            // Focus works in world position, while SetPos, Shake and Pan use local position.
            if (focusToPos != transform.position) {
                transform.position = Vector3.Lerp(transform.position, focusToPos, delta * focusToIntense);
                if (Vector3.Distance(transform.position, focusToPos) < 0.01f) {
                    transform.position = focusToPos;
                }
            }
            if (focusToRotate != transform.localEulerAngles) {
                transform.localEulerAngles = Vector3.Lerp(transform.localEulerAngles, focusToRotate, delta * focusToIntense);
                if (Vector3.Distance(transform.localEulerAngles, focusToRotate) < 0.01f) {
                    transform.localEulerAngles = focusToRotate;
                }
            }
            // Stays on until zoom, position and rotation all equal their targets, which the snaps
            // make reachable.
            focusing = (camera.orthographic && focusToZoom != camera.orthographicSize ||
                        !camera.orthographic && focusToZoom != camera.fieldOfView ||
                        focusToPos != transform.position || focusToRotate != transform.localEulerAngles);
        }
    }

    public Camera GetCamera() { return camera; }

    public void Pause() {
        // Remembers the enabled state so Resume restores it instead of always enabling; a second
        // Pause keeps what the first one saved.
        if (!paused) pauseBackup = enabled;
        paused = true;
        this.enabled = false;
        if (anim != null) {
            anim.enabled = false;
        }
    }
    public void Resume() {
        paused = false;
        // pauseBackup starts true, so Resume without a Pause enables both components.
        this.enabled = pauseBackup;
        if (anim != null) {
            anim.enabled = pauseBackup;
        }
    }

    public void SetPos(Vector3 pos) {
        curPos = pos;
        transform.localPosition = curPos;
    }

    public void SetFov(float fov) {
        // Kept as the base that later Focus zoom targets divide.
        orgFov = fov;
        if (camera.orthographic) {
            camera.orthographicSize = fov;
        } else {
            camera.fieldOfView = fov;
        }
    }

    public void SetMaskColor(Color c) {
        if (mtlMask != null) {
            // The mask's _Color alpha is forced to 1; _Emission gets the color with its own alpha.
            mtlMask.SetColor("_Color", new Color(c.r, c.g, c.b, 1));
            mtlMask.SetColor("_Emission", c);
        }
    }

    public void StopMotion() {
        if (anim != null) {
            // Stops every AnimBody channel, including a shake or pan, and jumps any focus straight
            // to its targets.
            anim.ClearAnimation();
        }
        if (focusing) {
            if (camera.orthographic) {
                camera.orthographicSize = focusToZoom;
            } else {
                camera.fieldOfView = focusToZoom;
            }
            transform.position = focusToPos;
            transform.localEulerAngles = focusToRotate;
            focusing = false;
        }
    }

    public AnimBody GetMotion() { return anim; }

    public bool IsInMotion() { return this.anim != null && anim.IsAnimating(); }

    //~ 默认震动
    // - axis: 0 = x, 1 = y, 2 = z
    // - type: 0 = short, 1 = middle, 2 = lone
    public void Shake(int axis, int type) {
        // short: 0.3, 0.4
        // middle: 0.5, 1
        // lone: 1, 1
        float intense = type == 2 ? 1 : type == 1 ? 0.5f : 0.3f;
        float duration = type > 0 ? 1 : 0.4f;
        float amplitude = type > 0 ? 0.15f : -1;
        Shake(axis, intense, duration, amplitude);
    }

    public void Shake(int axis, float intense, float duration, float amplitude) {
        if (anim == null) return;
        Vector3 offset;
        // Starts displaced from curPos, the position last given to SetPos or read in Awake, and
        // eases back with Elastic; an amplitude of 0 or less passes a zero ease parameter, and
        // axis values other than 0 and 2 shake on y.
        if (axis == 0) {        // x
            offset = new Vector3(-intense, 0, 0);
        } else if (axis == 2) { // z
            offset = new Vector3(0, 0, intense);
        } else {                // y
            offset = new Vector3(0, intense, 0);
        }
        anim.Move(curPos + offset, curPos, duration, EaseMotionEffect.Elastic, amplitude <= 0 ? Vector3.zero : Vector3.one * amplitude, WrapMode.Default);
    }

    public void FadeIn(Color color, float duration) {
        if (mtlMask != null) {
            // Starts the mask clear and lets Update raise its alpha; without a mask no fade runs.
            fadeDuration = duration;
            mtlMask.SetColor("_Color", new Color(color.r, color.g, color.b, 0));
            mtlMask.SetColor("_Emission", color);
            fadeTick = 0;
        } else {
            fadeTick = -1;
        }
    }

    public void FadeOut(Color color, float duration) {
        if (mtlMask != null) {
            // Starts the mask opaque and lets Update lower its alpha; the duration is negated to
            // mark the direction.
            fadeDuration = -duration;
            mtlMask.SetColor("_Color", new Color(color.r, color.g, color.b, 1));
            mtlMask.SetColor("_Emission", color);
            fadeTick = 0;
        } else {
            fadeTick = -1;
        }
    }

    public void SlowMotion(float duration, float factor) {
        slowMotionDuration = duration;
        slowMotionScale = factor;
        // A new call restarts the timer and replaces the factor.
        slowMotionTick = Time.realtimeSinceStartup;
    }

    public void SlowMotion(float duration) {
        SlowMotion(duration, 0.1f);
    }

    public float GetSlowMotionFactor() { return slowMotionScale; }

    public void Pan(Vector2 dest, float duration, GameObject still) {
        if (anim == null) return;
        panStillObject = still;
        // Starts from the current local position and keeps orgPos.z; ClampForever makes the end
        // the camera's resting position.
        anim.Move(transform.localPosition, new Vector3(dest.x, dest.y, orgPos.z), duration,
            EaseMotionEffect.Linear, Vector3.zero, WrapMode.ClampForever);
        panning = true;
    }

    public void Focus(float zoomScale, Vector3 focusPos, Vector3 focusRotate) {
        Focus(zoomScale, focusPos, focusRotate, focusChangingSpeed);
    }

    public void Focus(float zoomScale, Vector3 focusPos, Vector3 focusRotate, float focusIntense) {
        focusing = true;
        // zoomScale 2 on a base of 60 gives a target of 30, a narrower view; the target z stays at
        // the camera's current z.
        focusToZoom = orgFov / zoomScale;
        focusToPos = new Vector3(focusPos.x, focusPos.y, transform.position.z);
        // Taken in the 0-360 form that localEulerAngles reads back, so a negative angle can be reached.
        focusToRotate = Quaternion.Euler(focusRotate).eulerAngles;
        focusToIntense = focusIntense;
    }
}
