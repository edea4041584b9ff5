/*
 * Animates an object's local position, scale, material alpha and one Euler angle through four
 * independent channels: move, zoom, fade and rotate. Each channel is started by its own method and
 * advanced in Update. Each channel keeps start and end values, a duration, an ease type with a
 * parameter, a wrap mode, and an elapsed time that is -1 while idle; animType gets a bit for each
 * started channel. Each frame, Update recomputes the running channels from their elapsed times and
 * writes only those to the transform or materials. Alpha and scale are factors on the values
 * captured in Awake, so Awake must run before any SetScale, SetAlpha or animation.
 */
using UnityEngine;
using BodyId = System.Int32;
using System.Xml.Serialization;

public class AnimBody : MonoBehaviour {

    /// <summary>
    /// Stored as given and handed out by GetHitRect; no coordinate space is applied here.
    /// </summary>
    Rect hit;
    /// <summary>
    /// Stays -1 until SetId is called.
    /// </summary>
    int id = -1;

    bool enable = true;
    bool visible = true;

    /// <summary>
    /// SetScale, Zoom and SetAlphaEx multiply these initial values, so curScale, curAlpha and the
    /// anim values are relative factors.
    /// </summary>
    Vector3 initScale;
    float initAlpha;
    /// <summary>
    /// Indexed by child position at Awake time; a child without a renderer or material keeps 0
    /// here.
    /// </summary>
    float[] initChildrenAlpha;

    /// <summary>
    /// The resting state that every Update frame starts from.
    /// </summary>
    Vector3 curPos;
    float curScale;
    float curAlpha;
    Vector3 curAngle;

    BodyAnimType animType;

    /// <summary>
    /// The values computed for the current frame, written to the transform only for channels that
    /// ran.
    /// </summary>
    Vector3 animPos;
    float animScale;
    float animAlpha;
    Vector3 animAngle;

    /// <summary>
    /// Elapsed time of -1 marks the channel idle, 0 or more marks it running; the same holds for
    /// zoomElapse, fadeElapse and rotateElapse.
    /// </summary>
    float moveElapse = -1;
    float moveDuration;
    int moveEaseType;
    Vector3 moveStartPos;
    Vector3 moveEndPos;
    Vector3 moveEaseParam;
    WrapMode moveWrapMode;

    float zoomElapse = -1;
    float zoomDuration;
    int zoomEaseType;
    /// <summary>
    /// 0, 1 or 2 scales one axis of initScale; any other value scales all three.
    /// </summary>
    int zoomAxis;
    float zoomStartScale;
    float zoomEndScale;
    float zoomEaseParam;
    WrapMode zoomWrapMode;

    float fadeElapse = -1;
    float fadeDuration;
    int fadeEaseType;
    float fadeStartAlpha;
    float fadeEndAlpha;
    float fadeEaseParam;
    WrapMode fadeWrapMode;

    float rotateElapse = -1;
    float rotateDuration;
    int rotateEaseType;
    /// <summary>
    /// 0 rotates x, 1 rotates y, any other value z.
    /// </summary>
    int rotateAxis;
    float rotateStartAngle;
    float rotateEndAngle;
    float rotateEaseParam;
    WrapMode rotateWrapMode;

    void Awake() {
        initScale = transform.localScale;
        if (renderer != null && renderer.material != null) {
            // Only the alpha of "_Color" is kept; without a renderer or material initAlpha stays 0
            // and SetAlphaEx skips this object.
            initAlpha = renderer.material.GetColor("_Color").a;
        }
        initChildrenAlpha = new float[transform.childCount];
        for (int i = 0; i < transform.childCount; i++) {
            Transform t = transform.GetChild(i);
            if (t.renderer != null && t.renderer.material != null) {
                initChildrenAlpha[i] = t.renderer.material.GetColor("_Color").a;
            }
        }
        // Reset then sets curScale and curAlpha to 1, copies the cur values into the anim values
        // and stops every channel.
        curPos = transform.localPosition;
        curAngle = transform.localEulerAngles;
        Reset();
    }

    public int GetId() { return id; }
    public void SetId(int id) { this.id = id; }

    public Rect GetHitRect() { 
        // A disabled body or an inactive GameObject reports Utils.KEmptyRect instead of its stored
        // rectangle.
        return (enable && gameObject.active ? hit : Utils.KEmptyRect);
    }

    public void SetHitRect(Rect rc) { this.hit = rc; }

    public void SetEnabled(bool enable) { this.enable = enable; }
    public bool IsEnabled() { return enable; }

