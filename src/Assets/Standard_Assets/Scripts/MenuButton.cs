/*
 * A touch button that polls the shared Control input (touched object, press, release, swipe) in
 * Update and, when allowed, runs coHandleButtonPress. That press swaps materials, plays sounds and
 * animations, updates toggle preferences, spawns particles and sets playtimer. Update counts
 * playtimer down; once it goes negative the button releases, restores its material and, unless
 * targetFastResponse already did it, calls targetFunction on targetObject with SendMessage. A
 * static GlobalLock lets one button block all others until its press ends, blocktimer lets another
 * button's animation suspend this one, and toggle or radio buttons keep their state in PlayerPrefs
 * and show it with a child named "arrow".
 */
using UnityEngine;
using System.Collections;


[AddComponentMenu("Solitaire/Button")]
public class MenuButton : MonoBehaviour
{
    public delegate void ButtonHandlerDelegate(MenuButton source);

    /// <summary>
    /// Extra models whose materials are switched together with buttonModel in ChangeMaterial.
    /// </summary>
    [System.Serializable]
    public class MaterialChanger
    {
        public GameObject model;
        public Material matNormal;
        public Material matPush;
        public Material matDisabled;
    }
    /// <summary>
    /// One clip and an optional sound, played together.
    /// </summary>
    [System.Serializable]
    public class selfAnimationStarter
    {
        
        public AnimationClip anim;
        public AudioClip sound;
    }
    /// <summary>
    /// A model and its clip list; PlayPos is the next index, advanced cyclically after each play or
    /// chosen at random with PlayRandom, and prevanim holds the last clip so cross-fading only
    /// happens when the clip changes.
    /// </summary>
    [System.Serializable]
    public class AnimationStarter
    {
        public GameObject model;
        public selfAnimationStarter[] anims;
        public bool PlayRandom;
        public int PlayPos;
        public bool blockWhenPlay;
        [HideInInspector]
        public AnimationClip prevanim;
    }
    /// <summary>
    /// SingleToggle flips the stored preference on each press; RadioToggle sets its own to on and
    /// its ArrowFriends to off, and an on radio button ignores further input.
    /// </summary>
    public enum ToggleMode
    {
        NoToggle,
        SingleToggle,
        RadioToggle,
    };

    /// <summary>
    /// Holds the button that currently owns the lock; while it is not null, no button takes touch
    /// input and PushLite does nothing. Every button's Start clears it.
    /// </summary>
    [HideInInspector]
    public static GameObject GlobalLock = null;
    public string ____________MAIN_PROPERTIES______________________i;
    public string targetFunction = string.Empty;
    public string targetParameter = string.Empty;
    /// <summary>
    /// When true, the message is sent at press time instead of on release.
    /// </summary>
    public bool targetFastResponse = false;
    /// <summary>
    /// Press only arms releaseholder; the action fires when the touch is released over this same
    /// object.
    /// </summary>
    public bool launchAtRelease = false;
    public bool lockAllOtherButtons = false;
    public bool disabled = false;
    public Control.SWIPES swipe_activate;
    public bool blockWhenSwipe = false;
    public Camera viewCamera;
    public string ____________MATERIAL_______________________________i;
    public Transform buttonModel = null;
    public Material matNormal = null;
    public Material matPush = null;
    public Material matDisabled = null;
    public MaterialChanger[] matChanger;
    /// <summary>
    /// State codes understood by ChangeMaterial.
    /// </summary>
    private int MATERIAL_NORMAL = 0;
    private int MATERIAL_PUSH = 1;
    private int MATERIAL_DISABLED = 2;
    /// <summary>
    /// Last applied disabled state, so the disabled material is applied only on a change.
    /// </summary>
    private bool prev_disabled = false;
    /// <summary>
    /// Each press alternates between push and normal material, and release does not restore normal.
    /// </summary>
    public bool materialToggle = false;
    private bool matToggle = false;
    private bool buttonDown = false;
    /// <summary>
    /// Seconds until the current press counts as finished; Update releases the button once it drops
    /// below zero.
    /// </summary>
    private float playtimer = 0;
    public string ____________PARTICLE_EFFECT______________________i;
    public GameObject particle;
    public GameObject position;
    public bool linkToObject = false;
    public string ____________SINGLE_ANIMATION______________________i;
    public AudioClip buttonPushSound;
    public AnimationClip clipPush;
    public string ____________MULTI_ANIMATION_____________________i;
    public AnimationStarter[] multiAnim;
    public AnimationStarter[] idleAnim;
    public float crossFadeTime = 0.0f;
    /// <summary>
    /// While positive, Update only counts timers down and skips all other work, and PushLite
    /// refuses.
    /// </summary>
    private float blocktimer = 0;
    private int animpos = 0;

