/*
 * Abstract Unity component that gives a networked object an avatar, an Animator and movement, and
 * keeps them in step with the object's server properties and records. InitEntity starts a
 * coroutine that builds an "avatar" child, runs the abstract setup hooks in order, registers
 * network listeners and finally sets Ready, which gates Update. Animator calls made while the
 * animator is unusable (not ready, not initialised, or while skill clips are being swapped) are
 * queued as closures and replayed by UpdateAnimation in both Update and LateUpdate. Skill
 * animation slots are filled at runtime by loading clips from asset bundles into an
 * AnimatorOverrideController. Buffer rows, tints, effects, target selection, path following and
 * reference-counted visibility are layered on the same per-instance state, and Release or Remove
 * take it down again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using XLua;

/// <summary>
/// Subclasses supply the avatar, render layer, animator controller and movement setup through the
/// abstract On* hooks. All state below is per instance except the static per-slot tables built by
/// InitSkillActionStateNames.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public abstract class BaseEntity : MonoBehaviour
{
    // Animation Layers
    private const int ANIMATION_LAYER_BASE = 0;
    /// <summary>
    /// Everything skill-related (skill slots, Hit, HitOut, Stun, Fly and the "Empty" state) plays
    /// on this layer; the additive layer only receives "Hit" from PlayAdditveHit, and the base
    /// layer carries show, Stand and the death states.
    /// </summary>
    private const int ANIMATION_LAYER_SKILL = 1;
    private const int ANIMATION_LAYER_ADDITIVE = 2;

    /// <summary>
    /// Row 0 of the skill slots holds the actions of all normal skills packed together, and rows 1
    /// to 7 hold one skill each, which is why skillIndex has MAX_SKILL_NUM - 1 = 7 entries.
    /// </summary>
    private const int MAX_SKILL_NUM = 8;
    private const int MAX_NORMAL_SKILL_NUM = 5;
    /// <summary>
    /// 8 rows of 5 actions give 40 slots, addressed as row * 5 + action; for example row 2, action
    /// 3 is slot 13.
    /// </summary>
    private const int MAX_ACTION_NUM_PER_SKILL = 5;

    // skill actions are supported in format Skill_{skillIndex}.Action_{actionIndex}
    private string[] skillActionClipNames = new string[MAX_SKILL_NUM * MAX_ACTION_NUM_PER_SKILL];
    /// <summary>
    /// Target clip names written by SetSkillAction during an edit session. LoadSkillActions
    /// compares each slot with skillActionClipNames, which records the clip that is loaded or being
    /// loaded for that slot, and then copies the target across.
    /// </summary>
    private string[] editingSkillActionClipNames = new string[MAX_SKILL_NUM * MAX_ACTION_NUM_PER_SKILL];
    /// <summary>
    /// Shared by all instances and built once by InitSkillActionStateNames; indexed by the same row
    /// * 5 + action slot number.
    /// </summary>
    private static int[] s_skillActionStateNameHashes;
    private static string[] s_skillDummyClipNames;
    /// <summary>
    /// Pending bundle loads per slot; an entry is non-null only while LoadSkillActions still has to
    /// poll it.
    /// </summary>
    private AMLoadAssetOperation[] loadingClips = new AMLoadAssetOperation[MAX_SKILL_NUM * MAX_ACTION_NUM_PER_SKILL];
    /// <summary>
    /// Config ids of the non-normal skills: entry i plays from animator row i + 1. Values of 0 or
    /// below mean an empty entry and are skipped by UpdateSkillActions.
    /// </summary>
    private int[] skillIndex = new int[MAX_SKILL_NUM-1];
    private int[] normalSkillIndex = new int[MAX_NORMAL_SKILL_NUM];
    /// <summary>
    /// Maps each normal skill id to the position of its first action inside row 0.
    /// UpdateSkillActions rebuilds it, and SearchSkillIndex adds it to the caller's action index.
    /// </summary>
    private Dictionary<int, int> skillStartIndex = new Dictionary<int, int>();
    /// <summary>
    /// UpdateSkillActions calls this hook before it reads the index arrays, so subclasses fill them
    /// here through SetSkillIndex and SetNormalSkillIndex.
    /// </summary>
    protected virtual void InitSkillIndex() { }

    private bool skillActionLoaded;
    private bool editingSkillActions;
    /// <summary>
    /// Set by subclasses through SetSkillActionRecordChange. While it is true, every Update tries
    /// to rebuild the skill slots. It is cleared only after an edit session has been opened and
    /// handed to the loader.
    /// </summary>
    private bool skillActionRecordChanged;

    private RuntimeAnimatorController baseController;
    private AnimatorOverrideController overrideController;

    public bool SkillActionLoaded { get { return skillActionLoaded; } }
    public float Rangle { set; get; }
    public float RangleL { set; get; }
    public bool SkillActionChange { get { return skillActionRecordChanged; } }

    /// <summary>
    /// Decides whether animator calls run at once or are queued. editingSkillActions stays true
    /// from BeginEditingSkillActions until LoadSkillActions has applied its overrides, so calls
    /// made during a clip swap wait in delayedAnimatorOps.
    /// </summary>
    private bool IsAnimatorValid()
    {
        return Ready && animator != null && animator.isInitialized && !editingSkillActions;
    }

    /// <summary>
    /// Valid indexes are 0 to 6. An id already held in either index array is ignored, so these
    /// setters never place one skill id in two entries, and an id is not removed from its old
    /// entry.
    /// </summary>
    protected void SetSkillIndex(int index, int skillId)
    {
        if (index < 0 || index >= MAX_SKILL_NUM -1)
        {
            Debug.LogErrorFormat("SetSkillIndex error: {0}", this);
            return;
        }

        if (HasSkill(skillId))
        {
            return;
        }

        skillIndex[index] = skillId;
    }

    /// <summary>
    /// Valid indexes are 0 to 4. The same duplicate rule as SetSkillIndex applies across both
    /// arrays.
    /// </summary>
    protected void SetNormalSkillIndex(int index, int skillId)
    {
        if (index < 0 || index >= MAX_NORMAL_SKILL_NUM)
        {
            Debug.LogErrorFormat("SetNormalSkillIndex error: {0}", this);
            return;
        }

        if(HasSkill(skillId))
        {
            return;
        }

        normalSkillIndex[index] = skillId;
    }

    /// <summary>
    /// Linear scan of both arrays. It also returns true for 0 while any entry is still unset,
    /// because unset entries hold 0.
    /// </summary>
    private bool HasSkill(int skillID)
    {
        if(normalSkillIndex != null)
        {
            for (int i = 0; i < normalSkillIndex.Length; i++)
            {
                if (normalSkillIndex[i] == skillID)
                {
                    return true;
                }
            }
        }

        if (skillIndex != null)
        {
            for (int i = 0; i < skillIndex.Length; i++)
            {
                if (skillIndex[i] == skillID)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Turns a skill config id into the row to pass to PlaySkillAction and may shift actionIndex.
    /// Style 0 skills are the normal skills packed in row 0: the row is 0, and actionIndex is
    /// offset by that skill's start. For example, with normal skills A (3 actions) and B (2
    /// actions) in that order, B's action 1 becomes 3 + 1 = 4. Other styles search skillIndex and
    /// return i + 1. The result is -1 when a config is missing or the id is not in skillIndex.
    /// </summary>
    public int SearchSkillIndex(int skillId, ref int actionIndex)
    {
        int searchIndex = -1;
        SkillMainCfgLoader skillMainCfgLoader = ConfigManager.Get<SkillMainCfgLoader>();
        if (skillMainCfgLoader == null)
        {
            return searchIndex;
        }

        SkillMainCfg skillMainCfg = skillMainCfgLoader.GetValue(skillId);
        if (skillMainCfg == null)
        {
            return searchIndex;
        }
        int skillStyle = skillMainCfg.SkillStyle;
        if (skillStyle == 0)
        {
            searchIndex = 0;
            // A style 0 skill without a recorded start still returns row 0 with actionIndex
            // unchanged.
            if (skillStartIndex.ContainsKey(skillId))
            {
                actionIndex = actionIndex + skillStartIndex[skillId];
            }
        }
        else
        {
            for (int i = 0; i < MAX_SKILL_NUM -1; i++)
            {
                int skillConfigId = skillIndex[i];
                if (skillConfigId == skillId)
                {
                    searchIndex = i + 1;
                    break;
                }
            }
        }
        return searchIndex;
    }

    protected void SetSkillActionRecordChange(bool value) { skillActionRecordChanged = value; }

    protected virtual void SetupSkillActions()
    {
    }

    protected virtual void UnsetupSkillActions()
    {
    }

    /// <summary>
    /// Does nothing until skillActionRecordChanged is set. It then opens an edit session, writes a
    /// target clip name for each configured slot, and EndEditingSkillActions starts the async load.
    /// If an earlier load is still running, BeginEditingSkillActions fails and the flag stays set,
    /// so the rebuild is retried on a later frame. Slots not written here keep the target from the
    /// previous edit, because editingSkillActionClipNames is not cleared.
    /// </summary>
    private void UpdateSkillActions()
    {
        if (skillActionRecordChanged)
        {
            bool begin = BeginEditingSkillActions();
            if (!begin)
            {
                return;
            }
            InitSkillIndex();

            SkillActionCfgLoader loader = ConfigManager.Get<SkillActionCfgLoader>();

            // index walks row 0 across all normal skills, and start records where each skill
            // begins. For example, skills with 3 and 2 actions fill slots 0 to 2 and 3 to 4. Row 0
            // has only 5 slots, so SetSkillAction rejects and logs anything beyond them.
            int index = 0;
            int start = 0;
            skillStartIndex.Clear();
            for (int i = 0; i < MAX_NORMAL_SKILL_NUM; i++)
            {
                int skillId = normalSkillIndex[i];
                if (skillId <= 0)
                {
                    continue;
                }

                List<string> normalList = loader.GetActionList(skillId);
                skillStartIndex.Add(skillId, start);
                start += normalList.Count;

                if (normalList == null || normalList.Count <= 0)
                {
                    continue;
                }

                for (int j = 0; j < normalList.Count; j++)
                {
                    SetSkillAction(0, index, normalList[j]);
                    index++;
                }
            }

            // Each remaining skill gets its own row, with Action0 to Action4 in slots 0 to 4. A
            // skill with no SkillActionCfg leaves that row's targets as they were.
            for (int i = 0; i < MAX_SKILL_NUM-1; i++)
            {
                int skillId = skillIndex[i];
                if (skillId <= 0)
                {
                    continue;
                }

                SkillActionCfg cfg = loader.GetValue(skillId);
                if (cfg == null)
                {
                    continue;
                }

                int row = i + 1;
                SetSkillAction(row, 0, cfg.Action0);
                SetSkillAction(row, 1, cfg.Action1);
                SetSkillAction(row, 2, cfg.Action2);
                SetSkillAction(row, 3, cfg.Action3);
                SetSkillAction(row, 4, cfg.Action4);
            }


            // This only starts the loading coroutine. The edit session, and the queueing of
            // animator calls, last until that coroutine finishes.
            EndEditingSkillActions();
            skillActionRecordChanged = false;
        }
    }

    /// <summary>
    /// Puts an AnimatorOverrideController on the animator in place of the given controller, so
    /// skill slots can be re-pointed at loaded clips without changing the base asset. The override
    /// controller is created on the first call and reused after that. animator must already be set,
    /// which InitEntityInternal does before OnSetupController.
    /// </summary>
    protected void SetAnimatorController(RuntimeAnimatorController controller)
    {
        baseController = controller;
        if (this.overrideController == null)
        {
            overrideController = new AnimatorOverrideController();
            overrideController.runtimeAnimatorController = baseController;
        }
        animator.runtimeAnimatorController = overrideController;
    }

    /// <summary>
    /// The override controller was created with new at runtime and belongs to this entity, so
    /// OnRemove destroys it here.
    /// </summary>
    private void DestroyAnimatorController()
    {
        UnityEngine.Object.DestroyImmediate(overrideController);
    }

    /// <summary>
    /// Searches the clips of the controller now on the animator by name and returns the first
    /// match's length in seconds, or 0 when nothing matches. It has no validity check, so animator
    /// and its controller must exist.
    /// </summary>
    public float GetAnimationTime(string clipName)
    {
        AnimationClip[] clips = animator.runtimeAnimatorController.animationClips;
        if (clips == null || clips.Length == 0)
        {
            return 0f;
        }
        foreach (AnimationClip clip in clips)
        {
            if (clip.name == clipName)
            {
                return clip.length;
            }
        }
        return 0f;
    }

    /// <summary>
    /// A read cannot wait, so while the animator is unusable this returns false instead of
    /// queueing.
    /// </summary>
    public bool GetAnimationBool(string name)
    {
        if (!IsAnimatorValid())
        {
            return false;
        }
        return animator.GetBool(name);
    }

    /// <summary>
    /// Shared pattern of the setters and players below: the call is dropped when there is no
    /// animator or animation is paused, run at once when IsAnimatorValid, and otherwise queued as a
    /// closure. The closure re-enters the same method when UpdateAnimation drains the queue, so
    /// every check runs again at that time.
    /// </summary>
    public void SetAnimationBool(string name, bool val)
    {
        if (!CanPlayAnimation())
        {
            return;
        }

        // Writes to fight_state are discarded outright, neither applied nor queued.
        if (name == "fight_state")
        {
            return;
        }

        if (IsAnimatorValid())
        {
            animator.SetBool(name, val);
        }
        else
        {
            this.delayedAnimatorOps.Enqueue(() =>
            {
                SetAnimationBool(name, val);
            });
        }
    }

    public void SetAnimationFloat(string name, float val)
    {
        if (!CanPlayAnimation())
        {
            return;
        }

        if (IsAnimatorValid())
        {
            animator.SetFloat(name, val);
        }
        else
        {
            this.delayedAnimatorOps.Enqueue(() =>
            {
                SetAnimationFloat(name, val);
            });
        }
    }

    /// <summary>
    /// Sets the two parameters of a 2D blend together and queues them as one operation, so a
    /// delayed pair is never split.
    /// </summary>
    public void SetAnimationTreeFloat(string nameX, float valX, string nameY, float valY)
    {
        if (!CanPlayAnimation())
        {
            return;
        }

        if (IsAnimatorValid())
        {
            animator.SetFloat(nameX, valX);
            animator.SetFloat(nameY, valY);
        }
        else
        {
            this.delayedAnimatorOps.Enqueue(() =>
            {
                SetAnimationTreeFloat(nameX, valX, nameY, valY);
            });
        }
    }

    public void SetAnimationInt(string name, int val)
    {
        if (!CanPlayAnimation())
        {
            return;
        }

        if (IsAnimatorValid())
        {
            animator.SetInteger(name, val);
        }
        else
        {
            this.delayedAnimatorOps.Enqueue(() =>
            {
                SetAnimationInt(name, val);
            });
        }
    }

    public void SetAnimationTrigger(string name)
    {
        if (!CanPlayAnimation())
        {
            return;
        }

        if (IsAnimatorValid())
        {
            animator.SetTrigger(name);
        }
        else
        {
            this.delayedAnimatorOps.Enqueue(() =>
            {
                SetAnimationTrigger(name);
            });
        }
    }

    /// <summary>
    /// The death, Stand, show and Empty methods check only for a missing animator, not for pause,
    /// so they are still played or queued while animation is paused.
    /// </summary>
    public void PlayDeadAnimation()
    {
        if (animator == null)
        {
            return;
        }

        if (IsAnimatorValid())
        {
            animator.CrossFade("dead", 0.2f);
        }
        else
        {
            this.delayedAnimatorOps.Enqueue(() =>
            {
                PlayDeadAnimation();
            });
        }
    }

    public void PlayDeadStateAnimation()
    {
        if (animator == null)
        {
            return;
        }

        if (IsAnimatorValid())
        {
            // Normalised time 1 starts the "Dead" state at its end, so an entity that is already
            // dead when it spawns (see OnReady) shows the final pose without playing the fall.
            animator.Play("Dead", ANIMATION_LAYER_BASE, 1f);
        }
        else
        {
            this.delayedAnimatorOps.Enqueue(() =>
            {
                PlayDeadStateAnimation();
            });
        }
    }

    public void PlayShow()
    {
        if (animator == null)
        {
            return;
        }

        if (IsAnimatorValid())
        {
            animator.Play("show", ANIMATION_LAYER_BASE);
        }
        else
        {
            this.delayedAnimatorOps.Enqueue(() =>
            {
                PlayShow();
            });
        }
    }
    public void StopDeadAnimation()
    {
        if (animator == null)
        {
            return;
        }

        if (IsAnimatorValid())
        {
            animator.Play("Stand", ANIMATION_LAYER_BASE);
        }
        else
        {
            this.delayedAnimatorOps.Enqueue(() =>
            {
                StopDeadAnimation();
            });
        }
    }

    public void PlayAdditveHit()
    {
        if (!CanPlayAnimation())
        {
            return;
        }

        if (IsAnimatorValid())
        {
            // Restarts "Hit" from time 0 on the additive layer each call, so repeated hits replay
            // from the start.
            animator.Play("Hit", ANIMATION_LAYER_ADDITIVE, 0f);
        }
        else
        {
            this.delayedAnimatorOps.Enqueue(() =>
            {
                PlayAdditveHit();
            });
        }
    }

    public void PlaySkillActionHit()
    {
        if (!CanPlayAnimation())
        {
            return;
        }

        if (IsAnimatorValid())
        {
            animator.Play("Hit", ANIMATION_LAYER_SKILL, 0f);
        }
        else
        {
            this.delayedAnimatorOps.Enqueue(() =>
            {
                PlaySkillActionHit();
            });
        }
    }

    /// <summary>
    /// Plays a skill-layer state directly, with no pause, validity or queue handling.
    /// InitEntityInternal uses it for model entities after the controller is set up.
    /// </summary>
    public void PlayerSkillActionByName(string name)
    {
        animator.Play(name, ANIMATION_LAYER_SKILL, 0f);
    }

    public void PlaySkillActionHitOutLoop()
    {
        if (!CanPlayAnimation())
        {
            return;
        }

        if (IsAnimatorValid())
        {
            animator.CrossFade("HitOut", 0.1f, ANIMATION_LAYER_SKILL);
        }
        else
        {
            this.delayedAnimatorOps.Enqueue(() =>
            {
                PlaySkillActionHitOutLoop();
            });
        }
    }

    public void PlaySkillActionHitOutFinish()
    {
        if (!CanPlayAnimation())
        {
            return;
        }

        if (IsAnimatorValid())
        {
            animator.CrossFade("HitOutFinish", 0.05f, ANIMATION_LAYER_SKILL);
        }
        else
        {
            this.delayedAnimatorOps.Enqueue(() =>
            {
                PlaySkillActionHitOutFinish();
            });
        }
    }

    public void PlaySkillActionStun()
    {
        if (!CanPlayAnimation())
        {
            return;
        }

        if (IsAnimatorValid())
        {
            // AddBuffer plays this when the first stun buffer arrives, and RemoveBuffer leaves it
            // through StopSkillAction.
            animator.Play("Stun", ANIMATION_LAYER_SKILL);
        }
        else
        {
            this.delayedAnimatorOps.Enqueue(() =>
            {
                PlaySkillActionStun();
            });
        }
    }

    /// <summary>
    /// Plays slot "Skill_{skillIndex}.Action_{actionIndex}" of the skill layer, the state that
    /// UpdateSkillActions fills with that skill's clip.
    /// </summary>
    public void PlaySkillAction(int skillIndex, int actionIndex)
    {
        // Rows 0 to 7 and actions 0 to 4 are accepted; anything else is ignored without a log.
        if (!CanPlayAnimation() || skillIndex < 0 || skillIndex >= MAX_SKILL_NUM || actionIndex < 0 || actionIndex >= MAX_ACTION_NUM_PER_SKILL)
        {
            return;
        }

        if (IsAnimatorValid())
        {
            // The static name table may not exist yet if no edit session has run, so it is built
            // here before indexing. For example, (2, 3) plays "Skill_2.Action_3", slot 13.
            InitSkillActionStateNames();
            animator.Play(s_skillActionStateNames[skillIndex * MAX_ACTION_NUM_PER_SKILL + actionIndex], ANIMATION_LAYER_SKILL, 0f);
        }
        else
        {
            this.delayedAnimatorOps.Enqueue(() =>
            {
                PlaySkillAction(skillIndex, actionIndex);
            });
        }
    }

    /// <summary>
    /// Leaves the skill layer for its empty state, so the base layer shows again.
    /// </summary>
    public void StopSkillAction()
    {
        // Also used by RemoveBuffer when the last stun buffer goes, to end Stun.
        if (animator == null)
        {
            return;
        }

        if (IsAnimatorValid())
        {
            animator.CrossFade("Empty", 0.1f, ANIMATION_LAYER_SKILL);
        }
        else
        {
            this.delayedAnimatorOps.Enqueue(() =>
            {
                StopSkillAction();
            });
        }
    }

    public void PlaySkillActionFlyBegin()
    {
        if (!CanPlayAnimation())
        {
            return;
        }

        if (IsAnimatorValid())
        {
            animator.Play("FlyBegin", ANIMATION_LAYER_SKILL);
        }
        else
        {
            this.delayedAnimatorOps.Enqueue(() =>
            {
                PlaySkillActionFlyBegin();
            });
        }
    }

    public void PlaySkillActionFlyEnd()
    {
        if (!CanPlayAnimation())
        {
            return;
        }

        if (IsAnimatorValid())
        {
            animator.CrossFade("FlyEnd", 0.2f, ANIMATION_LAYER_SKILL);
        }
        else
        {
            this.delayedAnimatorOps.Enqueue(() =>
            {
                PlaySkillActionFlyEnd();
            });
        }
    }
    /// <summary>
    /// Returns false while an earlier session is still open, leaving that session's targets
    /// untouched. Setting the flag makes IsAnimatorValid false, so animator calls are queued from
    /// here on.
    /// </summary>
    private bool BeginEditingSkillActions()
    {
        if (editingSkillActions)
        {
            return false;
        }

        editingSkillActions = true;
        if (editingSkillActionClipNames == null)
        {
            editingSkillActionClipNames = new string[MAX_SKILL_NUM * MAX_ACTION_NUM_PER_SKILL];
        }

        return true;
    }
    /// <summary>
    /// The static tables, including the dummy clip names LoadSkillActions needs, are built before
    /// the coroutine starts.
    /// </summary>
    private void EndEditingSkillActions()
    {
        if (!editingSkillActions)
        {
            return;
        }

        InitSkillActionStateNames();

        if (skillActionClipNames == null)
        {
            skillActionClipNames = new string[MAX_SKILL_NUM * MAX_ACTION_NUM_PER_SKILL];
        }

        StartCoroutine(LoadSkillActions());
    }

    /// <summary>
    /// Only records the target clip name for the slot; loading happens in LoadSkillActions. A null
    /// or empty name marks the slot to be emptied. Outside an edit session, or with an out-of-range
    /// slot, the call logs and changes nothing.
    /// </summary>
    private void SetSkillAction(int skillIndex, int actionIndex, string clipName, float timeScale = 1f)
    {
        if (!editingSkillActions)
        {
            Debug.LogWarning("Can not update skill action outside BeginEditSkillActions()/EndEditSkillActions()");
            return;
        }

        if (skillIndex < 0 || skillIndex >= MAX_SKILL_NUM || actionIndex < 0 || actionIndex >= MAX_ACTION_NUM_PER_SKILL)
        {
            Debug.LogError("Inavlid skill action index");
            return;
        }

        editingSkillActionClipNames[skillIndex * MAX_ACTION_NUM_PER_SKILL + actionIndex] = clipName;
    }

    /// <summary>
    /// Coroutine that turns target clip names into clip overrides. The first pass compares each
    /// slot: a new name on an empty slot starts a bundle load, a removed name clears the record,
    /// and a changed name unloads the old bundle and loads the new one. The second pass polls the
    /// loads for up to 10 seconds and pairs each loaded clip with the slot's placeholder clip. It
    /// then waits for a heavy-job turn and an initialised animator, applies all pairs in one call
    /// and closes the session.
    /// </summary>
    private IEnumerator LoadSkillActions()
    {
        SaveAnimatorState();

        for (int i = 0; i < MAX_SKILL_NUM; ++i)
        {
            for (int j = 0; j < MAX_ACTION_NUM_PER_SKILL; ++j)
            {
                int index = i * MAX_ACTION_NUM_PER_SKILL + j;
                string cName = skillActionClipNames[index];
                string nName = editingSkillActionClipNames[index];
                if (string.IsNullOrEmpty(cName) && string.IsNullOrEmpty(nName))
                {
                    continue;
                }

                if (string.IsNullOrEmpty(cName) && !string.IsNullOrEmpty(nName))
                {
                    // Bundle path and asset name both come from the clip name. For example, "a/b"
                    // loads asset "a@b" from "animations/anim_a_b.bundle".
                    string path = string.Format("animations/anim_{0}.bundle", nName.Replace('/', '_'));
                    AMLoadAssetOperation op = AssetBundleManager.LoadAssetAsync(path, nName.Replace('/', '@'), typeof(AnimationClip));
                    loadingClips[index] = op;
                    skillActionClipNames[index] = nName;
                }
                else if (!string.IsNullOrEmpty(cName) && string.IsNullOrEmpty(nName))
                {
                    // Only the recorded name is cleared for this slot; no bundle is unloaded and
                    // no override is changed.
                    skillActionClipNames[index] = null;
                }
                else
                {
                    // The slot already holds this clip, so nothing is reloaded.
                    if (cName == nName)
                    {
                        continue;
                    }

                    string path = string.Format("animations/anim_{0}.bundle", cName.Replace('/', '_'));
                    AssetBundleManager.UnloadAssetBundle(path);
                    skillActionClipNames[index] = null;
                    path = string.Format("animations/anim_{0}.bundle", nName.Replace('/', '_'));
                    AMLoadAssetOperation op = AssetBundleManager.LoadAssetAsync(path, nName.Replace('/', '@'), typeof(AnimationClip));
                    loadingClips[index] = op;
                    skillActionClipNames[index] = nName;
                }
            }
        }

        // The controller's current override pairs are read into clipOverrides so that each slot's
        // placeholder clip can be found by its dummy name below.
        AnimationClipOverrides clipOverrides = new AnimationClipOverrides(overrideController.overridesCount);
        overrideController.GetOverrides(clipOverrides);

        List<KeyValuePair<AnimationClip, AnimationClip>> applyClips = new List<KeyValuePair<AnimationClip, AnimationClip>>(overrideController.overridesCount);
        float timeout = 0f;
        while (true)
        {
            // allLoaded turns false for any op still present in this pass, including ones that
            // finish during it. The loop therefore ends on the first pass that finds no op left.
            bool allLoaded = true;
            for (int i = 0; i < loadingClips.Length; i++)
            {
                AMLoadAssetOperation asyncOp = loadingClips[i];
                if (asyncOp != null)
                {
                    allLoaded = false;
                    if (asyncOp.IsDone())
                    {
                        string dummyClipName = s_skillDummyClipNames[i];
                        AnimationClip clip = asyncOp.GetAsset<AnimationClip>();
                        if (clip != null)
                        {
                            applyClips.Add(new KeyValuePair<AnimationClip, AnimationClip>(clipOverrides.FindKey(dummyClipName), clip));
                            // Yields after each clip that is added, which spreads the work over
                            // frames; the for loop resumes at the same i on the next frame.
                            yield return null;
                        }
                        // The op is dropped whether or not it produced a clip, so a failed load
                        // just leaves that slot's placeholder in place.
                        loadingClips[i] = null;
                    }
                }
            }

            if (allLoaded)
            {
                break;
            }

            yield return null;
            // Only frame time after each yield counts toward the 10 second limit. On timeout, the
            // ops still pending are logged and stay in loadingClips, where a later
            // LoadSkillActions polls them again.
            timeout += Time.deltaTime;
            if (timeout > 10f)
            {
                Debug.LogError(name + this.GetHashCode() + "Load animation timeout");
                for (int i = 0; i < loadingClips.Length; i++)
                {
                    if (loadingClips[i] != null)
                    {
                        Debug.Log(loadingClips[i]);
                    }
                }
                break;
            }
        }

        // Uses the same throttle as the end of InitEntityInternal: it waits until
        // GraphicsQualityManager allows a heavy job and then counts this apply as one.
        while (!GraphicsQualityManager.CanDoHeavyJob())
        {
            yield return null;
        }

        while (!animator.isInitialized)
        {
            yield return null;
        }

        overrideController.ApplyOverrides(applyClips);
        GraphicsQualityManager.IncHeavyJobCount();

        // Closing the session makes IsAnimatorValid true again, so calls queued during the load
        // replay on the next UpdateAnimation. skillActionLoaded stays true from the first
        // completed load onward.
        editingSkillActions = false;
        RestoreAnimatorState();
        skillActionLoaded = true;
    }

    private static string[] s_skillActionStateNames = null;
    // the order of skill actions in animator controller
    private static void InitSkillActionStateNames()
    {
        // Builds three per-slot tables once for the whole process: the state name
        // "Skill_{i}.Action_{j}", its Animator hash, and the placeholder clip name
        // "dummy_skill{i}_action{j}" that LoadSkillActions replaces. For example, slot 7 is
        // "Skill_1.Action_2" with placeholder "dummy_skill1_action2".
        if (s_skillActionStateNames != null)
        {
            return;
        }

        s_skillActionStateNames = new String[MAX_SKILL_NUM * MAX_ACTION_NUM_PER_SKILL];
        s_skillActionStateNameHashes = new int[MAX_SKILL_NUM * MAX_ACTION_NUM_PER_SKILL];
        s_skillDummyClipNames = new string[MAX_SKILL_NUM * MAX_ACTION_NUM_PER_SKILL];
        for (int i = 0; i < MAX_SKILL_NUM; ++i)
        {
            for (int j = 0; j < MAX_ACTION_NUM_PER_SKILL; ++j)
            {
                int index = i * MAX_ACTION_NUM_PER_SKILL + j;
                string stateName = string.Format("Skill_{0}.Action_{1}", i, j);
                s_skillActionStateNames[index] = stateName;
                s_skillActionStateNameHashes[index] = Animator.StringToHash(stateName);
                s_skillDummyClipNames[index] = string.Format("dummy_skill{0}_action{1}", i, j);
            }
        }
    }

    private Transform avatarBindingTarget;
    /// <summary>
    /// The target and these switches are set by BindAvatarTo and read each frame by
    /// UpdateAnimation.
    /// </summary>
    private bool avatarBindingPosition = true;
    private bool avatarBindingRotation = true;

    /// <summary>
    /// Runs from both Update and LateUpdate. When the animator is usable it drains the queued
    /// animator calls in order, and then it moves avatarRoot onto the bound target, if there is
    /// one.
    /// </summary>
    private void UpdateAnimation()
    {
        if (IsAnimatorValid())
        {
            // Each queued closure calls its public method again, so pause is checked again: calls
            // queued before a pause are dropped rather than applied.
            while (this.delayedAnimatorOps.Count > 0)
            {
                var op = this.delayedAnimatorOps.Dequeue();
                op();
            }
        }

        if (avatarBindingTarget != null)
        {
            if (avatarBindingPosition)
            {
                float offsetSqrDistance = (avatarRoot.position - avatarBindingTarget.position).sqrMagnitude;
                if (offsetSqrDistance > (2f * 2f))
                {
                    avatarRoot.position = avatarBindingTarget.position;
                }
                else
                {
                    avatarRoot.position = avatarBindingTarget.position;
                }
            }

            if (avatarBindingRotation)
            {
                // 因为浮点精度问题会引起快速转向时产生位置偏差，直接赋值避免这种情况产生
                avatarRoot.rotation = avatarBindingTarget.rotation;
            }
        }
    }

    /// <param name="targetTrans">绑定的Transform</param>
    /// <param name="bindPosition">是否绑定Position</param>
    /// <param name="bindRotation">是否绑定Rotation</param>
    public virtual void BindAvatarTo(Transform targetTrans, bool bindPosition = true, bool bindRotation = true)
    {
        // The binding takes effect on the next UpdateAnimation and moves avatarRoot in world
        // space, separately from the entity's own transform.
        avatarBindingTarget = targetTrans;
        avatarBindingPosition = bindPosition;
        avatarBindingRotation = bindRotation;
    }

    /// <summary>
    /// Puts avatarRoot back to a zero local offset and rotation under the entity.
    /// </summary>
    public void UnbindAvatar()
    {
        avatarBindingTarget = null;
        ResetAvatarLocalTransform();
    }

    public void SetAvatarLocalTransform(Vector3 localPosition, Quaternion localRotation)
    {
        avatarRoot.localPosition = localPosition;
        avatarRoot.localRotation = localRotation;
    }

    public void ResetAvatarLocalTransform()
    {
        avatarRoot.localPosition = Vector3.zero;
        avatarRoot.localRotation = Quaternion.identity;
    }

    /// <summary>
    /// First in, first out, so delayed calls replay in the order they were made; for example, a
    /// bool set before a trigger is still applied before it.
    /// </summary>
    private Queue<Action> delayedAnimatorOps = new Queue<Action>(10);

    private bool pauseAnimation = false;
    private float animationSpeed = 1f;

    /// <summary>
    /// While paused, animator.speed is 0, and CanPlayAnimation drops most animator setters and
    /// players instead of queueing them.
    /// </summary>
    public void PauseAnimation()
    {
        pauseAnimation = true;
        RefreshAnimationSpeed();
    }

    /// <summary>
    /// Puts animator.speed back to animationSpeed.
    /// </summary>
    public void ResumeAnimation()
    {
        pauseAnimation = false;
        RefreshAnimationSpeed();
    }

    private void RefreshAnimationSpeed()
    {
        if (animator == null)
        {
            return;
        }

        if (pauseAnimation)
        {
            animator.speed = 0f;
        }
        else
        {
            animator.speed = animationSpeed;
        }
    }

    public void SetSkillSpeed(float speedScale = 1f)
    {
    }

    /// <summary>
    /// CullCompletely stops animating the model while it is not visible, while AlwaysAnimate keeps
    /// evaluating it. InitEntityInternal starts every animator in CullCompletely.
    /// </summary>
    public void EnableAnimationCulling()
    {
        if (animator != null)
        {
            animator.cullingMode = AnimatorCullingMode.CullCompletely;
        }
    }

    public void DisableAnimationCulling()
    {
        if (animator != null)
        {
            animator.cullingMode = AnimatorCullingMode.AlwaysAnimate;
        }
    }

    private bool CanPlayAnimation()
    {
        if(animator == null || pauseAnimation)
        {
            return false;
        }

        return true;
    }

    private void SaveAnimatorState()
    {
    }

    private Action SaveParameter(AnimatorControllerParameter parameter)
    {
        return null;
    }

    private void RestoreAnimatorState()
    {
    }

    /// <summary>
    /// buffer_rec rows hold the buffer index in column 0 and the buffer config id in column 1.
    /// AddRow reads the new row from the net object. RemoveRow uses oldValue, because the row is
    /// already gone. SetValue is ignored, and Clear only stops the looping buffer effects.
    /// </summary>
    private void OnBufferRecordChange(NetObject netObj, string recordName, NetObjectRecordChangeTypes changeType, int row, int column, object oldValue)
    {
        switch (changeType)
        {
            case NetObjectRecordChangeTypes.AddRow:
                List<object> data = new List<object>();
                if (netObject.GetRecordRow("buffer_rec", row, ref data))
                {
                    int bufferIndex = (int)data[0];
                    int bufferId = (int)data[1];
                    AddBuffer(bufferIndex, bufferId);
                }
                break;
            case NetObjectRecordChangeTypes.RemoveRow:
                // oldValue carries the removed row; when it is null the handler ends without
                // removing anything.
                List<object> oldRow = (List<object>)oldValue;
                if (oldRow == null)
                {
                    return;
                }

                int removedBufferIndex = (int)oldRow[0];
                int removedBufferId = (int)oldRow[1];
                RemoveBuffer(removedBufferIndex, removedBufferId);
                break;
            case NetObjectRecordChangeTypes.SetValue:
                break;
            case NetObjectRecordChangeTypes.Clear:
                ClearBufferEffect();
                break;
        }
    }

    /// <summary>
    /// Replays the rows already present as adds. It runs during init and reinit right after the
    /// listeners are registered, so rows added later arrive through OnBufferRecordChange.
    /// </summary>
    private void InitBufferRecord()
    {
        if (netObject == null)
        {
            return;
        }
        int rowNum = netObject.GetRecordRowNum("buffer_rec");
        for (int i = 0; i < rowNum; ++i)
        {
            List<object> data = new List<object>();
            if (netObject.GetRecordRow("buffer_rec", i, ref data))
            {
                int bufferIndex = (int)data[0];
                int bufferId = (int)data[1];
                AddBuffer(bufferIndex, bufferId);
            }
        }
    }

    /// <summary>
    /// Keyed by buffer index; it holds only the looping effects started for that buffer.
    /// </summary>
    private Dictionary<int, List<EffectObject>> bufferEffect = new Dictionary<int, List<EffectObject>>();

    private Dictionary<int, Color> bufferWeaponColorDic = new Dictionary<int, Color>();
    private Dictionary<int, Color> bufferEntityColorDic = new Dictionary<int, Color>();
    /// <summary>
    /// Number of active stun buffers. The first one plays Stun, and Stun is left only when the
    /// count falls back to 0.
    /// </summary>
    private int bufferStunReferencedCount;

    /// <summary>
    /// Client objects are skipped entirely. Otherwise the buffer's config can add effects, a stun,
    /// a weapon colour (player entities only) and an entity tint, each keyed by buffer index so
    /// RemoveBuffer can undo it.
    /// </summary>
    private void AddBuffer(int bufferIndex, int bufferID)
    {
        if (NetObjectManager.IsClientObject(this.ID))
        {
            return;
        }

        RuleCfg cfg = ConfigManager.Get<RuleConfigCfgLoader>().GetRuleCfgByID(bufferID);
        if (cfg == null)
        {
            return;
        }

        string effectIDs = cfg.GetProp("EffectID");
        if (!string.IsNullOrEmpty(effectIDs))
        {
            AddBufferEffect(bufferIndex, effectIDs);
        }

        string stun = cfg.GetProp("Stun");
        bool stuns = GameConvert.BoolConvert(stun, false);
        // For example, with two stun buffers the first plays Stun and the count becomes 2.
        // Removing one leaves 1 and keeps Stun; removing the second stops it.
        if (stuns)
        {
            if (bufferStunReferencedCount == 0)
            {
                PlaySkillActionStun();
            }
            bufferStunReferencedCount++;
        }

        string weaponColor = cfg.GetProp("WeaponColor");
        if (!string.IsNullOrEmpty(weaponColor))
        {
            PlayerEntity entity = this as PlayerEntity;
            if (entity != null)
            {
                Color color = GameConvert.ColorConvert(weaponColor, ',');
                // Dictionary.Add throws ArgumentException if this buffer index already holds a
                // colour; RemoveBuffer removes the key again.
                bufferWeaponColorDic.Add(bufferIndex, color);
            }
        }

        string entityColor = cfg.GetProp("EntityColor");
        if (!string.IsNullOrEmpty(entityColor))
        {
            Color color = GameConvert.ColorConvert(entityColor, ',');
            // Pushes the tint onto entityColorStack, where it is multiplied with any other active
            // tints.
            SetColor(color);
            bufferEntityColorDic.Add(bufferIndex, color);
        }
    }

    /// <summary>
    /// Unlike AddBuffer, this does not skip client objects. Each undo step first checks whether its
    /// entry exists.
    /// </summary>
    private void RemoveBuffer(int bufferIndex, int bufferID)
    {
        RuleCfg cfg = ConfigManager.Get<RuleConfigCfgLoader>().GetRuleCfgByID(bufferID);
        if (cfg == null)
        {
            return;
        }

        RemoveBufferEffect(bufferIndex);

        string stun = cfg.GetProp("Stun");
        bool stuns = GameConvert.BoolConvert(stun, false);
        if (stuns)
        {
            bufferStunReferencedCount--;
            if (bufferStunReferencedCount <= 0)
            {
                StopSkillAction();
            }
            // Clamps the count so that an unmatched remove cannot push it below zero, which would
            // delay Stun on the next stun buffer.
            if (bufferStunReferencedCount < 0)
            {
                bufferStunReferencedCount = 0;
            }
        }

        if (bufferEntityColorDic.ContainsKey(bufferIndex))
        {
            // UnsetColor removes the first entry equal to this colour, so two buffers with the
            // same tint each remove one entry.
            UnsetColor(bufferEntityColorDic[bufferIndex]);
            bufferEntityColorDic.Remove(bufferIndex);
        }

        if (bufferWeaponColorDic.ContainsKey(bufferIndex))
        {
            bufferWeaponColorDic.Remove(bufferIndex);
        }
    }

    /// <summary>
    /// The effect list is separated by ';'. int.Parse throws FormatException on an empty or
    /// non-numeric entry, for example one left by a trailing ';'.
    /// </summary>
    private void AddBufferEffect(int bufferIndex, string effects)
    {
        string[] effectIDs = effects.Split(';');
        for (int i = 0; i < effectIDs.Length; i++)
        {
            int effectID = int.Parse(effectIDs[i]);
            EffectObject effectObject = EffectManager.Play(effectID, this.transCache, EffectRuntimeQuality.High);
            AppendBufferList(effectObject, bufferIndex);
        }
    }

    /// <summary>
    /// Effects that did not start or do not loop are not kept, so RemoveBufferEffect never stops
    /// them.
    /// </summary>
    private void AppendBufferList(EffectObject effectObject, int bufferIndex)
    {
        if (effectObject == null || !effectObject.IsLoop)
        {
            return;
        }

        List<EffectObject> effectObjects;
        if (!bufferEffect.ContainsKey(bufferIndex))
        {
            effectObjects = new List<EffectObject>();
            bufferEffect.Add(bufferIndex, effectObjects);
        }
        else
        {
            effectObjects = bufferEffect[bufferIndex];
        }

        effectObjects.Add(effectObject);
    }

    private void RemoveBufferEffect(int bufferIndex)
    {
        if (!bufferEffect.ContainsKey(bufferIndex))
        {
            return;
        }

        List<EffectObject> effectObjects = bufferEffect[bufferIndex];
        for (int i = 0; i < effectObjects.Count; i++)
        {
            EffectObject obj = effectObjects[i];
            obj.Stop();
        }
        bufferEffect.Remove(bufferIndex);
    }

    /// <summary>
    /// Stops every tracked buffer effect. Stun count and tint entries are left as they are.
    /// </summary>
    private void ClearBufferEffect()
    {
        foreach (var item in bufferEffect.Values)
        {
            for (int i = 0; i < item.Count; i++)
            {
                EffectObject obj = item[i];
                obj.Stop();
            }
        }
        bufferEffect.Clear();
    }

    private List<EffectObject> entityEffects = new List<EffectObject>();
    /// <summary>
    /// Waits one frame, stops any earlier entity effects, then plays each id from the "Effect"
    /// property on this entity. Only looping effects are kept, so they can be stopped later and
    /// searched by GetEffectObject.
    /// </summary>
    private IEnumerator InitEntityEffect()
    {
        yield return null;

        UnInitEntityEffect();
        string effects = netObject.GetProperty<string>("Effect", string.Empty);
        if (!string.IsNullOrEmpty(effects))
        {
            string[] effectIDs = effects.Split(';');
            for (int i = 0; i < effectIDs.Length; i++)
            {
                int effectID = int.Parse(effectIDs[i]);
                EffectObject effectObject = EffectManager.Play(effectID, this, null, EffectRuntimeQuality.High);
                if (effectObject == null || !effectObject.IsLoop)
                {
                    continue;
                }

                entityEffects.Add(effectObject);
            }
        }

        // 1帧;
        yield return null;
    }

    /// <summary>
    /// Returns the first transform named point found in the entity effects' hierarchies, or null.
    /// FindBindPoint falls back to this for NpcEntity.
    /// </summary>
    public Transform GetEffectObject(string point)
    {
        foreach (var effect in entityEffects)
        {
            Transform effectObject = TransformUtil.Search(effect.gameObject.transform , point);
            if (effectObject != null)
            {
                return effectObject;
            }
        }
        return null;
    }

    private void UnInitEntityEffect()
    {
        for (int i = 0; i < entityEffects.Count; i++)
        {
            entityEffects[i].Stop();
        }
        entityEffects.Clear();
    }

    /// <summary>
    /// Active tints; RefreshColor multiplies them all together, so their order does not matter.
    /// </summary>
    private List<Color> entityColorStack = new List<Color>(3);

    /// <summary>
    /// A negative value means no flash is running; Flash sets it to FLASH_TIME, and
    /// UpdateFlashColor counts it down.
    /// </summary>
    private float flashRemain = -1;
    private float FLASH_TIME = 0.5f;

    [HideInInspector]
    public int moveEffectID { get; set; }
    private EffectObject moveEffect;
    /// <summary>
    /// Starts the move effect once and keeps it until StopEffect; an id of 0 means the entity has
    /// no move effect.
    /// </summary>
    public void MoveEffect()
    {
        if (moveEffect == null)
        {
            if (moveEffectID == 0)
            {
                return;
            }
            moveEffect = EffectManager.Play(moveEffectID , this , null , EffectRuntimeQuality.High);
        }
    }

    public void StopEffect()
    {
        if (moveEffect != null)
        {
            EffectManager.StopImmediate(ref moveEffect);
        }
    }
    /// <summary>
    /// Coroutine started by RefreshDeadState. The client config values are parsed with float.Parse
    /// and int.Parse, which throw if a value is missing or not numeric. dead_show_time is divided
    /// by 1000, so 1500 gives a 1.5 second wait. After the wait the model is hidden for good, and
    /// the death effect and its sound are played.
    /// </summary>
    private IEnumerator WaitDead()
    {
        ClientSystemCfgLoader clientConfig = ConfigManager.Get<ClientSystemCfgLoader>();

        float time = float.Parse(clientConfig.GetSystemConfig("robot_cfg", "dead_show_time"));
        int voiceDou = int.Parse(clientConfig.GetSystemConfig("robot_cfg", "dead_show_voice"));

        AudioManager.PlayAudio(voiceDou, transCache);
        yield return new WaitForSeconds(time / 1000);

        // needHide is set before hiding, so later Show or RefreshVisibility calls cannot bring the
        // body back.
        needHide = true;
        SetVisible(false);
        int effectID = int.Parse(clientConfig.GetSystemConfig("robot_cfg", "dead_effect"));
        PlayDeadEffect(effectID);

        int voiceBoom = int.Parse(clientConfig.GetSystemConfig("robot_cfg", "dead_effect_voice"));
        AudioManager.PlayAudio(voiceBoom, transCache);
    }

    /// <summary>
    /// Plays at the entity's world position with no rotation, so the effect is not attached to the
    /// model that has just been hidden; ids of 0 or below are ignored.
    /// </summary>
    protected void PlayDeadEffect(int effectID)
    {
        if (effectID <= 0)
        {
            return;
        }
        EffectManager.Play(effectID, transform.position , Quaternion.Euler(Vector3.zero) , EffectRuntimeQuality.High);
    }

    public void SetColor(Color color)
    {
        entityColorStack.Add(color);
        RefreshColor();
    }

    public void UnsetColor(Color color)
    {
        entityColorStack.Remove(color);
        RefreshColor();
    }

    /// <summary>
    /// Multiplies the tints starting from white; for example, red (1,0,0) and grey (0.5,0.5,0.5)
    /// give (0.5,0,0). An empty stack gives white, which restores each material's own colour,
    /// because SetColorInternal multiplies by the saved original.
    /// </summary>
    private void RefreshColor()
    {
        Color color = Color.white;
        for (int i = 0; i < entityColorStack.Count; i++)
        {
            color *= entityColorStack[i];
        }

        SetColorInternal(color);
    }

    /// <summary>
    /// Does nothing if the materials were never cached, so a release does not create material
    /// instances just to reset them.
    /// </summary>
    private void RevertColor()
    {
        if (materialsCache == null)
        {
            return;
        }
        SetColorInternal(Color.white);
    }

    /// <summary>
    /// Renderer.materials returns per-renderer instances, which this entity then owns and
    /// DestroyCachedMaterials destroys. The original _Color of each instance is saved once per
    /// cache, and the cache is rebuilt after OnRendererChange drops it. It returns false only when
    /// no renderers are known.
    /// </summary>
    private bool SearchMaterials()
    {
        if (Renderers == null)
        {
            return false;
        }

        if (materialsCache == null)
        {
            materialsCache = new List<Material>();
            for (int i = 0; i < Renderers.Length; ++i)
            {
                Material[] mats = Renderers[i].materials;
                materialsCache.AddRange(mats);
            }

            // 记录原始颜色
            savedMaterialColors = new List<Color>(materialsCache.Count);
            for (int i = 0; i < materialsCache.Count; ++i)
            {
                Color color = materialsCache[i].GetColor("_Color");
                savedMaterialColors.Add(color);
            }
        }

        return true;
    }

    /// <summary>
    /// Each material ends up with the tint times its own original colour, so a white tint means no
    /// change.
    /// </summary>
    private void SetColorInternal(Color color)
    {
        if (!SearchMaterials())
        {
            return;
        }

        for (int i = 0; i < materialsCache.Count; ++i)
        {
            Material mat = materialsCache[i];
            mat.SetColor("_Color", color * savedMaterialColors[i]);
        }
    }

    public void Flash()
    {
        Flash(new Color(1f, 1f, 1f));
    }

    /// <summary>
    /// Sets the flash colour at full intensity on every cached material and starts a FLASH_TIME
    /// fade that UpdateFlashColor runs.
    /// </summary>
    public void Flash(Color color)
    {
        if (!SearchMaterials())
        {
            return;
        }

        for (int i = 0; i < materialsCache.Count; ++i)
        {
            Material mat = materialsCache[i];
            mat.SetColor("_FlashColor", color);
            mat.SetFloat("_FlashIntensity", 1f);
        }
        flashRemain = FLASH_TIME;
    }

    /// <summary>
    /// The fade is quadratic: with 0.25 s left of 0.5 s, the ratio is 0.5 and the intensity is
    /// 0.25. The clamp keeps flashRemain between 0 and 1.
    /// </summary>
    private void UpdateFlashColor()
    {
        if (flashRemain < 0)
        {
            return;
        }

        if (!SearchMaterials())
        {
            return;
        }

        flashRemain -= Time.deltaTime;
        flashRemain = Mathf.Clamp01(flashRemain);

        float intensity = flashRemain / FLASH_TIME;
        intensity *= intensity;
        for (int i = 0; i < materialsCache.Count; ++i)
        {
            Material mat = materialsCache[i];
            mat.SetFloat("_FlashIntensity", intensity);
        }
    }

    // 假的技能用的东西
    private RuleCfg fakeSkillCfg = null;
    /// <summary>
    /// The argument dictionary shared by OnEntry and OnLevel for the one fake skill that may run at
    /// a time.
    /// </summary>
    private Dictionary<string, object> fakeArgs = new Dictionary<string, object>();
    /// <summary>
    /// Only one fake skill runs at a time: a call made while one is running is ignored. It looks up
    /// the rule, listens for FakeRuleComplete and runs the rule's entry locally on this entity.
    /// </summary>
    public void PlayFakeSkill(int skillConfigID)
    {
        if (fakeSkillCfg != null)
        {
            return;
        }

        fakeSkillCfg = ConfigManager.Get<RuleConfigCfgLoader>().GetRuleCfgByID(skillConfigID);
        if (fakeSkillCfg == null)
        {
            Debug.LogError("play fake skill error.");
            return;
        }

        fakeArgs.Clear();
        QuickVarList serializer = QuickVarList.Get();
        serializer.Clear();
        serializer.WriteInt64(this.NetObject.ID);
        serializer.WriteInt32(skillConfigID);
        serializer.WriteInt32(5);
        serializer.WriteFloat(this.Orient);
        serializer.Dispose();

        GameEventManager.RegisterEvent(GameEventTypes.FakeRuleComplete, OnRuleComplete);
        fakeSkillCfg.OnEntry(this, fakeSkillCfg.ID, fakeArgs);
    }

    /// <summary>
    /// Runs the rule's OnLevel. The fake skill state is cleared only when FakeRuleComplete arrives
    /// for it.
    /// </summary>
    public void StopCurrentFakeSkill()
    {
        if (fakeSkillCfg == null)
        {
            return;
        }

        fakeSkillCfg.OnLevel(this, fakeSkillCfg.ID, fakeArgs);
    }

    /// <summary>
    /// The event is raised for every entity and rule, so it is ignored unless args[0] is this
    /// entity and args[1] is the running rule. It then clears the fake skill, stops listening and
    /// raises ClientRuleEnd.
    /// </summary>
    private void OnRuleComplete(GameEventTypes eventType, object[] args)
    {
        if (fakeSkillCfg == null)
        {
            return;
        }

        BaseEntity entity = (BaseEntity)args[0];
        int ruleId = GameConvert.IntConvert(args[1], 0);
        if (entity != this)
        {
            return;
        }

        if (ruleId != fakeSkillCfg.ID)
        {
            return;
        }

        fakeSkillCfg = null;
        fakeArgs.Clear();
        GameEventManager.UnregisterEvent(GameEventTypes.FakeRuleComplete, OnRuleComplete);

        QuickVarList serializer = QuickVarList.Get();
        serializer.Clear();
        serializer.WriteInt64(this.NetObject.ID);
        serializer.WriteInt32(ruleId);
        serializer.WriteBool(true);

        GameEventManager.RaiseEvent(GameEventTypes.ClientRuleEnd, entity);
     }

    // 脚步声
    public int audioId { get; set; }
    private MoveFootStep footstep;

    /// <summary>
    /// Adds MoveFootStep to the avatar model once; avatarModel must exist, and SetFoot and
    /// SetFootStop do nothing until then.
    /// </summary>
    public void SetupFootStep()
    {
        if (footstep == null)
        {
            footstep = avatarModel.gameObject.AddComponent<MoveFootStep>();
        }
    }

    public void SetFoot()
    {
        if (footstep != null)
        {
            footstep.Footstep(audioId);
        }
    }

    public void SetFootStop()
    {
        if (footstep != null)
        {
            footstep.FootStop();
        }
    }

    private Quaternion targetRotation;
    private EntityMovementController movementController;
    /// <summary>
    /// UpdateMovement slerps by Time.deltaTime * rotateLerpSpeed of the remaining angle; at 60 fps
    /// and 10, that is about a sixth of the remaining turn per frame.
    /// </summary>
    public float rotateLerpSpeed = 10f;

    /// <summary>
    /// Invalid when no movement controller has been created.
    /// </summary>
    public MovementMode CurMovementMode
    {
        get
        {
            if (movementController != null)
            {
                return movementController.CurrentMode;
            }
            return MovementMode.Invalid;
        }
    }

    /// <summary>
    /// Creates the movement controller on first use; only this and DisableMovementMode create it.
    /// Without it, SetPosition moves the transform directly and MoveTo does nothing.
    /// </summary>
    protected void EnableMovementMode(MovementMode mode)
    {
        if (movementController == null)
        {
            movementController = new EntityMovementController(this);
        }

        movementController.EnableMode(mode);
    }

    protected void DisableMovementMode(MovementMode mode)
    {
        if (movementController == null)
        {
            movementController = new EntityMovementController(this);
        }
        movementController.DisableMode(mode);
    }


    /// <param name="mode">枚举值或者这些枚举按位位或的结果</param>
    public void SetMovementMode(MovementMode mode)
    {
        // Unlike Enable and DisableMovementMode, this does not create a controller.
        if (movementController == null)
        {
            return;
        }

        movementController.SetMode(mode);
    }



    public void SetPosition(Vector3 position)
    {
        if (movementController == null)
        {
            transCache.position = position;
        }
        else
        {
            movementController.Teleport(position);
        }
    }

    /// <summary>
    /// A zero direction is ignored, because it has no facing. Otherwise the entity turns toward it
    /// over the next frames through UpdateMovement, or at once when immediate is set.
    /// </summary>
    public void SetOrient(Vector3 dir, bool immediate = false)
    {
        if (dir == Vector3.zero)
        {
            return;
        }

        targetRotation = Quaternion.LookRotation(dir, Vector3.up);
        if (immediate)
        {
            this.transform.rotation = targetRotation;
        }

    }

    public void SetOrient(float orient, bool immediate = false)
    {
        // orient is in radians from +X toward +Z, the inverse of the Orient getter; for example,
        // π/2 gives (0,0,1).
        Vector3 dir = new Vector3(Mathf.Cos(orient), 0, Mathf.Sin(orient));
        SetOrient(dir, immediate);
    }

    /// <summary>
    /// While the current skill forbids moving, this asks the server to break the skill if it can,
    /// but still returns false for this call. Otherwise, moving also needs the CantMove, Dead and
    /// PauseAction properties all at 0 or below.
    /// </summary>
    public virtual bool CanInputMove()
    {
        if(currentSkill.isVaild && currentSkill.skillMain.CantMove > 0)
        {
            if(CanBreakCurrentSkill())
            {
                BreakCurrentSkill();
            }

            return false;
        }
        return netObject.GetProperty<byte>("CantMove" , 0) <= 0 && netObject.GetProperty<byte>("Dead" , 0) <= 0 && !(netObject.GetProperty<int>("PauseAction" , 0) > 0);
    }

    /// <param name="position">目的地</param>
    /// <param name="canRotation">朝向目的地</param>
    public void MoveTo(Vector3 position, bool canRotation = true)
    {
        // Cancels path following first, which reports false to its callback, so a direct move
        // always replaces auto-move. Path following uses MoveToInternal to avoid cancelling
        // itself.
        StopAutoMove();
        MoveToInternal(position, canRotation);
    }

    private void MoveToInternal(Vector3 position, bool canRotation = true)
    {
        if (!CanInputMove())
        {
            return;
        }

        if (movementController != null)
        {
            movementController.MoveTo(position, canRotation);
        }
    }


    public void StopMove()
    {
        StopAutoMove();
        StopMoveInternal();
    }

    private void StopMoveInternal()
    {
        if (movementController != null)
        {
            movementController.StopMove();
        }
    }

    /// <summary>
    /// Reads the animator's "run" bool, so it returns false while the animator is unusable.
    /// </summary>
    public bool IsMoving()
    {
        return GetAnimationBool("run");
    }

    public void EnableNavmeshSnapping()
    {
        if (movementController != null)
        {
            movementController.EnableNavmeshAgent();
        }
    }

    /// <summary>
    /// The controller moves first, then the root turns toward targetRotation set by SetOrient.
    /// </summary>
    private void UpdateMovement()
    {
        if (movementController != null)
        {
            movementController.Update();
        }

        transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * rotateLerpSpeed);
    }

    /// <summary>
    /// Returns false when no movement controller exists, with data left as it was.
    /// </summary>
    public bool SerializeMovement(ref QuickVarList data)
    {
        if (movementController != null)
        {
            return movementController.OnSerialize(ref data);
        }

        return false;
    }

    public void DeserializeMovement(ref QuickVarList data)
    {
        if (movementController != null)
        {
            movementController.OnDeserializeMove(ref data);
        }
    }

    public void DeserializeRelocate(ref QuickVarList data)
    {
        if (movementController != null)
        {
            movementController.OnDeserializeRelocate(ref data);
        }
    }

    public void DeserializeRotate(ref QuickVarList data)
    {
        if (movementController != null)
        {
            movementController.OnDeserializeRotate(ref data);
        }
    }

    /// <summary>
    /// Listens on the current netObject for property changes and for buffer_rec changes.
    /// </summary>
    protected void RegisterNetPropListener()
    { 
        if (netObject == null)
        {
            Debug.LogErrorFormat("base entity listener net event error, netObject not find.");
            return;
        }
        netObject.RegisterPropertyChange(OnPropertyChange);
        netObject.RegisterRecordChange("buffer_rec", OnBufferRecordChange);
    }

    protected void UnregisterListener()
    {
        if (netObject == null)
        {
            return;
        }

        netObject.UnregisterPropertyChange(OnPropertyChange);
        netObject.UnregisterRecordChange("buffer_rec", OnBufferRecordChange);
    }


    /// <summary>
    /// FightState values are compared after Enum.Parse of their text, so numeric and named values
    /// both work; only the main player gets the message panel. Any of the four move speed
    /// properties triggers a full RefreshMoveSpeed.
    /// </summary>
    protected virtual void OnPropertyChange(NetObject netObj, string propName, object oldVal, object newVal)
    {
        switch (propName)
        {
            case "FightState":
                E_FIGHT_STATE oldState = (E_FIGHT_STATE)Enum.Parse(typeof(E_FIGHT_STATE), oldVal.ToString());
                E_FIGHT_STATE newState = (E_FIGHT_STATE)Enum.Parse(typeof(E_FIGHT_STATE), newVal.ToString());
                if (oldState == newState)
                {
                    return;
                }

                if (EntityManager.IsMainPlayer(this))
                {
                    PanelManager.OpenPanel("ErrorMessagePanel", UILAYER.HIGH, ErrorMessagePanelEnum.ErrorMessagePanelEnumMessage, GetTempLogicStateString(newState));
                }
                break;

            case "MoveSpeed":
            case "MoveSpeedAdd":
            case "MoveSpeedMul":
            case "MoveSpeedMnt":
                RefreshMoveSpeed();
                break;

            case "Dead":
                // This is an unboxing cast, so Dead must arrive boxed as byte, and PauseAction
                // below as int, or an InvalidCastException is thrown.
                byte isDead = (byte)newVal;
                RefreshDeadState(isDead > 0);
                break;

            case "PauseAction":
                int enablePause = (int)newVal;
                if(enablePause > 0)
                {
                    PauseAnimation();
                }
                else
                {
                    ResumeAnimation();
                }
                break;
        }
    }

    /// <summary>
    /// A death starts the fall and the WaitDead hide sequence; a revival plays Stand. The "dead"
    /// bool is set after either.
    /// </summary>
    private void RefreshDeadState(bool dead)
    {
        if(dead)
        {
            PlayDeadAnimation();
            StartCoroutine(WaitDead());
        }
        else
        {
            StopDeadAnimation();
        }
        SetAnimationBool("dead", dead);
    }

    /// <summary>
    /// Returns the enter-fight or leave-fight message text, and a default text for any other state.
    /// </summary>
    private string GetTempLogicStateString(E_FIGHT_STATE state)
    {
        string str="无状态";
        switch (state)
        {
            case E_FIGHT_STATE.LS_FIGHT:
                str = "进入战斗状态";
                break;

            case E_FIGHT_STATE.LS_NORMAL:
                str = "离开战斗状态";
                break;
        }
        return str;
    }

    // Pathfinding
    private List<Vector3> path;
    /// <summary>
    /// Waypoints for auto-move; the list is reused across calls with an initial capacity of 50.
    /// </summary>
    private Vector3 lastPos;
    private int pathIndex;
    public List<Vector3> AutoMovePath { get { return path; } }
    public bool IsAutoMoving { get { return isAutoMoving; } }
    private bool isAutoMoving = false;

    private Action<BaseEntity, bool> callback;

    /// <summary>
    /// 从当前点沿计算出的路径移动到目的点
    /// </summary>
    /// <param name="destination"></param>
    public void StartAutoMove(Vector3 destination, Action<BaseEntity, bool> callback = null)
    {
        // Cancels any running auto-move first, which reports false to its callback. If no path is
        // found, nothing starts and the new callback is never called. A first waypoint within 0.1
        // m of the current position is skipped, so a path that starts at the entity's feet begins
        // at index 1.
        StopAutoMove();
        
        if (path == null)
        {
            path = new List<Vector3>(50);
        }

        if (!PathFindingManager.CalculatePath(Position, destination , ref path))
        {
            return;
        }

        lastPos = Position;
        if (Vector3.Distance(path[0], lastPos) < 0.1f)
        {
            pathIndex = 1;
        }
        else
        {
            pathIndex = 0;
        }

        isAutoMoving = true;
        this.callback = callback;
    }

    /// <summary>
    /// Clears the click-to-move flag, reports false to the pending callback and stops the movement
    /// controller. It does nothing when auto-move is not running.
    /// </summary>
    public void StopAutoMove()
    {
        if (!isAutoMoving)
        {
            return;
        }
        isAutoMoving = false;
        InputManager.IsMoveByClickScreen = false;
        if (callback != null)
        {
            callback(this , false);
            callback = null;
        }
        StopMoveInternal();
    }

    /// <summary>
    /// Each frame it moves toward path[pathIndex] and advances when within 0.2 m horizontally. Past
    /// the last waypoint it reports true to the callback and stops. If the entity moved more than 2
    /// m since the last frame, for example after a teleport, it re-picks the waypoint closest to
    /// the new position first.
    /// </summary>
    private void UpdatePathfindingMove()
    {
        if (!isAutoMoving)
        {
            return;
        }

        if (pathIndex >= path.Count)
        {
            isAutoMoving = false;
            if (callback != null)
            {
                callback(this, true);
                callback = null;
            }
            StopMoveInternal();
            return;
        }

        Vector3 curPos = Position;

        if ((curPos - lastPos).sqrMagnitude > 2 * 2)
        {
            // Scans forward from pathIndex and stops at the first waypoint that is farther than
            // the one before it. For example, squared distances 9, 4, 1, 6 pick the third of these
            // waypoints.
            float minDist = float.MaxValue;
            int closest = pathIndex;
            for (int i = pathIndex; i < path.Count; ++i)
            {
                float dist = (curPos - path[i]).sqrMagnitude;
                if (dist <= minDist)
                {
                    minDist = dist;
                    closest = i;
                }
                else if (dist > minDist)
                {
                    break;
                }
            }
            pathIndex = closest;
        }

        lastPos = curPos;
        Vector3 target = path[pathIndex];
        MoveToInternal(target);

        // Uses the position from before this frame's move, and ignores height, so a difference
        // between path and ground height does not stop progress.
        Vector3 offset = curPos - target;
        offset.y = 0;
        if (offset.sqrMagnitude < 0.2f * 0.2f)
        {
            pathIndex++;
        }
    }

    private EntityShadowMode shadowMode = EntityShadowMode.Default;
    /// <summary>
    /// RefreshShadow runs only when the mode actually changes.
    /// </summary>
    public EntityShadowMode ShadowMode
    {
        get
        {
            return shadowMode;
        }
        set
        {
            bool shadowModeChanged = false;
            if (shadowMode != value)
            {
                shadowModeChanged = true;
            }

            shadowMode = value;
            if (shadowModeChanged)
            {
                RefreshShadow();
            }
        }
    }

    public void RefreshShadowSettings()
    {
        OnSetupShadowQuality();
    }

    /// <summary>
    /// Default uses real shadow casting and hides the fake plane. Low turns casting off and shows
    /// the fake shadow plane, which is created once. None turns both off, which is what
    /// SetVisible(false) and the sinking in RemoveInternal use.
    /// </summary>
    private void RefreshShadow()
    {
        switch (shadowMode)
        {
        case EntityShadowMode.Default:
            ApplyOnRenderers(renderer =>
            {
                renderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
                return true;
            });

            if (fakeShadowPlane != null)
            {
                fakeShadowPlane.SetActive(false);
            }
            break;

        case EntityShadowMode.Low:
            ApplyOnRenderers(renderer =>
            {
                renderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
                return true;
            });

            if (fakeShadowPlane == null)
            {
                fakeShadowPlane = CreateFakeShadowPlane();
                Transform fakeShadowPlaneTransform = fakeShadowPlane.transform;
                fakeShadowPlaneTransform.SetParent(transform);
                TransformUtil.ResetPRS(fakeShadowPlaneTransform);
                // netObject must be set the first time Low is used. A ShadowRadius of 0 falls back
                // to 1.5, and the plane is scaled on X and Z only and placed 5 cm above the root.
                float radius = netObject.GetProperty<float>("ShadowRadius", 0f);
                if (radius == 0f)
                {
                    radius = 1.5f;
                }
                fakeShadowPlaneTransform.localScale = new Vector3(radius, 1f, radius);
                fakeShadowPlaneTransform.localPosition = new Vector3(0f, 0.05f, 0f);
            }
            fakeShadowPlane.SetActive(true);
            break;

        case EntityShadowMode.None:
            ApplyOnRenderers(renderer =>
            {
                renderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
                return true;
            });

            if (fakeShadowPlane != null)
            {
                fakeShadowPlane.SetActive(false);
            }
            break;
        }
    }

    private static GameObject CreateFakeShadowPlane()
    {
        GameObject prefab = Resources.Load("System/fake_shadow", typeof(GameObject)) as GameObject;
        return GameObject.Instantiate(prefab);
    }

    private GameObject fakeShadowPlane;

    protected SkillTarget currentSkill;
    public bool SkillVaild { get { return currentSkill.isVaild; } }
    public int CurrentSkillID { get { return currentSkill.isVaild ? currentSkill.skillConfigId : -1; } }
    public SkillTarget CurrentSkill { get { return currentSkill; } }
    private Color skillEntityColor;
    public PreviousSkill SkillPrevious;

    public bool RequestUseSkill { get; set; }

    /// <summary>
    /// Accumulates frame time while a skill request is pending and clears the request after 1
    /// second, so CanBreakCurrentSkill is not blocked indefinitely.
    /// </summary>
    protected void UpdateSkillTimeOut()
    {
        if (RequestUseSkill)
        {
            skillTimeOut += Time.deltaTime;
            if (skillTimeOut > 1f) // 容错处理
            {
                ResetSkillTimeOut();
            }
        }
    }

    public void ResetSkillTimeOut()
    {
        skillTimeOut = 0;
        RequestUseSkill = false;
    }

    /// <summary>
    /// A pending skill request blocks breaking. With no skill running, breaking is allowed, and
    /// otherwise the running skill decides.
    /// </summary>
    public bool CanBreakCurrentSkill()
    {
        if(RequestUseSkill)
        {
            return false;
        }

        if (!SkillVaild)
        {
            return true;
        }

        return currentSkill.CanBreak();
    }

    /// <summary>
    /// Only sends the break request to the server; local skill state is not changed here.
    /// </summary>
    public void BreakCurrentSkill()
    {
        if (!SkillVaild)
        {
            return;
        }

        NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_BREAK_SKILL);
    }

    private float skillTimeOut;

    /// <summary>
    /// Order matters here: the pending request is reset, and any running skill is stopped first,
    /// which finishes its flow and removes its tint. A server-side target locks targeting. Then the
    /// new skill starts, is recorded as the previous skill, and its tint, effects, subclass hook
    /// and main-player event follow.
    /// </summary>
    public void StartSkill(int skillID, int totalTime)
    {
        ResetSkillTimeOut();
        StopSkill();

        long target = netObject.GetProperty<long>("Target", 0);
        if (target > 0)
        {
            isLockTarget = true;
        }

        currentSkill.StartSkill(skillID, totalTime);

        SkillPrevious.skillID = currentSkill.skillConfigId;
        SkillPrevious.skillTime = Time.time;

        SkillStartSetEntityColor();
        SkillStartPlayEffect();
        _OnStartSkill();

        if (BaseEntityUtil.IsMainPlayer(this))
        {
            GameEventManager.RaiseEvent(GameEventTypes.BeginSkill, skillID);
        }
    }

    /// <summary>
    /// The parsed tint is kept in skillEntityColor so StopSkill can remove the same entry from the
    /// colour stack.
    /// </summary>
    private void SkillStartSetEntityColor()
    {
        string entityColor = currentSkill.skillMain.EntityColor;
        if (!string.IsNullOrEmpty(entityColor))
        {
            skillEntityColor = GameConvert.ColorConvert(entityColor, ',');
            SetColor(skillEntityColor);
        }
    }

    /// <summary>
    /// Effect ids are comma separated, and empty entries are skipped. Looping effects are handed to
    /// RuleProtocolProcessor under this skill's id; one-shot effects are not kept.
    /// </summary>
    private void SkillStartPlayEffect()
    {
        string effects = currentSkill.skillMain.Effect;
        List<string> effectIDs = GameConvert.StringSplit(effects, ',');
        for (int i = 0; i < effectIDs.Count; i++)
        {
            string effect = effectIDs[i];
            if (string.IsNullOrEmpty(effect))
            {
                continue;
            }

            int effectID = int.Parse(effect);
            EffectObject effectObject = EffectManager.Play(effectID, this.transCache , EffectRuntimeQuality.High);
            if (effectObject == null || !effectObject.IsLoop)
            {
                continue;
            }

            RuleProtocolProcessor.AppendEffect(ClientEffectLifeTypes.Skill, ID, currentSkill.skillConfigId, effectObject);
        }
    }

    /// <summary>
    /// When a skill is running, its current flow is finished and the flow is advanced, its tint is
    /// removed and the end hook runs. The EndSkill event is raised before Clear, so CurrentSkillID
    /// still reports the ending skill.
    /// </summary>
    public void StopSkill()
    {
        if (SkillVaild)
        {
            NextSkillFlow();

            string entityColor = currentSkill.skillMain.EntityColor;
            if (!string.IsNullOrEmpty(entityColor))
            {
                UnsetColor(skillEntityColor);
            }
            _OnEndSkill();

            if (BaseEntityUtil.IsMainPlayer(this))
            {
                GameEventManager.RaiseEvent(GameEventTypes.EndSkill, CurrentSkillID);
            }
        }
        currentSkill.Clear();
    }

    /// <summary>
    /// Returns true when no skill is running (id 0 or below, or not valid); otherwise only the
    /// running skill's id matches.
    /// </summary>
    public bool BelongSkill(int configID)
    {
        if (currentSkill.skillConfigId <= 0)
        {
            return true;
        }

        if (!currentSkill.isVaild)
        {
            return true;
        }

        return currentSkill.skillConfigId == configID;
    }

    /// <summary>
    /// Marks the current flow finished on the client, advances to the next flow, plays that flow's
    /// action and recomputes the skill speed.
    /// </summary>
    public void NextSkillFlow(float scale = 1)
    {
        if (!currentSkill.isVaild)
        {
            return;
        }
        RuleConfigCfgLoader.RunningOnClient(this, currentSkill.skillConfigId, currentSkill.currentFlow , "finish");
        currentSkill.NextSkillFlow(scale);

        RuleConfigCfgLoader.PlayFlowAction(this , currentSkill.skillConfigId, currentSkill.currentFlow);
        RefreshSkillSpeed();
    }

    protected virtual void _OnStartSkill()
    {

    }

    protected virtual void _OnEndSkill()
    {

    }

    /// <summary>
    /// cooldown_rec rows hold the cooldown category in column 0 and the end time in column 2, in
    /// server time. A skill is cooling down if any row of its category ends after now.
    /// </summary>
    public bool SkillIsCoolDown(int skillID)
    {
        int rowNum = this.NetObject.GetRecordRowNum("cooldown_rec");
        SkillMainCfg cfg = ConfigManager.Get<SkillMainCfgLoader>().GetValue(skillID);
        int type = cfg.CoolDownCategory;
        long serverTime = ServerTimeManager.GetServerTime();
        for (int i = 0; i < rowNum; ++i)
        {
            List<object> row = new List<object>();
            if (this.NetObject.GetRecordRow("cooldown_rec", i, ref row))
            {
                int rowType = GameConvert.IntConvert(row[0], 0);
                if (type != rowType)
                {
                    continue;
                }
                long endTime = GameConvert.LongConvert(row[2], 0L);
                if (serverTime < endTime)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the time left on the first active row of the skill's category, in server time units,
    /// or 0. For example, an end of 5000 at server time 3200 gives 1800.
    /// </summary>
    public long GetSkillCoolDown(int skillID)
    {
        int rowNum = this.NetObject.GetRecordRowNum("cooldown_rec");
        SkillMainCfg cfg = ConfigManager.Get<SkillMainCfgLoader>().GetValue(skillID);
        int type = cfg.CoolDownCategory;
        long serverTime = ServerTimeManager.GetServerTime();
        for (int i = 0; i < rowNum; ++i)
        {
            List<object> row = new List<object>();
            if (this.NetObject.GetRecordRow("cooldown_rec", i, ref row))
            {
                int rowType = GameConvert.IntConvert(row[0], 0);
                if (type != rowType)
                {
                    continue;
                }
                long endTime = GameConvert.LongConvert(row[2], 0L);
                if (serverTime < endTime)
                {
                    return endTime - serverTime;
                }
            }
        }
        return 0;
    }

    /// <summary>
    /// The attack-speed bonus grows toward 1.2 without reaching it for positive totals. For
    /// example, AtkSpeed 300, AtkSpeedAdd 100 and AtkSpeedMul 0.25 give a total of 500 and a factor
    /// of 1 + 0.2 * 500 / 1000 = 1.1, which is multiplied by the skill's own scale.
    /// </summary>
    protected void RefreshSkillSpeed()
    {
        float speedScale = 1f;
        if(SkillVaild)
        {
            speedScale *= currentSkill.skillScale;
        }

        // 攻速加成
        float atkSpeed = this.NetObject.GetProperty<float>("AtkSpeed" , 0);
        float atkSpeedAdd = this.NetObject.GetProperty<float>("AtkSpeedAdd", 0);
        float atkSpeedMul = this.NetObject.GetProperty<float>("AtkSpeedMul" , 0);
        float atkSpeedTotal = (atkSpeed + atkSpeedAdd) * (1 + atkSpeedMul);
        float atkFixScale = 1 + 0.2f * atkSpeedTotal / (500f + atkSpeedTotal);
        speedScale *= atkFixScale;

        SetSkillSpeed(speedScale);
    }

    /// <summary>
    /// Read by SelectTarget(long): 0 allows any entity, 1 allows non-player entities and players
    /// outside the main player's team, and 2 allows any player and any non-player.
    /// </summary>
    [HideInInspector]
    public int targetAttackType;
    private BaseEntity currentTarget;
    private EffectObject selectEffectObject;
    /// <summary>
    /// When set, UpdateAttackTarget keeps the current target instead of switching to the nearest
    /// enemy.
    /// </summary>
    private bool isLockTarget;
    public BaseEntity Target { get { return currentTarget; } }

    /// <summary>
    /// Removes the selection effect from the old target and drops the lock.
    /// </summary>
    protected void UnTarget()
    {
        if (currentTarget != null)
        {
            currentTarget.UnShowBeSelect();
        }
        currentTarget = null;
        isLockTarget = false;
    }

    protected void InitTarget()
    {
        if(EntityManager.IsMainPlayer(this))
        {
            long id = netObject.GetProperty<long>("Target", 0);
            SelectTarget(id);
        }
    }

    /// <returns>设置新目标成功</returns>
    public bool SelectTarget(long targetID)
    {
        // Only the main player selects targets. An id with no entity clears the current target. A
        // player rejected by targetAttackType returns false and leaves the current target
        // unchanged.
        if (!EntityManager.IsMainPlayer(this))
            return false;

        BaseEntity target = EntityManager.GetEntity<BaseEntity>(targetID);
        if (target == null)
        {
            UnTarget();
            return false;
        }

        var attackEnemy = this.targetAttackType;
        if (attackEnemy == 0)
        {
            return SelectTarget(target);
        }

        if (target.netObject == null)
        {
            return false;
        }
        if (RuleUtils.IsPlayer(target))
        {
            if (attackEnemy == 1 && !EntityManager.IsTeamWithMainPlayer(target as PlayerEntity))
            {
                return SelectTarget(target);
            }
            else if (attackEnemy == 2)
            {
                return SelectTarget(target);
            }
            return false;
        }
        else
        {
            return SelectTarget(target);
        }
    }

    /// <returns>设置新目标成功</returns>
    protected bool SelectTarget(BaseEntity entity)
    {
        // Selecting the same entity again changes nothing. The lock is dropped only when there was
        // no target before. The selection effect moves from the old target to the new one, and
        // passing null just clears the target.
        if (currentTarget == entity)
        {
            return true;
        }

        if (currentTarget == null)
        {
            isLockTarget = false;
        }

        if (currentTarget != null)
        {
            currentTarget.UnShowBeSelect();
            currentTarget = null;
        }

        currentTarget = entity;

        if (currentTarget != null)
        {
            currentTarget.ShowBeSelect(this);
        }
        return true;
    }

    /// <summary>
    /// Runs on the selected entity, with the selector passed in: one of two effect ids is played on
    /// it, depending on whether RuleUtils.IsEnemy holds.
    /// </summary>
    private void ShowBeSelect(BaseEntity beTarget)
    {
        int selectEffectID = RuleUtils.IsEnemy(beTarget,this) ? 3100001 : 3100002; 
        selectEffectObject = EffectManager.Play(selectEffectID , transform , EffectRuntimeQuality.High);
    }

    private void UnShowBeSelect()
    {
        if(selectEffectObject != null)
        {
            selectEffectObject.Stop();
        }
        selectEffectObject = null;
    }



    /// <summary>
    /// Unless IgnoreCurTarget is set, a server target missing locally, or a current target that is
    /// dead, farther than selectTargetDistance or unattackable, makes it request a clear and return
    /// 0. A locked target also returns 0, without any request. Otherwise the nearest enemy is used:
    /// its id is returned without a request if it is already the target, 0 if its NpcType is 6, and
    /// otherwise a request is sent. currentTarget itself is not changed here.
    /// </summary>
    public long UpdateAttackTarget(bool IgnoreCurTarget = false)
    {
        if (!IgnoreCurTarget)
        {
            long lockTarget = this.NetObject.GetProperty<long>("Target", 0);
            if (lockTarget > 0)
            {
                var targetEntity = EntityManager.GetEntity(lockTarget);
                if (targetEntity == null)
                {
                    RequestSelectTarget(0);
                    return 0;
                }
            }

            if (currentTarget != null)
            {
                byte dead = currentTarget.NetObject.GetProperty<byte>("Dead", 0);
                if (dead > 0 || RuleUtils.GetEntityDistance(this, currentTarget) > selectTargetDistance)
                {
                    RequestSelectTarget(0); // 注意这里是发消息给服务器
                    return 0;
                }

                int cantBeAttack = currentTarget.NetObject.GetProperty<byte>("CantBeAttack", 0);
                if (cantBeAttack > 0)
                {
                    RequestSelectTarget(0);
                    return 0;
                }

                if (isLockTarget)
                {
                    return 0;
                }
            }
        }

        BaseEntity nearest = RuleUtils.GetNearestEnemy(this);
        if (nearest == null)
        {
            return 0;
        }
        long newTargetID = nearest.NetObject.ID;

        if (currentTarget != null)
        {
            long oldTargetID = currentTarget.NetObject.ID;
            // 目标不变，不需要重设
            if (oldTargetID == newTargetID)
            {
                return oldTargetID;
            }
        }

        int npcType = nearest.NetObject.GetProperty<int>("NpcType", 0);
        // 采集物不能当做目标
        if (npcType == 6)
        {
            return 0;
        }

        RequestSelectTarget(newTargetID);
        return newTargetID;
    }

    /// <summary>
    /// The lock is set only for a positive id with isLock; a call with isLock false never clears an
    /// existing lock.
    /// </summary>
    public void RequestSelectTarget(long id, bool isLock = false)
    {
        NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_SELECT_TARGET, id);
        if (id > 0 && isLock)
        {
            isLockTarget = isLock;
        }
    }

    public float selectTargetDistance = 20;
    private GameObject m_trigger;

    /// <summary>
    /// The "trigger" child and its listener wiring are created on the first call; each call then
    /// sets the sphere trigger's radius to the given value.
    /// </summary>
    public void SetTriggerRadius(float radius)
    {
        if (m_trigger == null)
        {
            m_trigger = new GameObject("trigger");
            m_trigger.transform.parent = transform;
            EntityTriggerListener listener = m_trigger.GetComponent<EntityTriggerListener>();
            if (listener == null)
            {
                listener = m_trigger.AddComponent<EntityTriggerListener>();
                listener.RegisterTrigger(EntityTriggerType.Enter, OnTriggerIn);
                listener.RegisterTrigger(EntityTriggerType.Stay, OnTriggerAt);
                listener.RegisterTrigger(EntityTriggerType.Exit, OnTriggerOut);
            }
        }

        SphereCollider collider = GameObjectUtil.SafeAddComponent<SphereCollider>(m_trigger);
        collider.isTrigger = true;
        collider.radius = radius;
    }

    /// <summary>
    /// Keyed by a single trigger flag, so one callback registered with several flags sits in
    /// several lists.
    /// </summary>
    private Dictionary<EntityTriggerType, List<OnTriggerDelegate>> m_callbacksDic = new Dictionary<EntityTriggerType, List<OnTriggerDelegate>>();

	/// <summary>
	/// Flags can be combined; for example, Enter | Exit adds the callback to both the Enter and the
	/// Exit list.
	/// </summary>
	public void RegisterTrigger(EntityTriggerType flag, OnTriggerDelegate callback)
	{
		if ((flag & EntityTriggerType.Enter) > 0)
		{
			AddTrigger(EntityTriggerType.Enter, callback);
		}
		if ((flag & EntityTriggerType.Stay) > 0)
		{
			AddTrigger(EntityTriggerType.Stay, callback);
		}
		if ((flag & EntityTriggerType.Exit) > 0)
		{
			AddTrigger(EntityTriggerType.Exit, callback);
		}
	}
	/// <summary>
	/// Looks up the exact flag value, so a combined flag finds no list and returns false;
	/// unregister one flag at a time. Only the first matching entry is removed.
	/// </summary>
	public bool UnregisterTrigger(EntityTriggerType flag, OnTriggerDelegate callback)
	{
		List<OnTriggerDelegate> callbacks;
		if (!m_callbacksDic.TryGetValue(flag, out callbacks))
		{
			return false;
		}
		return callbacks.Remove(callback);
	}
	/// <summary>
	/// The dispatchers iterate the list with foreach, so a callback that registers or unregisters
	/// for the same trigger type during dispatch makes List throw InvalidOperationException.
	/// </summary>
	private void OnTriggerIn(EntityTriggerType type, Collider collider)
	{
		List<OnTriggerDelegate> callbacks;
		if (!m_callbacksDic.TryGetValue(EntityTriggerType.Enter, out callbacks))
		{
			return;
		}
		foreach(var callback in callbacks)
		{
			callback(type, collider);
		}
	}
	private void AddTrigger(EntityTriggerType flag, OnTriggerDelegate callback)
	{
		List<OnTriggerDelegate> callbacks;
		if (!m_callbacksDic.TryGetValue(flag, out callbacks))
		{
			callbacks = new List<OnTriggerDelegate>();
			m_callbacksDic.Add(flag, callbacks);
		}
		callbacks.Add(callback);
	}
	private void OnTriggerOut(EntityTriggerType type, Collider collider)
	{
		List<OnTriggerDelegate> callbacks;
		if (!m_callbacksDic.TryGetValue(EntityTriggerType.Exit, out callbacks))
		{
			return;
		}
		foreach (var callback in callbacks)
		{
			callback(type, collider);
		}
	}
	private void OnTriggerAt(EntityTriggerType type, Collider collider)
	{
		List<OnTriggerDelegate> callbacks;
		if (!m_callbacksDic.TryGetValue(EntityTriggerType.Stay, out callbacks))
		{
			return;
		}
		foreach (var callback in callbacks)
		{
			callback(type, collider);
		}
	}

    // 是否中立实体
    public virtual bool IsNeutrality()
    {
        return false;
    }
	// 实体配置id
	public int ConfigID { get; set; }
    /// <summary>
    /// Copied from the net object at init and set to -1 by Release.
    /// </summary>
    public long ID { get; protected set; }
    /// <summary>
    /// Gates Update and RemoveInternal; set at the end of InitEntityInternal and in ReInitEntity,
    /// cleared by Release.
    /// </summary>
    public bool Ready { get; set; }
    public Vector3 Position { get { return transCache.position; } }

    public virtual Vector3 CameraAimPosition
    {
        get
        {
            return avatarRoot.position;
        }
    }

    public Quaternion Rotation { get { return transCache.rotation; } }
    /// <summary>
    /// Radians from +X toward +Z; for example, a forward of (0,0,1) gives π/2, matching
    /// SetOrient(float).
    /// </summary>
    public float Orient
    {
        get
        {
            Vector3 fwd = this.Forward;
            return Mathf.Atan2(fwd.z, fwd.x);
        }
    }


    /// <summary>近似碰撞胶囊体参数（假定高度 2 米，站姿）</summary>
    public float Radius
    {
        // Fixed values, not read from the model or its colliders.
        get
        {
            return 0.4f;
        }
    }

    public float Height
    {
        get
        {
            return 2f;
        }
    }

    /// <summary>
    /// Stays at 4 until RefreshMoveSpeed runs in OnReady or on a move speed property change.
    /// </summary>
    private float moveSpeed = 4.0f;
    public virtual float MoveSpeed { get { return moveSpeed; } }

    /// <summary>实体的正前方</summary>
    public Vector3 Forward { get { return transCache.forward; } }

    public NetObject NetObject { get { return netObject; } }
    public Transform AvatarRoot { get { return avatarRoot; } }
    public bool IsVisible { get { return isVisible; } }
    public Transform AvatarModel { get { return avatarModel; } }

    /// <summary>
    /// Filled by OnRendererChange. If it is still null after OnSetupAvatar, InitEntityInternal
    /// stops and the entity never becomes Ready.
    /// </summary>
    public Renderer[] Renderers;
    private bool isVisible = true;
    /// <summary>
    /// Hide increments and Show decrements, and the entity is visible while the count is 0 or less.
    /// For example, Hide, Hide, Show leaves 1, so it stays hidden. A Show with no earlier Hide
    /// leaves -1, and the next Hide only brings it back to 0, which is still visible.
    /// </summary>
    private int hideCount;
    /// <summary>
    /// Makes distance hiding count at most once toward hideCount, however often HideByDistance is
    /// called.
    /// </summary>
    private bool hideByDistance;
    private Dictionary<string, Transform> bpoints = new Dictionary<string, Transform>();
    protected NetObject netObject;

    private Transform transCache;
    private Transform avatarRoot;
    private Transform avatarModel;
    private Animator animator;
    /// <summary>
    /// Loads registered through AutoUnloadAsset; OnRemove unloads their bundles.
    /// </summary>
    private List<AMLoadOperation> loadOps = new List<AMLoadOperation>(5);


    public Vector3 lightDir;
    public Color lightColor;
    public bool perObjectLightingEnabled;

    // 死亡隐藏后，不再被可见性逻辑重新显示
    private bool needHide = false;

    /// <summary>
    /// First-time setup: sets identity and the cached transform, names the object "{ConfigID} -
    /// {ID}" (for example "1001 - 42"), then starts the async setup. The entity is not Ready until
    /// that coroutine finishes.
    /// </summary>
    public void InitEntity(NetObject netObject)
    {
        this.netObject = netObject;
        ID = netObject.ID;
		ConfigID = netObject.ConfigID;

        transCache = transform;
        gameObject.name = string.Format("{0} - {1}", netObject.ConfigID, netObject.ID);

        StartCoroutine(InitEntityInternal());
    }

    /// <summary>
    /// Reuses a released entity whose avatar, animator and controller already exist, so the setup
    /// hooks are not run again. The avatar is reset, Stand is played, shadows, listeners, effects
    /// and buffers are set up again, and the entity is shown and marked Ready.
    /// </summary>
    public void ReInitEntity(NetObject netObject)
    {
        this.netObject = netObject;
        ID = netObject.ID;
        ConfigID = netObject.ConfigID;
        gameObject.name = string.Format("{0} - {1}", netObject.ConfigID, netObject.ID);

        TransformUtil.ResetPRS(avatarRoot);
        StopDeadAnimation();
        OnSetupShadowQuality();
        RegisterNetPropListener();
        StartCoroutine(InitEntityEffect());
        InitBufferRecord();

        ShowInternal();
        Ready = true;
        needHide = false;
        GameEventManager.RaiseEvent(GameEventTypes.EntityCreated, this);
    }

    /// <summary>
    /// Keeps the GameObject for later reuse through ReInitEntity instead of destroying it.
    /// Animation is resumed so a reused entity does not start paused, and the target and selection
    /// effect are dropped.
    /// </summary>
    public virtual void Release()
    {
        GameEventManager.RaiseEvent(GameEventTypes.EntityDestroy, this);

        Ready = false;
        gameObject.name = string.Format("disabled {0}", netObject.ConfigID);
        netObject = null;
        ID = -1;
        ResumeAnimation();
        ClearBufferEffect();
        UnInitEntityEffect();
        UnregisterListener();
        UnShowBeSelect();
        RevertColor();

        UnTarget();
        HideInternal();
    }


    private void RefreshMoveSpeed()
    {
        // Only the base speed is multiplied: base 5, Mul 0.2, Add 1 and Mnt 2 give 5 * 1.2 + 1 + 2
        // = 9.
        moveSpeed = netObject.GetProperty<float>("MoveSpeed", 0)
                    * (1 + netObject.GetProperty<float>("MoveSpeedMul", 0))
                    + netObject.GetProperty<float>("MoveSpeedAdd", 0)
                    + netObject.GetProperty<float>("MoveSpeedMnt", 0);
    }

    /// <summary>
    /// Setup order: avatar root, OnSetupAvatar, renderers hidden, OnSetupLayer, the animator taken
    /// from the model, OnSetupController, skill slots when a controller was installed, then either
    /// the model-entity pose or OnSetupMovementMode. After that come shadows, listeners, effects,
    /// buffers, renderers shown, Ready, OnReady and visibility. EntityCreated waits for a heavy-job
    /// turn.
    /// </summary>
    private IEnumerator InitEntityInternal()
    {
		GameObject avatarRootGo = new UnityEngine.GameObject("avatar");
		avatarRoot = avatarRootGo.transform;
		avatarRoot.SetParent(transform);
		TransformUtil.ResetPRS(avatarRoot);

		yield return StartCoroutine(OnSetupAvatar());
		// Without renderers, setup stops here, and Ready stays false.
		if (Renderers == null)
		{
			yield break;
		}

		for (int i = 0; i < Renderers.Length; i++)
		{
			Renderers[i].enabled = false;
		}

		OnSetupLayer();
        if (avatarModel != null)
        {
            animator = avatarModel.GetComponent<Animator>();
        }
        if (animator != null)
        {
            // Root motion is off because position comes from the movement controller and
            // SetPosition, not from the clips.
            animator.cullingMode = AnimatorCullingMode.CullCompletely;
            animator.applyRootMotion = false;
            yield return StartCoroutine(OnSetupController());
        }

        // baseController is set only through SetAnimatorController, so skill slots exist only if
        // OnSetupController called it.
        if (baseController != null)
        {
            SetupSkillActions();
        }

        // Model entities get the "dead" bool and the skill-layer "show" state, and no movement
        // mode.
        if (ClientModelManager.EntityIsModelEntity(this))
        {
            SetAnimationBool("dead", true);
            PlayerSkillActionByName("show");
        }
        else
        {
            OnSetupMovementMode();
        }

        OnSetupShadowQuality();
        RegisterNetPropListener();
        StartCoroutine(InitEntityEffect());
        InitBufferRecord();

        for (int i = 0; i < Renderers.Length; i++)
        {
            Renderers[i].enabled = true;
        }
        Ready = true;
        OnReady();
        RefreshVisibility();

        while (!GraphicsQualityManager.CanDoHeavyJob())
        {
            yield return null;
        }

        GameEventManager.RaiseEvent(GameEventTypes.EntityCreated, this);
        GraphicsQualityManager.IncHeavyJobCount();
    }

    protected virtual void OnSetupShadowQuality()
    {
        if (GraphicsQualityManager.RealtimeShadowEnabled)
        {
            ShadowMode = EntityShadowMode.Default;
        }
        else
        {
            ShadowMode = EntityShadowMode.Low;
        }
    }

    /// <summary>
    /// Catches state that was already set before the listeners existed: move speed, an entity that
    /// is already dead (shown at the end of its death pose), and a paused animator.
    /// </summary>
    protected virtual void OnReady()
    {
        RefreshMoveSpeed();

        byte dead = netObject.GetProperty<byte>("Dead", 0);
        if(dead > 0)
        {
            PlayDeadStateAnimation();
        }

        int pause = netObject.GetProperty<int>("PauseAction", 0);
        if (pause > 0)
        {
            PauseAnimation();
        }
    }

    /// <summary>
    /// Called by InitEntityInternal in this order: OnSetupAvatar (which must fill Renderers, for
    /// example through SetAvatar), OnSetupLayer, OnSetupController (only when the model has an
    /// Animator), and OnSetupMovementMode (not for model entities).
    /// </summary>
    protected abstract void OnSetupLayer();
    protected abstract IEnumerator OnSetupAvatar();
    protected abstract IEnumerator OnSetupController();
    protected abstract void OnSetupMovementMode();

    protected virtual void OnUpdate() { }

    /// <summary>
    /// force destroys the GameObject after OnRemove; without it, the entity is only released for
    /// reuse.
    /// </summary>
    public virtual void Remove(bool force = true)
    {
        StartCoroutine(RemoveInternal(force));
    }

    /// <summary>
    /// Waits until setup has finished. A dead entity lingers for 1 second, loses its shadow and
    /// sinks for 2 seconds at 1 m/s, about 2 m down, before removal.
    /// </summary>
    private IEnumerator RemoveInternal(bool force)
    {
        while (!Ready)
        {
            yield return null;
        }

        if (netObject != null && netObject.GetProperty<byte>("Dead", 0) != 0)
        {
            yield return new WaitForSeconds(1f);
            ShadowMode = EntityShadowMode.None;
            float t = 0f;
            while (t < 2d)
            {
                AvatarRoot.position += (Vector3.down * Time.deltaTime);
                t += Time.deltaTime;
                yield return null;
            }
        }

        if (force)
        {
            OnRemove();
            Destroy(gameObject);
        }
        else
        {
            Release();
        }
    }

    /// <summary>
    /// Full teardown before the GameObject is destroyed: events, movement, effects, listeners, the
    /// override controller, the skill hook, tints, instanced materials, loaded bundles and the
    /// target.
    /// </summary>
    protected virtual void OnRemove()
    {
        GameEventManager.RaiseEvent(GameEventTypes.EntityDestroy, this);
        SetMovementMode(MovementMode.Invalid);
        UnShowBeSelect();
        ClearBufferEffect();
        UnInitEntityEffect();
        UnregisterListener();
        DestroyAnimatorController();
        UnsetupSkillActions();
        RevertColor();
        DestroyCachedMaterials();
        UnloadAssets();
        UnTarget();
    }

    /// <summary>
    /// Movement runs before path following, so the move that UpdatePathfindingMove requests is
    /// carried out by the controller on the next frame. The animator queue is drained after the
    /// skill rebuild and path step of this frame.
    /// </summary>
    private void Update()
    {
        if (!Ready)
        {
            return;
        }

        UpdateMovement();

        UpdateSkillActions();

        UpdatePathfindingMove();

        UpdateAnimation();

        UpdateFlashColor();

        OnUpdate();
    }

    protected virtual void OnLateUpdate() { }
    /// <summary>
    /// Draining again here applies animator calls made by other components' Update this frame, and
    /// keeps the avatar binding in place after their movement.
    /// </summary>
    private void LateUpdate()
    {
        OnLateUpdate();
        UpdateAnimation();
    }

    /// <summary>
    /// Parents the model under avatarRoot with a reset transform, then collects its renderers and
    /// drops the material cache, so tints are rebuilt from the new model.
    /// </summary>
    protected void SetAvatar(GameObject model)
    {
        avatarModel = model.transform;
        model.transform.SetParent(avatarRoot);
        TransformUtil.ResetPRS(model.transform);
        OnRendererChange();
    }

    /// <summary>
    /// Only the root and the objects carrying renderers change layer; other children of the model
    /// keep their own.
    /// </summary>
    public void SetLayer(int layer)
    {
        this.gameObject.layer = layer;
        if (Renderers == null || Renderers.Length == 0)
        {
            return;
        }

        for (int i = 0; i < Renderers.Length; i++)
        {
            Renderer renderer = Renderers[i];
            if (renderer == null)
            {
                continue;
            }
            renderer.gameObject.layer = layer;
        }
    }

    protected void AutoUnloadAsset(AMLoadOperation loadOp)
    {
        this.loadOps.Add(loadOp);
    }

    private void UnloadAssets()
    {
        for (int i = 0; i < loadOps.Count; i++)
        {
            loadOps[i].UnloadAssetBundle();
        }
        loadOps.Clear();
    }


    /// <summary>
    /// Results are cached per name once Ready with a model, including misses, so a point that
    /// appears later is not found. When nothing is found, NpcEntity falls back to its entity
    /// effects, which may give null, and other entities fall back to avatarRoot.
    /// </summary>
    public virtual Transform FindBindPoint(string bpoint)
    {
        Transform target = null;
        if (!bpoints.TryGetValue(bpoint, out target) && Ready && avatarModel != null)
        {
            target = TransformUtil.Search(avatarModel, bpoint);
            bpoints[bpoint] = target;
        }
        if (target == null)
        {
            if (this is NpcEntity)
            {
                target = GetEffectObject(bpoint);
                return target;
            }
            return avatarRoot;
        }

        return target;
    }

    /// <summary>
    /// Same cache as FindBindPoint but with no fallback, so callers must handle null.
    /// </summary>
    public virtual Transform FindBindPointTransform(string bpoint)
    {
        Transform target = null;
        if (!bpoints.TryGetValue(bpoint, out target) && Ready && avatarModel != null)
        {
            target = TransformUtil.Search(avatarModel, bpoint);
            bpoints[bpoint] = target;
        }
        return target;
    }

    public void Show()
    {
        hideCount--;
        if (hideCount <= 0)
        {
            SetVisible(true);
        }
    }

    public void Hide()
    {
        hideCount++;
        if (hideCount > 0)
        {
            SetVisible(false);
        }
    }

    public void ShowByDistance()
    {
        if (hideByDistance)
        {
            Show();
            hideByDistance = false;
        }
    }

    public void HideByDistance()
    {
        if (!hideByDistance)
        {
            Hide();
            hideByDistance = true;
        }
    }

    private void ShowInternal()
    {
        SetVisible(true);
    }

    private void HideInternal()
    {
        SetVisible(false);
    }

    private void RefreshVisibility()
    {
        SetVisible(hideCount <= 0);
    }

    /// <summary>
    /// Does nothing if the state is unchanged, if showing is blocked by needHide, or if there is no
    /// model. Hiding sets shadow mode None, and showing recomputes it from the quality settings.
    /// isVisible changes only after the model is switched.
    /// </summary>
    public void SetVisible(bool visible)
    {
        if (isVisible == visible)
        {
            return;
        }

        if (needHide && visible)
        {
            return;
        }

        if (avatarModel == null)
        {
            return;
        }

        avatarModel.gameObject.SetActive(visible);

        if (visible)
        {
            RefreshShadowSettings();
        }
        else
        {
            ShadowMode = EntityShadowMode.None;
        }
        isVisible = visible;
    }

    /// <summary>
    /// Null renderers are skipped, and applyFunc returns false to stop the loop early.
    /// </summary>
    protected virtual void ApplyOnRenderers(Func<Renderer, bool> applyFunc)
    {
        if (Renderers == null || Renderers.Length == 0)
        {
            return;
        }
        for (int i = 0; i < Renderers.Length; ++i)
        {
            Renderer renderer = Renderers[i];
            if (renderer == null)
            {
                continue;
            }

            bool shouldContinue = applyFunc(renderer);
            if (!shouldContinue)
            {
                break;
            }
        }
    }

    /// <summary>
    /// Collects renderers under avatarRoot, including inactive ones, and drops the material cache,
    /// so SearchMaterials rebuilds it from the new set.
    /// </summary>
    protected void OnRendererChange()
    {
        Renderers = null;
        Renderers = AvatarRoot.GetComponentsInChildren<Renderer>(true);
        DestroyCachedMaterials();
    }

    #region Materialss Cache
    private List<Material> materialsCache;
    private List<Color> savedMaterialColors;
    /// <summary>
    /// The cached materials are instances created by Renderer.materials, so they are destroyed
    /// here. The next tint or flash rebuilds the cache and the saved colours.
    /// </summary>
    private void DestroyCachedMaterials()
    {
        if (materialsCache != null)
        {
            for (int i = 0; i < materialsCache.Count; ++i)
            {
                DestroyImmediate(materialsCache[i]);
            }
        }
        materialsCache = null;
    }
    #endregion

    /// <summary>
    /// Works on each renderer's first material through Renderer.material and removes the
    /// PER_OBJECT_LIGHTING keyword.
    /// </summary>
    public void DisablePerObjectLighting()
    {
        perObjectLightingEnabled = false;
        ApplyOnRenderers(renderer => 
        {
            Material material = renderer.material;
            material.DisableKeyword("PER_OBJECT_LIGHTING");
            return true;
        });
    }

    /// <summary>
    /// Stores the light in the public fields and writes it to each renderer's first material,
    /// turning the PER_OBJECT_LIGHTING keyword on.
    /// </summary>
    public void EnablePerObjectLighting(Vector3 dir, Color color)
    {
        lightDir = dir;
        lightColor = color;
        perObjectLightingEnabled = true;
        ApplyOnRenderers(renderer => 
        {
            Material material = renderer.material;
            material.SetVector("_CharacterLightDir2", lightDir);
            material.SetColor("_CharacterLightColor2", lightColor);
            material.EnableKeyword("PER_OBJECT_LIGHTING");
            return true;
        });
    }
}