    public void SetVisible(bool visible) { this.visible = visible; SetVisibleEx(visible); }
    public bool IsVisible() { return visible; }

    public void SetPos(Vector3 center) {
        // Stops every channel, not only move, so a running zoom, fade or rotate freezes at its
        // last applied value.
        ClearAnimation();

        curPos = center;
        animPos = curPos;

        transform.localPosition = curPos;
    }

    /// <summary>
    /// Does not stop a running zoom, whose next frame overwrites transform.localScale. Example:
    /// initScale (2,2,2) and scale 1.5 give (3,3,3).
    /// </summary>
    public void SetScale(float scale) {
        curScale = scale;
        transform.localScale = initScale * curScale;
        animScale = curScale;
    }

    public void SetInitialScale(Vector3 scale) {
        initScale = scale;
    }

    public void SetAbsoluteScale(int axis, float scale) {
        // curScale goes back to 1 so the whole new scale lives in initScale; an axis outside 0 to
        // 2 sets all three components.
        curScale = 1; animScale = curScale;
        if (axis == 0) initScale.x = scale;
        else if (axis == 1) initScale.y = scale;
        else if (axis == 2) initScale.z = scale;
        else initScale = Vector3.one * scale;
        transform.localScale = initScale;
    }

    public void SetAbsoluteScale(Vector3 scale) {
        curScale = 1; animScale = curScale;
        initScale = scale;
        transform.localScale = initScale;
    }


    public float GetAlpha() { return curAlpha; }
    /// <summary>
    /// Relative to the Awake alpha: with a material alpha of 0.8, SetAlpha(0.5) writes 0.4.
    /// </summary>
    public void SetAlpha(float alpha) { curAlpha = alpha; animAlpha = curAlpha; SetAlphaEx(alpha); }

    /// <summary>
    /// The cur and anim values and the transform keep what they hold; only the channels stop.
    /// </summary>
    public void ClearAnimation() {
        moveElapse = -1;
        zoomElapse = -1;
        fadeElapse = -1;
        rotateElapse = -1;
        animType = BodyAnimType.None;
    }

    //~ p1: start pos, p2: end pos, d: duration, ease: Interpolate Type, param: ease param, wrap: Default/Loop/ClampForever
    public void Move(Vector3 p1, Vector3 p2, float d, int ease, Vector3 param, WrapMode wrap) {
        // params
        moveStartPos = p1; moveEndPos = p2; moveDuration = d; moveEaseType = ease; moveEaseParam = param; moveWrapMode = wrap;
        // state
        animType |= BodyAnimType.Move;
        // Elapsed 0 starts the channel while the |= keeps other channels running; the start is
        // written at once so the frame before the first Update already shows it.
        moveElapse = 0;
        animPos = moveStartPos;
        // With ClampForever the start also becomes the resting position.
        if (wrap == WrapMode.ClampForever) {
            curPos = animPos;
        }
        transform.localPosition = moveStartPos;
    }
    public void Zoom(int axis, float s1, float s2, float d, int ease, float param, WrapMode wrap) {
        // params
        zoomAxis = axis; zoomStartScale = s1; zoomEndScale = s2; zoomDuration = d; zoomEaseType = ease; zoomEaseParam = param; zoomWrapMode = wrap;
        // state
        animType |= BodyAnimType.Scale;
        zoomElapse = 0;
        animScale = zoomStartScale;
        if (wrap == WrapMode.ClampForever) {
            curScale = animScale;
        }
        // Written as a uniform scale even for a single-axis zoom; Update applies the axis rule
        // from the next frame.
        transform.localScale = initScale * animScale;
    }
    public void Fade(float f1, float f2, float d, int ease, float param, WrapMode wrap) {
        // params
        fadeStartAlpha = f1; fadeEndAlpha = f2; fadeDuration = d; fadeEaseType = ease; fadeEaseParam = param; fadeWrapMode = wrap;
        // state
        animType |= BodyAnimType.Fade;
        fadeElapse = 0;
        animAlpha = fadeStartAlpha;
        if (wrap == WrapMode.ClampForever) {
            curAlpha = animAlpha;
        }
        // Applied at once so the start alpha shows before the first Update.
        SetAlphaEx(fadeStartAlpha);
    }
    public void Rotate(int axis, float a1, float a2, float d, int ease, float param, WrapMode wrap) {
        // params
        rotateAxis = axis; rotateStartAngle = a1; rotateEndAngle = a2; rotateDuration = d; rotateEaseType = ease; rotateEaseParam = param; rotateWrapMode = wrap;
        // state
        animType |= BodyAnimType.Rotate;
        rotateElapse = 0;
        // Only the chosen axis takes the start angle; the other two keep curAngle.
        animAngle = (rotateAxis == 0 ? new Vector3(rotateStartAngle, curAngle.y, curAngle.z) :
                     rotateAxis == 1 ? new Vector3(curAngle.x, rotateStartAngle, curAngle.z) : 
                                          new Vector3(curAngle.x, curAngle.y, rotateStartAngle));
        if (wrap == WrapMode.ClampForever) {
            curAngle = animAngle;
        }
        transform.localEulerAngles = animAngle;
    }