    public string ____________TOGGLE_AND_RADIO________________________i;
    public MenuButton[] ArrowFriends;
    public ToggleMode ArrowTogglemode = ToggleMode.NoToggle;
    /// <summary>
    /// PlayerPrefs key holding the toggle state; it is read back through PlayerPrefsM.getInt.
    /// </summary>
    public string PreferenceValue = null;
    /// <summary>
    /// Inverts the arrow: it is shown when toggled differs from this flag.
    /// </summary>
    public bool FlippedToggleMode = false;

    [HideInInspector]
    public bool toggled = false;
    /// <summary>
    /// Found lazily by SearchArrow in Update and kept afterwards.
    /// </summary>
    private GameObject arrow = null;

    public string ____________CODE_SETTINGS_____________________________i;
    public GameObject targetObject = null;

    public string ____________ENABLE_DISABLE__________________________i;
    public Transform[] SwitchOnList = null;
    public Transform[] SwitchOffList = null;
    /// <summary>
    /// True between press and release on a launchAtRelease button.
    /// </summary>
    private bool releaseholder;
    /// <summary>
    /// While true the button ignores input; SetSwitchOff sets it on a whole subtree.
    /// </summary>
    public bool switchoff = false;

    /// <summary>
    /// Called by another button whose blocking animation plays on this button's model.
    /// </summary>
    public void SetBlocktimer(float bt)
    {
        blocktimer = bt;
    }

    void OnEnable()
    {
        // Clears any press left pending, so a re-enabled button does not fire a release.
        buttonDown = false;
    }

    /// <summary>
    /// buttonModel changes only when the chosen material is set; every matChanger entry is assigned
    /// its material for that state.
    /// </summary>
    void ChangeMaterial(int state)
    {
        Material mat = null;
        if (state == MATERIAL_NORMAL)
        {
            mat = matNormal;
        }
        if (state == MATERIAL_PUSH)
        {
            mat = matPush;
        }
        if (state == MATERIAL_DISABLED)
        {
            mat = matDisabled;
        }
        if (mat != null && buttonModel != null)
        {
            buttonModel.renderer.material = mat;
        }
        if (matChanger != null)
        {
            for (int i = 0; i < matChanger.Length; i++)
            {
                if (state == MATERIAL_NORMAL)
                {
                    matChanger[i].model.renderer.material = matChanger[i].matNormal;
                }
                if (state == MATERIAL_PUSH)
                {
                    matChanger[i].model.renderer.material = matChanger[i].matPush;
                }
                if (state == MATERIAL_DISABLED)
                {
                    matChanger[i].model.renderer.material = matChanger[i].matDisabled;
                }
            }
        }
    }

    void Start()
    {
        GlobalLock = null;
        if (viewCamera == null)
        {
            viewCamera = Camera.main;
        }
        // An AudioSource is added when the push sound needs one and none exists, or when any
        // multiAnim clip has a sound.
        bool need_audio = (buttonPushSound != null) && (audio==null);
        if (multiAnim.Length > 0)
        {
            for (int i = 0; i < multiAnim.Length; i++)
            {
                AnimationStarter ast = multiAnim[i];
                if (ast.model != null)
                {
                    for (int j = 0; j < ast.anims.Length; j++)
                    {
                        if (ast.anims[j].sound != null)
                        {
                            need_audio = true;
                        }
                    }
                }
            }
        }
        if (need_audio)
        {
            AudioSource audio_source = gameObject.AddComponent<AudioSource>();
            audio_source.playOnAwake = false;
        }

        ChangeMaterial(MATERIAL_NORMAL);
        // Negative, so Update treats the button as already released.
        playtimer = -1;
        if (ArrowTogglemode != ToggleMode.NoToggle)
        {
            // Toggle writes only when the stored value differs from the PlayerPrefsM mirror.
            Toggle(PlayerPrefs.GetInt(PreferenceValue, 0) > 0);
        }

        // Pushes this button's switchoff down to itself and every MenuButton beneath it.
        SetSwitchOff( transform, switchoff );
    }