    public bool IsAnimating() {
        return moveElapse >= 0 || zoomElapse >= 0 || fadeElapse >= 0 || rotateElapse >= 0;
    }

    public bool IsAnimating(BodyAnimType type) {
        // Flags are tested in the order Move, Scale, Fade, Rotate and the first one set decides,
        // so Move | Fade reports only the move channel.
        if ((type & BodyAnimType.Move) == BodyAnimType.Move) return moveElapse >= 0;
        if ((type & BodyAnimType.Scale) == BodyAnimType.Scale) return zoomElapse >= 0;
        if ((type & BodyAnimType.Fade) == BodyAnimType.Fade) return fadeElapse >= 0;
        if ((type & BodyAnimType.Rotate) == BodyAnimType.Rotate) return rotateElapse >= 0;
        return false;
    }

    public float GetAnimProgress(BodyAnimType type) {
        // Elapsed over duration, in the same flag order: 0.2 s into a 0.5 s move gives 0.4. An
        // idle channel has elapsed -1.
        if ((type & BodyAnimType.Move) == BodyAnimType.Move) return moveElapse / moveDuration;
        if ((type & BodyAnimType.Scale) == BodyAnimType.Scale) return zoomElapse / zoomDuration;
        if ((type & BodyAnimType.Fade) == BodyAnimType.Fade) return fadeElapse / fadeDuration;
        if ((type & BodyAnimType.Rotate) == BodyAnimType.Rotate) return rotateElapse / rotateDuration;
        return 0;
    }

    /// <summary>
    /// Adds the Scale flag, so other running channels go on, and pulses the uniform scale from 1
    /// to intense.
    /// </summary>
    public void Click(float intense) {
        animType |= BodyAnimType.Scale;
        // Zoom sets the Scale flag too; these lines copy the resting position and scale into the
        // anim values before the pulse starts.
        animPos = curPos;
        animScale = curScale;
        // Axis -1 makes the pulse uniform, and with BackAndForth the frame that ends the 0.14 s
        // pulse sets the scale back to the start value 1.
        Zoom(-1, 1, intense, 0.14f, EaseMotionEffect.BackAndForth, 0, WrapMode.Default);
    }

    public void Click() { Click(1.3f); }