    void PlaySound(AudioClip source)
    {
        // Plays only with an AudioSource, a clip and the sound preference above zero.
        if (audio && source && PlayerPrefsM.sound >0)
        {
            audio.PlayOneShot(source);
        }
    }

    /// <summary>
    /// Set the push or normal look from outside, without running a press.
    /// </summary>
    public void buttakt()
    {
        ChangeMaterial(MATERIAL_PUSH);
    }
    public void buttinakt()
    {
        ChangeMaterial(MATERIAL_NORMAL);
    }

    /// <summary>
    /// toggled itself is not changed here; Update re-reads it from PlayerPrefsM each frame.
    /// Example: stored 0 and Toggle(true) writes 1, Sync copies it to the mirror, and the next
    /// Update shows the arrow.
    /// </summary>
    public void Toggle(bool val)
    {
        bool prev_t = PlayerPrefsM.getInt(PreferenceValue) > 0;
        if (prev_t != val)
        {
            // With no key nothing is stored, but Save and Sync still run.
            if (PreferenceValue != null && PreferenceValue.Length > 0)
            {
                PlayerPrefs.SetInt(PreferenceValue, val ? 1 : 0);
            }
            
            PlayerPrefs.Save();
            PlayerPrefsM.Sync();
            
        }
    }

    public void SetSwitchOff(Transform root, bool swoff)
    {
        MenuButton mb = root.GetComponent<MenuButton>();
        if (mb != null)
        {
            mb.switchoff = swoff;
        }
        for (int i = 0; i < root.childCount; i++)
        {
            SetSwitchOff(root.GetChild(i), swoff);
        }
    }

    /// <summary>
    /// Everything before the single yield runs inside the StartCoroutine call, so a press takes
    /// effect immediately.
    /// </summary>
    IEnumerator coHandleButtonPress(int fingerId)
    {
        buttonDown = true;
        // Switch-on runs after switch-off, so a subtree in both lists ends enabled.
        for (int i = 0; i < SwitchOffList.Length; i++)
        {
            SetSwitchOff(SwitchOffList[i], true);
        }
        for (int i = 0; i < SwitchOnList.Length; i++)
        {
            SetSwitchOff(SwitchOnList[i], false);
        }
        if (lockAllOtherButtons)
        {
            GlobalLock = gameObject;
        }

        // With multiAnim entries, each entry plays its own sound instead.
        if (multiAnim.Length <= 0)
        {
            PlaySound(buttonPushSound);
        }
        if (materialToggle)
        {
            matToggle ^= true;
            ChangeMaterial(matToggle ? MATERIAL_PUSH : MATERIAL_NORMAL);
        }
        else
        {
            ChangeMaterial(MATERIAL_PUSH);
        }

        if( ArrowTogglemode == ToggleMode.SingleToggle)
        {
            // Uses toggled as last read in Update.
            Toggle( !toggled );
        }

        if (ArrowTogglemode == ToggleMode.RadioToggle)
        {
            Toggle( true );
            if (ArrowFriends != null)
            {
                for (int i = 0; i < ArrowFriends.Length; i++)
                {
                    if (ArrowFriends[i] != null)
                    {
                        ArrowFriends[i].Toggle(false);
                    }
                }
            }
        }


        if (targetFastResponse && targetObject)
        {
            targetObject.SendMessage(targetFunction, targetParameter);
        }

        if (multiAnim.Length > 0)
        {
            for (int i = 0; i < multiAnim.Length; i++)
            {
                AnimationStarter ast = multiAnim[i];
                if (ast.model != null)
                {
                    if (ast.PlayRandom)
                    {
                        // PlayPos is advanced again after playing, so the random pick only sets
                        // this play.
                        ast.PlayPos = Random.Range(0, ast.anims.Length);
                    }
                    AnimationClip aclip = ast.anims[ast.PlayPos].anim;



                    // Cross-fades only when the clip differs from the one this starter played
                    // last.
                    if (crossFadeTime > 0 && ast.prevanim != aclip)
                    {
                        ast.model.animation.CrossFade(aclip.name, crossFadeTime);
                    }
                    else
                    {
                        ast.model.animation.Play(aclip.name);
                    }    
                    // Only the first starter holds the press, and only by raising playtimer: from
                    // -1 with a 1.2 s clip it becomes 1.2.
                    if (i == 0 && ast.blockWhenPlay)
                    {
                        if (playtimer < aclip.length)
                        {
                            playtimer = aclip.length;
                        }
                    }
                    PlaySound(ast.anims[ast.PlayPos].sound);
                    // Cycles the index: with 3 clips, 2 wraps to 0.
                    ast.PlayPos = (ast.PlayPos + 1) % ast.anims.Length;

                    // A button on the animated model is blocked for the clip's length.
                    MenuButton maybe_other_button = ast.model.GetComponent<MenuButton>();
                    if ((maybe_other_button) && ast.blockWhenPlay) {

                        maybe_other_button.SetBlocktimer(aclip.length);
                    }
                    ast.prevanim = aclip;
                }
            }
        }
        else
            if (animation && clipPush != null)
            {
                // Rewinding first makes a repeated press restart the clip.
                animation.Rewind(clipPush.name);
                animation.Play(clipPush.name);
                playtimer = clipPush.length;
            }
            else
            {
                // Without an animation the press is held for half a second.
                playtimer = .5f;
            }

        if (particle)
        {
            // Spawns at the position object if set, otherwise at the button; linkToObject parents
            // the emitter so it moves with that object.
            if (position)
            {
                GameObject emitter = (GameObject)Instantiate(particle, position.transform.position, position.transform.rotation);
                if (linkToObject && emitter != null)
                {
                    emitter.transform.parent = position.transform;
                }
            }
            else
            {
                GameObject emitter = (GameObject)Instantiate(particle, transform.position, transform.rotation);
                if (linkToObject && emitter != null)
                {
                    emitter.transform.parent = transform;
                }
            }
        }
        yield return 0;
    }
    // arrows are found by a child object named "arrow"
    Transform SearchArrow(Transform t)
    {
        Transform a = t.FindChild("arrow");
        if (a != null)
        {
            return a;
        }

        for (int i = 0; i < t.childCount; i++)
        {
            a = SearchArrow(t.GetChild(i));
            if (a != null)
            {
                return a;
            }
        }
        return null;
    }

    public void PushLite()
    {
        Debug.Log("Push");
        // A checked press: ignored while inactive in the hierarchy, blocked, locked or during a
        // scene fade.
        if (gameObject.activeInHierarchy && blocktimer <= 0f && GlobalLock == null && !Loading.fading)
        {
            StartCoroutine(coHandleButtonPress(-1 /*finger*/));
        }
    }

    public void Push()
    {
        Debug.Log("PushForce");
        // Forces a press with none of PushLite's checks.
        StartCoroutine(coHandleButtonPress(-1 /*finger*/));
    }

    public void RewindAnimations()
    {
        // Sampling at time 0 and then stopping leaves the model posed on the clip's first frame.
        if (animation && animation.clip != null)
        {
            animation.Play();
            animation[animation.clip.name].time = 0f;
            animation.Sample();
            animation.Stop();
        }
        if (multiAnim.Length > 0)
        {
            for (int i = 0; i < multiAnim.Length; i++)
            {
                AnimationStarter ast = multiAnim[i];
                if (ast.model != null)
                {
                    for (int j = 0; j < ast.anims.Length; j++)
                    {
                        Debug.Log("Reset anim: " + ast.anims[j].anim.name);
                        ast.model.animation.Play(ast.anims[j].anim.name);
                        ast.model.animation[ast.anims[j].anim.name].time = 0f;
                        ast.model.animation.Sample();
                        ast.model.animation.Stop(ast.anims[j].anim.name);

                    }
                }
            }
        }
    }