    void Update() {
        if (IsAnimating()) {
            float deltaTime = Time.deltaTime;
            // Each frame starts from the resting values, so a channel that does not run this frame
            // keeps its value.
            animPos = curPos;
            animScale = curScale;
            animAlpha = curAlpha;
            animAngle = curAngle;
            bool animMove = false, animZoom = false, animFade = false, animRotate = false;
            float progress;
            // A channel advances only while flagged and with positive duration; finishing sets the
            // duration to 0, so a finished channel stays skipped though its flag remains until
            // ClearAnimation.
            if ((animType & BodyAnimType.Move) == BodyAnimType.Move && moveDuration > 0) {
                animMove = true;
                moveElapse += deltaTime;
                progress = moveElapse / moveDuration;
                // At the end, Loop restarts through Move, which resets elapsed to 0 and writes the
                // start. Otherwise ClampForever lands on the end, BackAndForth on the start
                // (checked second, so it wins), and Default keeps the last frame's position.
                if (progress >= 1) {
                    if (moveWrapMode == WrapMode.Loop) {
                        // animating
                        animPos = moveStartPos;
                        Move(moveStartPos, moveEndPos, moveDuration, moveEaseType, moveEaseParam, moveWrapMode);
                    } else {
                        if (moveWrapMode == WrapMode.ClampForever) {
                            animPos = moveEndPos;
                        }
                        if (moveEaseType == EaseMotionEffect.BackAndForth) {
                            animPos = moveStartPos;
                        }
                        moveElapse = -1; moveDuration = 0;
                    }
                } else {
                    // Iterative ignores progress and closes a share of the remaining gap from the
                    // current position: with param.x 2 and 0.1 s elapsed it covers 20% this frame;
                    // Vector3.Lerp clamps the share at 1.
                    if (moveEaseType == EaseMotionEffect.Iterative) {
                        animPos = Vector3.Lerp(curPos, moveEndPos, moveElapse * moveEaseParam.x);
                    } else {
                        // Each axis is eased separately with its own component of moveEaseParam.
                        animPos.x = Utils.Lerp(moveStartPos.x, moveEndPos.x, EaseMotionEffect.Interpolate(progress, moveEaseType, new float[] { moveEaseParam.x }));
                        animPos.y = Utils.Lerp(moveStartPos.y, moveEndPos.y, EaseMotionEffect.Interpolate(progress, moveEaseType, new float[] { moveEaseParam.y }));
                        animPos.z = Utils.Lerp(moveStartPos.z, moveEndPos.z, EaseMotionEffect.Interpolate(progress, moveEaseType, new float[] { moveEaseParam.z }));
                    }
                }
            }
            if ((animType & BodyAnimType.Scale) == BodyAnimType.Scale && zoomDuration > 0) {
                animZoom = true;
                zoomElapse += deltaTime;
                progress = zoomElapse / zoomDuration;
                // curScale is never written during a zoom, so with Default wrap the end frame
                // writes curScale, the scale kept before the zoom started.
                if (progress >= 1) {
                    if (zoomWrapMode == WrapMode.Loop) {
                        // animating
                        animScale = zoomStartScale;
                        Zoom(zoomAxis, zoomStartScale, zoomEndScale, zoomDuration, zoomEaseType, zoomEaseParam, zoomWrapMode);
                    } else {
                        if (zoomWrapMode == WrapMode.ClampForever) {
                            animScale = zoomEndScale;
                        }
                        if (zoomEaseType == EaseMotionEffect.BackAndForth) {
                            animScale = zoomStartScale;
                        }
                        zoomElapse = -1; zoomDuration = 0;
                    }
                } else {
                    // Zoom has no Iterative branch; every ease type goes through Interpolate.
                    animScale = Utils.Lerp(zoomStartScale, zoomEndScale, EaseMotionEffect.Interpolate(progress, zoomEaseType, new float[] { zoomEaseParam }));
                }
            }
            if ((animType & BodyAnimType.Fade) == BodyAnimType.Fade && fadeDuration > 0) {
                animFade = true;
                fadeElapse += deltaTime;
                progress = fadeElapse / fadeDuration;
                if (progress >= 1) {
                    if (fadeWrapMode == WrapMode.Loop) {
                        // animating
                        animAlpha = fadeStartAlpha;
                        Fade(fadeStartAlpha, fadeEndAlpha, fadeDuration, fadeEaseType, fadeEaseParam, fadeWrapMode);
                    } else {
                        if (fadeWrapMode == WrapMode.ClampForever) {
                            animAlpha = fadeEndAlpha;
                        }
                        if (fadeEaseType == EaseMotionEffect.BackAndForth) {
                            animAlpha = fadeStartAlpha;
                        }
                        fadeElapse = -1; fadeDuration = 0;
                    }
                } else {
                    if (fadeEaseType == EaseMotionEffect.Iterative) {
                        // Like the iterative move: closes elapsed × param of the gap from curAlpha
                        // each frame, clamped at 1 by Mathf.Lerp.
                        animAlpha = Mathf.Lerp(curAlpha, fadeEndAlpha, fadeElapse * fadeEaseParam);
                    } else {
                        animAlpha = Utils.Lerp(fadeStartAlpha, fadeEndAlpha, EaseMotionEffect.Interpolate(progress, fadeEaseType, new float[] { fadeEaseParam }));
                    }
                }
            }
            if ((animType & BodyAnimType.Rotate) == BodyAnimType.Rotate && rotateDuration > 0) {
                animRotate = true;
                rotateElapse += deltaTime;
                progress = rotateElapse / rotateDuration;
                if (progress >= 1) {
                    if (rotateWrapMode == WrapMode.Loop) {
                        // animating
                        animAngle = (rotateAxis == 0 ? new Vector3(rotateStartAngle, curAngle.y, curAngle.z) :
                                     rotateAxis == 1 ? new Vector3(curAngle.x, rotateStartAngle, curAngle.z) : 
                                                       new Vector3(curAngle.x, curAngle.y, rotateStartAngle));
                        Rotate(rotateAxis, rotateStartAngle, rotateEndAngle, rotateDuration, rotateEaseType, rotateEaseParam, rotateWrapMode);
                    } else {
                        if (rotateWrapMode == WrapMode.ClampForever) {
                            animAngle = (rotateAxis == 0 ? new Vector3(rotateEndAngle, curAngle.y, curAngle.z) :
                                         rotateAxis == 1 ? new Vector3(curAngle.x, rotateEndAngle, curAngle.z) : 
                                         new Vector3(curAngle.x, curAngle.y, rotateEndAngle));
                        }
                        if (rotateEaseType == EaseMotionEffect.BackAndForth) {
                            animAngle = (rotateAxis == 0 ? new Vector3(rotateStartAngle, curAngle.y, curAngle.z) :
                                         rotateAxis == 1 ? new Vector3(curAngle.x, rotateStartAngle, curAngle.z) : 
                                         new Vector3(curAngle.x, curAngle.y, rotateStartAngle));
                        }
                        rotateElapse = -1; rotateDuration = 0;
                    }
                } else {
                    float angle = Utils.Lerp(rotateStartAngle, rotateEndAngle, EaseMotionEffect.Interpolate(progress, rotateEaseType, new float[] { rotateEaseParam }));
                    // The eased angle replaces only the chosen axis; the other two come from
                    // curAngle.
                    animAngle = (rotateAxis == 0 ? new Vector3(angle, curAngle.y, curAngle.z) :
                                 rotateAxis == 1 ? new Vector3(curAngle.x, angle, curAngle.z) : 
                                 new Vector3(curAngle.x, curAngle.y, angle));
                }
            }

            // apply updated value
            if (animMove) {
                // Writing curPos back makes the next frame start here, which the Iterative ease
                // depends on.
                curPos = animPos;
                transform.localPosition = animPos;
            }
            if (animZoom) {
                // also apply change on local axis
                if (zoomAxis == 0) {
                    // A single-axis zoom scales only that initScale component and leaves the other
                    // two at their initial values.
                    transform.localScale = new Vector3(initScale.x * animScale, initScale.y, initScale.z);
                } else if (zoomAxis == 1) {
                    transform.localScale = new Vector3(initScale.x, initScale.y * animScale, initScale.z);
                } else if (zoomAxis == 2) {
                    transform.localScale = new Vector3(initScale.x, initScale.y, initScale.z * animScale);
                } else {
                    transform.localScale = initScale * animScale;
                }
            }
            if (animFade) {
                // curAlpha follows every frame, so a Default fade ends at its last computed alpha.
                curAlpha = animAlpha;
                SetAlphaEx(animAlpha);
            }
            if (animRotate) {
                curAngle = animAngle;
                transform.localEulerAngles = animAngle;
            }

            // Once every elapsed time is back at -1 the flags are cleared as well, so later calls
            // start from an empty animType.
            if (!IsAnimating()) {
                ClearAnimation();
            }
        }
    }