    void Update()
    {

        // Idle starters replay whenever their model's animation stops; unlike multiAnim, the first
        // blocking one overwrites playtimer instead of only raising it.
        if (idleAnim != null && idleAnim.Length > 0)
        {
            for (int i = 0; i < idleAnim.Length; i++)
            {
                AnimationStarter ast = idleAnim[i];
                if (ast.model != null)
                {
                    if (!ast.model.animation.isPlaying)
                    {
                        if (ast.PlayRandom)
                        {
                            ast.PlayPos = Random.Range(0, ast.anims.Length);
                        }
                        AnimationClip aclip = ast.anims[ast.PlayPos].anim;


                        if (crossFadeTime > 0 && ast.prevanim != aclip)
                        {
                            ast.model.animation.CrossFade(aclip.name, crossFadeTime);
                        }
                        else
                        {
                            ast.model.animation.Play(aclip.name);

                        }
                        // Restores normal playback speed for the chosen clip.
                        ast.model.animation[aclip.name].speed = 1.0f;

                        if (i == 0 && ast.blockWhenPlay)
                        {
                            playtimer = aclip.length;
                        }
                        PlaySound(ast.anims[ast.PlayPos].sound);
                        ast.PlayPos = (ast.PlayPos + 1) % ast.anims.Length;

                        MenuButton maybe_other_button = ast.model.GetComponent<MenuButton>();
                        if ((maybe_other_button) && ast.blockWhenPlay)
                        {

                            maybe_other_button.SetBlocktimer(aclip.length);
                        }
                        ast.prevanim = aclip;
                    }
                }
            }
        }

        if (GlobalLock == gameObject)
        {
            // The lock is freed once this button's press has been released.
            if (!buttonDown)
            {
                Debug.Log("Global lock release: " + gameObject.name);
                GlobalLock = null;
            }
        }

        // Also counts playtimer down, so a press keeps timing while blocked.
        if (blocktimer > 0)
        {
            blocktimer -= Time.deltaTime;
            playtimer -= Time.deltaTime;
            return;
        }

        if (ArrowTogglemode != ToggleMode.NoToggle)
        {
            if (PreferenceValue != null && PreferenceValue.Length > 0)
            {
                // Refreshed every frame from the PlayerPrefsM mirror that Toggle syncs.
                toggled = PlayerPrefsM.getInt(PreferenceValue) > 0;
            }
            if (arrow == null)
            {
                Transform arr = SearchArrow(transform);
                arrow = arr != null ? arr.gameObject : null;

                if (arrow == null)
                    Debug.LogError("HAVE NO ARROW FOR THIS OBJECT: " + transform.name);
            }
            else
            {
                // Shown when toggled XOR FlippedToggleMode: toggled with no flip shows the arrow,
                // toggled with flip hides it.
                if (arrow.activeInHierarchy != (toggled ^ FlippedToggleMode))
                {
                    arrow.SetActive(toggled ^ FlippedToggleMode);

                }
            }
        }

        // Release point: a press with playtimer 0.5 releases on the first Update after half a
        // second of frames.
        if (buttonDown && playtimer < 0f)
        {
            buttonDown = false;
            if (!materialToggle)
            {
                ChangeMaterial(MATERIAL_NORMAL);
            }
            if (targetFastResponse==false && targetObject)
            {
                targetObject.SendMessage(targetFunction, targetParameter);
            }
        }
        else
        {
            playtimer -= Time.deltaTime;
        }

        if (disabled)
        { 
            // Disabled buttons switch material once and then skip all input handling below.
            if (prev_disabled != disabled)
            {
                ChangeMaterial(MATERIAL_DISABLED);
                prev_disabled = disabled;
            }
            return;
        }
        if (prev_disabled != disabled)
        {
            ChangeMaterial(MATERIAL_NORMAL);
            prev_disabled = disabled;
        }
        if (releaseholder)
        {
            // Keeps the pushed look while an armed release is held.
            ChangeMaterial(MATERIAL_PUSH);
        }

        // Input is ignored during a press, while an on radio button, while switched off, while any
        // button holds the lock, or during a fade.
        if ((buttonDown
             || (ArrowTogglemode == ToggleMode.RadioToggle && toggled))
                || switchoff
            || GlobalLock != null
            || Loading.fading)
        {
            return;
        }

        // A matching swipe fires on release no matter which object is touched.
        if (Control.touch_rel && swipe_activate != Control.SWIPES.NOTHING)
        {
            if (Control.swipe == swipe_activate)
            {
                StartCoroutine(coHandleButtonPress(-1));
                releaseholder = false;
                return;
            }
        }

        if (blockWhenSwipe)
        {
            // Any swipe cancels an armed release and ignores taps for that frame.
            if (Control.swipe != Control.SWIPES.NOTHING)
            {
                releaseholder = false;
                return;
            }
        }


        if (releaseholder)
        {
            // Releasing over this object fires; moving off it disarms and restores the normal
            // material.
            if (Control.touching == this.gameObject)
            {
                if (Control.touch_rel)
                {
                    StartCoroutine(coHandleButtonPress(-1));
                    releaseholder = false;
                }
            }
            else
            {
                releaseholder = false;
                ChangeMaterial(MATERIAL_NORMAL);
            }
        }
        else
            if (Control.touch_press && Control.touching == this.gameObject)
            {
                if (launchAtRelease)
                {
                    releaseholder = true;
                }
                else
                {
                    StartCoroutine(coHandleButtonPress(-1));
                }
            }
    }
}