    void Reset() {
        // Sets the relative scale and alpha to 1 and the ease types and wrap modes to their
        // defaults; Awake calls it after reading position and angle.
        curScale = 1;
        curAlpha = 1;
        animPos = curPos;
        animScale = curScale;
        animAlpha = curAlpha;
        animAngle = curAngle;

        moveEaseType = 0; moveWrapMode = WrapMode.Default;
        zoomEaseType = 0; zoomWrapMode = WrapMode.Default;
        fadeEaseType = 0; fadeWrapMode = WrapMode.Default;
        rotateEaseType = 0; rotateWrapMode = WrapMode.Default;
        ClearAnimation();
    }

    void SetVisibleEx(bool visible) {
        // Only this renderer and those of direct children are switched; deeper descendants are
        // not.
        if (renderer != null) renderer.enabled = visible;
        for (int i = 0; i < transform.childCount; i++) {
            Transform t = transform.GetChild(i);
            if (t.renderer != null) t.renderer.enabled = visible;
        }
    }

    void SetAlphaEx(float alpha) {
        if (renderer != null && renderer.material != null) {
            // Each renderer gets its Awake alpha times the factor, for the object itself and each
            // direct child.
            Utils.SetMaterialAlpha(renderer.material, initAlpha * alpha);
        }
        for (int i = 0; i < transform.childCount; i++) {
            Transform t = transform.GetChild(i);
            if (t.renderer != null && t.renderer.material != null) {
                // Reads initChildrenAlpha by the same child index it was filled with in Awake.
                Utils.SetMaterialAlpha(t.renderer.material, initChildrenAlpha[i] * alpha);
            }
        }
    }
}
