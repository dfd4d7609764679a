/*
 * Moves a character one voxel cell per button press and decides, from the voxels around it,
 * whether each press walks, climbs, steps down, bumps in place or falls to death. Init must run
 * first: it reads the start cell, end cell and facing from a MapInfo and finds the model, animator
 * and effects. Update reads one direction button, calls the matching handler to set targetPos and
 * canMove, then tweens there, and isMoving locks input until the tween ends. When the tween
 * completes, a fatal move starts the game-over sequence; otherwise CompleteDetection checks for
 * the goal cell. ResetPlayer and RevivePlayer are the two ways back after death.
 */
using UnityEngine;
using System.Collections;

using PicaVoxel;
using DG.Tweening;
using System;

namespace FENTEDOR.Game.DDC
{
    public class PlayerController : MonoBehaviour
    {
        public string horizontalName = "Horizontal";
        public string verticalName = "Vertical";
        /// <summary>
        /// Length in seconds of each move tween. Blocked presses also tween in place for this long,
        /// so it is also the input lockout per press.
        /// </summary>
        public float moveTime = 0.5f;
        /// <summary>
        /// How far down a fatal fall ends. With the default 1.2, a character at y 1.5 tweens to y
        /// 0.3, while a normal step down ends at y 0.5.
        /// </summary>
        public float deadFallHight = 1.2f;
        /// <summary>
        /// Added to a cell's whole-number coordinates to place the character at the cell's center,
        /// and subtracted and rounded to get the cell back. For example, position (4.5, 1.5, 0.5)
        /// maps to cell (4, 1, 0).
        /// </summary>
        public Vector3 centerOffset = new Vector3(0.5f, 0.5f, 0.5f);
        /// <summary>
        /// Init overwrites these inspector values from MapInfo. Both hold cell coordinates, without
        /// centerOffset.
        /// </summary>
        public Vector3 startPos = new Vector3(4f, 1f, 0f);
        public Vector3 endPos = new Vector3(2f, 5f, 6f);

        /// <summary>
        /// Model facing that ResetPlayer restores.
        /// </summary>
        private Quaternion startRot = Quaternion.identity;
        /// <summary>
        /// Every direction handler sets this on every path: false when any voxel lookup returns
        /// null, which skips the tween for that press.
        /// </summary>
        private bool canMove = true;

        /// <summary>
        /// Cell offsets in world axes used by ForwardHandle: [0] the cell ahead, [1] one down from
        /// ahead (the floor to land on), [2] one up from ahead, [3] two down from ahead, and [4]
        /// straight above the current cell. The handlers pair these with transform.forward or
        /// transform.right, so the two agree only while the root keeps +Z forward and +X right.
        /// </summary>
        private Vector3[] forwardDetectPos = { new Vector3(0f, 0f, 1f),
                                            new Vector3(0f, -1f, 1f),
                                            new Vector3(0f, 1f, 1f),
                                            new Vector3(0f, -2f, 1f),
                                            new Vector3(0f, 1f, 0f) };

        /// <summary>
        /// Same layout as forwardDetectPos, mirrored to -Z for BackHandle.
        /// </summary>
        private Vector3[] backDetectPos = { new Vector3(0f, 0f, -1f),
                                            new Vector3(0f, -1f , -1f),
                                            new Vector3(0f, 1f, -1f),
                                            new Vector3(0f, -2f, -1f),
                                            new Vector3(0f, 1f, 0f) };

        /// <summary>
        /// Same layout, along +X, for RightHandle.
        /// </summary>
        private Vector3[] rightDetectPos = { new Vector3(1f, 0f, 0f),
                                            new Vector3(1f, -1f, 0f),
                                            new Vector3(1f, 1f, 0f),
                                            new Vector3(1f, -2f, 0f),
                                            new Vector3(0f, 1f, 0f) };

        /// <summary>
        /// Same layout, along -X, for LeftHandle.
        /// </summary>
        private Vector3[] leftDetectPos = { new Vector3(-1f, 0f, 0f),
                                            new Vector3(-1f, -1f, 0f),
                                            new Vector3(-1f, 1f, 0f),
                                            new Vector3(-1f, -2f, 0f),
                                            new Vector3(0f, 1f, 0f) };

        /// <summary>
        /// The child that turns to face each move. Only this child is rotated, so the root's
        /// forward and right vectors stay fixed.
        /// </summary>
        private Transform modelTrans;
        /// <summary>
        /// Hidden on death and shown again by ResetPlayer or RevivePlayer.
        /// </summary>
        private SkinnedMeshRenderer meshRenderer;

        private PsEffect crackEffect;
        private PsEffect reviveEffect;

        /// <summary>
        /// Root position saved at the start of each handled press, before the move. RevivePlayer
        /// returns the character here, which undoes the fatal move.
        /// </summary>
        private Vector3 currentPos;

        /// <summary>
        /// Destination of the next tween, written by the handlers. It equals the current position
        /// when a press bumps against a wall.
        /// </summary>
        private Vector3 targetPos;

        /// <summary>
        /// Set only by a fatal fall and read when the tween ends. ResetPlayer clears it at once;
        /// RevivePlayer clears it after its delay.
        /// </summary>
        private bool isDead = false;
        /// <summary>
        /// Input lock. It is true from a handled press until a tween completes without death, or,
        /// after a death, until a reset or revive.
        /// </summary>
        private bool isMoving = false;

        private Animator anim;

        private MapInfo mapInfo;

        /// <summary>
        /// Must be called before the first button press, because the handlers read mapInfo.volume,
        /// modelTrans and anim. The Crack and Revive children must exist for GetComponent to be
        /// reached; the logs report a missing PsEffect on them. Init places the root at the center
        /// of the start cell and turns the model to the start facing.
        /// </summary>
        public void Init(MapInfo mapInfo)
        {
            this.mapInfo = mapInfo;

            anim = GetComponentInChildren<Animator>();
            meshRenderer = GetComponentInChildren<SkinnedMeshRenderer>();
            modelTrans = transform.FindChild("Model");
            if (modelTrans == null)
            {
                Debug.LogError("Error: can't find model object.");
            }
            crackEffect = transform.FindChild("Crack").GetComponent<PsEffect>();
            if (crackEffect == null)
            {
                Debug.LogError("Error: can't find Crack object.");
            }
            reviveEffect = transform.FindChild("Revive").GetComponent<PsEffect>();
            if (reviveEffect == null)
            {
                Debug.LogError("Error: can't find Revive Object.");
            }
            // MapInfo values replace the inspector defaults, so the start and goal cells come from
            // the map.
            startPos = mapInfo.startPos;
            endPos = mapInfo.endPos;
            startRot = Quaternion.Euler(mapInfo.startEuler);
            modelTrans.rotation = startRot;
            // For example, start cell (4, 1, 0) puts the root at (4.5, 1.5, 0.5).
            transform.position = startPos + centerOffset;
        }

        /// <summary>
        /// Input is read only while not moving. At most one direction is taken per frame, checked
        /// in the order forward, back, left, right.
        /// </summary>
        void Update()
        {
            if (!isMoving)
            {
                if (CnControls.CnInputManager.GetButtonDown(Constants.BUTTON_FORWARD))
                {
                    ForwardHandle();
                    isMoving = true;
                }
                else if (CnControls.CnInputManager.GetButtonDown(Constants.BUTTON_BACK))
                {
                    BackHandle();
                    isMoving = true;
                }
                else if (CnControls.CnInputManager.GetButtonDown(Constants.BUTTON_LEFT))
                {
                    LeftHandle();
                    isMoving = true;
                }
                else if (CnControls.CnInputManager.GetButtonDown(Constants.BUTTON_RIGHT))
                {
                    RightHandle();
                    isMoving = true;
                }

                // Blocked presses still tween, to a targetPos equal to the current position, so
                // the bump animation holds input for moveTime. A null lookup (canMove false) skips
                // the tween and frees input at once. When no button was pressed, isMoving is
                // already false and stays false.
                if (canMove && isMoving)
                {
                    transform.DOMove(targetPos, moveTime).SetEase(Ease.InOutSine).OnComplete(() =>
                    {
                        // After death isMoving stays true, which keeps input locked until
                        // ResetPlayer or RevivePlayer clears it.
                        if (isDead)
                        {
                            Debug.Log("GameOver......");
                            // The death steps run in this order: controls fade, the mesh hides,
                            // the crack particles and death sound play, the timer pauses, and the
                            // lose panel opens.
                            GameManager.instance.GameAPP.GameUI.ctlAdjust.FadeOut();
                            meshRenderer.gameObject.SetActive(false);
                            crackEffect.Play();
                            AudioManager.Play(AudioResource.instance.GetAudioClip(Constants.AUDIOCLIP_DEAD));
                            GameManager.instance.PauseTime();
                            GameManager.instance.ShowLosePanel();
                        }
                        else
                        {
                            // Input is unlocked before the goal check, so the win test runs on the
                            // cell just reached, including after a bump in place.
                            isMoving = false;
                            CompleteDetection();
                        }
                        
                    }); 
                }
                else
                {
                    isMoving = false;
                }
            }            
        }

        /// <summary>
        /// Chooses the result of a forward press from up to five voxel lookups around the current
        /// cell. BackHandle, RightHandle and LeftHandle repeat the same decision tree with their
        /// own offsets and direction. Each outcome sets targetPos, an animation trigger and a
        /// sound. Any null lookup sets canMove false and returns without moving.
        /// </summary>
        private void ForwardHandle()
        {
            Vector3 curPos = transform.position - centerOffset;
            // Rounding turns the tweened float position back into whole cell coordinates and
            // absorbs drift, so 3.9999 becomes 4.
            Vector3 detectPos = new Vector3(Mathf.Round(curPos.x), Mathf.Round(curPos.y), Mathf.Round(curPos.z));

            // The model turns even when the press ends up blocked.
            modelTrans.rotation = Quaternion.LookRotation(transform.forward);

            currentPos = transform.position;

            Voxel? ahead = mapInfo.volume.GetVoxelAtWorldPosition(detectPos + forwardDetectPos[0]);
            if (ahead == null)
            {
                canMove = false;
                return;
            }

            // The cell ahead is solid. The character can only climb it, and only when the cell
            // above itself is open.
            if (ahead.Value.Active)
            {
                Voxel? above = mapInfo.volume.GetVoxelAtWorldPosition(detectPos + forwardDetectPos[4]);
                if (above == null)
                {
                    canMove = false;
                    return;
                }

                // The cell overhead is solid, so there is no room to climb and the character bumps
                // in place.
                if (above.Value.Active)
                {
                    targetPos = transform.position;
                    anim.SetTrigger(Constants.ANIM_TRIGGER_MOVE);
                    AudioManager.Play(AudioResource.instance.GetAudioClip(Constants.AUDIOCLIP_MOVE));
                }
                else
                {
                    Voxel? aheadAbove = mapInfo.volume.GetVoxelAtWorldPosition(detectPos + forwardDetectPos[2]);
                    if (aheadAbove == null)
                    {
                        canMove = false;
                        return;
                    }

                    // The cell above the wall is also solid, so the wall is at least two high and
                    // the character jumps without moving.
                    if (aheadAbove.Value.Active)
                    {
                        targetPos = transform.position;
                        anim.SetTrigger(Constants.ANIM_TRIGGER_JUMP);
                        AudioManager.Play(AudioResource.instance.GetAudioClip(Constants.AUDIOCLIP_NOJUMP));
                    }
                    else
                    {
                        // Climb one cell forward and one up onto the wall. With +Z forward, (4.5,
                        // 1.5, 0.5) becomes (4.5, 2.5, 1.5).
                        targetPos = transform.position + transform.forward + transform.up;
                        anim.SetTrigger(Constants.ANIM_TRIGGER_JUMP);
                        AudioManager.Play(AudioResource.instance.GetAudioClip(Constants.AUDIOCLIP_HIGHJUMP));
                    }
                }
                
            }
            else
            {
                // The cell ahead is open, so look for a floor one below it.
                Voxel? aheadBelow = mapInfo.volume.GetVoxelAtWorldPosition(detectPos + forwardDetectPos[1]);
                if (aheadBelow == null)
                {
                    canMove = false;
                    return;
                }

                if (aheadBelow.Value.Active)
                {
                    // Floor ahead means a level step. targetPos is set before the next two null
                    // checks, but a null result there still cancels the move through canMove.
                    targetPos = transform.position + transform.forward;
                    Voxel? aheadAbove = mapInfo.volume.GetVoxelAtWorldPosition(detectPos + forwardDetectPos[2]);
                    if (aheadAbove == null)
                    {
                        canMove = false;
                        return;
                    }

                    Voxel? above = mapInfo.volume.GetVoxelAtWorldPosition(detectPos + forwardDetectPos[4]);
                    if (above == null)
                    {
                        canMove = false;
                        return;
                    }

                    // If either overhead cell is solid, the plain move animation plays. Only when
                    // the space above both cells is open does the walk animation play, with the
                    // low-jump sound.
                    if (aheadAbove.Value.Active || above.Value.Active)
                    {
                        anim.SetTrigger(Constants.ANIM_TRIGGER_MOVE);
                        AudioManager.Play(AudioResource.instance.GetAudioClip(Constants.AUDIOCLIP_MOVE));
                    }
                    else
                    {
                        anim.SetTrigger(Constants.ANIM_TRIGGER_WALK);
                        AudioManager.Play(AudioResource.instance.GetAudioClip(Constants.AUDIOCLIP_LOWJUMP));
                    }
                }
                else
                {
                    // There is no floor directly ahead. A floor two down allows a one-step
                    // descent.
                    Voxel? twoBelowAhead = mapInfo.volume.GetVoxelAtWorldPosition(detectPos + forwardDetectPos[3]);
                    if (twoBelowAhead == null)
                    {
                        canMove = false;
                        return;
                    }

                    if (twoBelowAhead.Value.Active)
                    {
                        // Step down one forward and one down. For example, (4.5, 1.5, 0.5) becomes
                        // (4.5, 0.5, 1.5).
                        targetPos = transform.position + transform.forward - transform.up;
                        anim.SetTrigger(Constants.ANIM_TRIGGER_JUMP);
                        AudioManager.Play(AudioResource.instance.GetAudioClip(Constants.AUDIOCLIP_HIGHJUMP));
                    }
                    else
                    {
                        // Nothing within two cells below, so the move is fatal. The tween still
                        // runs and ends deadFallHight down, and isDead starts the game over when
                        // it completes.
                        targetPos = transform.position + transform.forward - transform.up * deadFallHight;
                        anim.SetTrigger(Constants.ANIM_TRIGGER_JUMP);
                        AudioManager.Play(AudioResource.instance.GetAudioClip(Constants.AUDIOCLIP_HIGHJUMP));
                        isDead = true;
                    }
                }
            }

            // Reached only by paths that set targetPos. Every early return above leaves canMove
            // false, and every other path leaves it true.
            canMove = true;
        }

        /// <summary>
        /// Same decision tree as ForwardHandle, run along -transform.forward with backDetectPos,
        /// with the model turned to face backward.
        /// </summary>
        private void BackHandle()
        {
            Vector3 curPos = transform.position - centerOffset;
            Vector3 detectPos = new Vector3(Mathf.Round(curPos.x), Mathf.Round(curPos.y), Mathf.Round(curPos.z));

            modelTrans.rotation = Quaternion.LookRotation(-transform.forward);

            currentPos = transform.position;

            Voxel? ahead = mapInfo.volume.GetVoxelAtWorldPosition(detectPos + backDetectPos[0]);
            if (ahead == null)
            {
                canMove = false;
                return;
            }

            if (ahead.Value.Active)
            {
                Voxel? above = mapInfo.volume.GetVoxelAtWorldPosition(detectPos + backDetectPos[4]);
                if (above == null)
                {
                    canMove = false;
                    return;
                }

                if (above.Value.Active)
                {
                    targetPos = transform.position;
                    anim.SetTrigger(Constants.ANIM_TRIGGER_MOVE);
                    AudioManager.Play(AudioResource.instance.GetAudioClip(Constants.AUDIOCLIP_MOVE));
                }
                else
                {
                    Voxel? aheadAbove = mapInfo.volume.GetVoxelAtWorldPosition(detectPos + backDetectPos[2]);
                    if (aheadAbove == null)
                    {
                        canMove = false;
                        return;
                    }

                    if (aheadAbove.Value.Active)
                    {
                        targetPos = transform.position;
                        anim.SetTrigger(Constants.ANIM_TRIGGER_JUMP);
                        AudioManager.Play(AudioResource.instance.GetAudioClip(Constants.AUDIOCLIP_NOJUMP));
                    }
                    else
                    {
                        // Climb backward: one cell toward -Z and one up.
                        targetPos = transform.position - transform.forward + transform.up;
                        anim.SetTrigger(Constants.ANIM_TRIGGER_JUMP);
                        AudioManager.Play(AudioResource.instance.GetAudioClip(Constants.AUDIOCLIP_HIGHJUMP));
                    }
                }

            }
            else
            {
                Voxel? aheadBelow = mapInfo.volume.GetVoxelAtWorldPosition(detectPos + backDetectPos[1]);
                if (aheadBelow == null)
                {
                    canMove = false;
                    return;
                }

                if (aheadBelow.Value.Active)
                {
                    Voxel? aheadAbove = mapInfo.volume.GetVoxelAtWorldPosition(detectPos + backDetectPos[2]);
                    if (aheadAbove == null)
                    {
                        canMove = false;
                        return;
                    }

                    Voxel? above = mapInfo.volume.GetVoxelAtWorldPosition(detectPos + backDetectPos[4]);
                    if (above == null)
                    {
                        canMove = false;
                        return;
                    }

                    // Here targetPos is set only after both overhead lookups succeed. Both
                    // branches move to the same cell and differ only in animation and sound.
                    if (aheadAbove.Value.Active || above.Value.Active)
                    {
                        targetPos = transform.position - transform.forward;
                        anim.SetTrigger(Constants.ANIM_TRIGGER_MOVE);
                        AudioManager.Play(AudioResource.instance.GetAudioClip(Constants.AUDIOCLIP_MOVE));
                    }
                    else
                    {
                        targetPos = transform.position - transform.forward;
                        anim.SetTrigger(Constants.ANIM_TRIGGER_WALK);
                        AudioManager.Play(AudioResource.instance.GetAudioClip(Constants.AUDIOCLIP_LOWJUMP));
                    }
                }
                else
                {
                    Voxel? twoBelowAhead = mapInfo.volume.GetVoxelAtWorldPosition(detectPos + backDetectPos[3]);
                    if (twoBelowAhead == null)
                    {
                        canMove = false;
                        return;
                    }

                    if (twoBelowAhead.Value.Active)
                    {
                        // Step down backward: one cell back and one down.
                        targetPos = transform.position - transform.forward - transform.up;
                        anim.SetTrigger(Constants.ANIM_TRIGGER_JUMP);
                        AudioManager.Play(AudioResource.instance.GetAudioClip(Constants.AUDIOCLIP_HIGHJUMP));
                    }
                    else
                    {
                        // Fatal fall backward. The tween ends deadFallHight down, and isDead
                        // triggers game over when it completes.
                        targetPos = transform.position - transform.forward - transform.up * deadFallHight;
                        anim.SetTrigger(Constants.ANIM_TRIGGER_JUMP);
                        AudioManager.Play(AudioResource.instance.GetAudioClip(Constants.AUDIOCLIP_HIGHJUMP));
                        isDead = true;
                    }
                }
            }

            canMove = true;
        }

        /// <summary>
        /// Same decision tree run along transform.right with rightDetectPos, which points to +X.
        /// </summary>
        private void RightHandle()
        {
            Vector3 curPos = transform.position - centerOffset;
            Vector3 detectPos = new Vector3(Mathf.Round(curPos.x), Mathf.Round(curPos.y), Mathf.Round(curPos.z));

            modelTrans.rotation = Quaternion.LookRotation(transform.right);

            currentPos = transform.position;

            Voxel? ahead = mapInfo.volume.GetVoxelAtWorldPosition(detectPos + rightDetectPos[0]);
            if (ahead == null)
            {
                canMove = false;
                return;
            }

            if (ahead.Value.Active)
            {
                Voxel? above = mapInfo.volume.GetVoxelAtWorldPosition(detectPos + rightDetectPos[4]);
                if (above == null)
                {
                    canMove = false;
                    return;
                }

                if (above.Value.Active)
                {
                    targetPos = transform.position;
                    anim.SetTrigger(Constants.ANIM_TRIGGER_MOVE);
                    AudioManager.Play(AudioResource.instance.GetAudioClip(Constants.AUDIOCLIP_MOVE));
                }
                else
                {
                    Voxel? aheadAbove = mapInfo.volume.GetVoxelAtWorldPosition(detectPos + rightDetectPos[2]);
                    if (aheadAbove == null)
                    {
                        canMove = false;
                        return;
                    }

                    if (aheadAbove.Value.Active)
                    {
                        targetPos = transform.position;
                        anim.SetTrigger(Constants.ANIM_TRIGGER_JUMP);
                        AudioManager.Play(AudioResource.instance.GetAudioClip(Constants.AUDIOCLIP_NOJUMP));
                    }
                    else
                    {
                        // Climb right: one cell toward +X and one up.
                        targetPos = transform.position + transform.right + transform.up;
                        anim.SetTrigger(Constants.ANIM_TRIGGER_JUMP);
                        AudioManager.Play(AudioResource.instance.GetAudioClip(Constants.AUDIOCLIP_HIGHJUMP));
                    }
                }

            }
            else
            {
                Voxel? aheadBelow = mapInfo.volume.GetVoxelAtWorldPosition(detectPos + rightDetectPos[1]);
                if (aheadBelow == null)
                {
                    canMove = false;
                    return;
                }

                if (aheadBelow.Value.Active)
                {
                    Voxel? aheadAbove = mapInfo.volume.GetVoxelAtWorldPosition(detectPos + rightDetectPos[2]);
                    if (aheadAbove == null)
                    {
                        canMove = false;
                        return;
                    }

                    Voxel? above = mapInfo.volume.GetVoxelAtWorldPosition(detectPos + rightDetectPos[4]);
                    if (above == null)
                    {
                        canMove = false;
                        return;
                    }

                    if (aheadAbove.Value.Active || above.Value.Active)
                    {
                        targetPos = transform.position + transform.right;
                        anim.SetTrigger(Constants.ANIM_TRIGGER_MOVE);
                        AudioManager.Play(AudioResource.instance.GetAudioClip(Constants.AUDIOCLIP_MOVE));
                    }
                    else
                    {
                        targetPos = transform.position + transform.right;
                        anim.SetTrigger(Constants.ANIM_TRIGGER_WALK);
                        AudioManager.Play(AudioResource.instance.GetAudioClip(Constants.AUDIOCLIP_LOWJUMP));
                    }
                }
                else
                {
                    Voxel? twoBelowAhead = mapInfo.volume.GetVoxelAtWorldPosition(detectPos + rightDetectPos[3]);
                    if (twoBelowAhead == null)
                    {
                        canMove = false;
                        return;
                    }

                    if (twoBelowAhead.Value.Active)
                    {
                        // Step down to the right: one cell along +X and one down.
                        targetPos = transform.position + transform.right - transform.up;
                        anim.SetTrigger(Constants.ANIM_TRIGGER_JUMP);
                        AudioManager.Play(AudioResource.instance.GetAudioClip(Constants.AUDIOCLIP_HIGHJUMP));
                    }
                    else
                    {
                        // Fatal fall to the right, handled like the forward case.
                        targetPos = transform.position + transform.right - transform.up * deadFallHight;
                        anim.SetTrigger(Constants.ANIM_TRIGGER_JUMP);
                        AudioManager.Play(AudioResource.instance.GetAudioClip(Constants.AUDIOCLIP_HIGHJUMP));
                        isDead = true;
                    }
                }
            }

            canMove = true;
        }

        /// <summary>
        /// Same decision tree run along -transform.right with leftDetectPos, which points to -X.
        /// </summary>
        private void LeftHandle()
        {
            Vector3 curPos = transform.position - centerOffset;
            Vector3 detectPos = new Vector3(Mathf.Round(curPos.x), Mathf.Round(curPos.y), Mathf.Round(curPos.z));

            modelTrans.rotation = Quaternion.LookRotation(-transform.right);

            currentPos = transform.position;

            Voxel? ahead = mapInfo.volume.GetVoxelAtWorldPosition(detectPos + leftDetectPos[0]);
            if (ahead == null)
            {
                canMove = false;
                return;
            }

            if (ahead.Value.Active)
            {
                Voxel? above = mapInfo.volume.GetVoxelAtWorldPosition(detectPos + leftDetectPos[4]);
                if (above == null)
                {
                    canMove = false;
                    return;
                }

                if (above.Value.Active)
                {
                    targetPos = transform.position;
                    anim.SetTrigger(Constants.ANIM_TRIGGER_MOVE);
                    AudioManager.Play(AudioResource.instance.GetAudioClip(Constants.AUDIOCLIP_MOVE));
                }
                else
                {
                    Voxel? aheadAbove = mapInfo.volume.GetVoxelAtWorldPosition(detectPos + leftDetectPos[2]);
                    if (aheadAbove == null)
                    {
                        canMove = false;
                        return;
                    }

                    if (aheadAbove.Value.Active)
                    {
                        targetPos = transform.position;
                        anim.SetTrigger(Constants.ANIM_TRIGGER_JUMP);
                        AudioManager.Play(AudioResource.instance.GetAudioClip(Constants.AUDIOCLIP_NOJUMP));
                    }
                    else
                    {
                        // Climb left: one cell toward -X and one up.
                        targetPos = transform.position - transform.right + transform.up;
                        anim.SetTrigger(Constants.ANIM_TRIGGER_JUMP);
                        AudioManager.Play(AudioResource.instance.GetAudioClip(Constants.AUDIOCLIP_HIGHJUMP));
                    }
                }

            }
            else
            {
                Voxel? aheadBelow = mapInfo.volume.GetVoxelAtWorldPosition(detectPos + leftDetectPos[1]);
                if (aheadBelow == null)
                {
                    canMove = false;
                    return;
                }

                if (aheadBelow.Value.Active)
                {
                    Voxel? aheadAbove = mapInfo.volume.GetVoxelAtWorldPosition(detectPos + leftDetectPos[2]);
                    if (aheadAbove == null)
                    {
                        canMove = false;
                        return;
                    }

                    Voxel? above = mapInfo.volume.GetVoxelAtWorldPosition(detectPos + leftDetectPos[4]);
                    if (above == null)
                    {
                        canMove = false;
                        return;
                    }

                    if (aheadAbove.Value.Active || above.Value.Active)
                    {
                        targetPos = transform.position - transform.right;
                        anim.SetTrigger(Constants.ANIM_TRIGGER_MOVE);
                        AudioManager.Play(AudioResource.instance.GetAudioClip(Constants.AUDIOCLIP_MOVE));
                    }
                    else
                    {
                        targetPos = transform.position - transform.right;
                        anim.SetTrigger(Constants.ANIM_TRIGGER_WALK);
                        AudioManager.Play(AudioResource.instance.GetAudioClip(Constants.AUDIOCLIP_LOWJUMP));
                    }
                }
                else
                {
                    Voxel? twoBelowAhead = mapInfo.volume.GetVoxelAtWorldPosition(detectPos + leftDetectPos[3]);
                    if (twoBelowAhead == null)
                    {
                        canMove = false;
                        return;
                    }

                    if (twoBelowAhead.Value.Active)
                    {
                        // Step down to the left: one cell along -X and one down.
                        targetPos = transform.position - transform.right - transform.up;
                        anim.SetTrigger(Constants.ANIM_TRIGGER_JUMP);
                        AudioManager.Play(AudioResource.instance.GetAudioClip(Constants.AUDIOCLIP_HIGHJUMP));
                    }
                    else
                    {
                        // Fatal fall to the left, handled like the forward case.
                        targetPos = transform.position - transform.right - transform.up * deadFallHight;
                        anim.SetTrigger(Constants.ANIM_TRIGGER_JUMP);
                        AudioManager.Play(AudioResource.instance.GetAudioClip(Constants.AUDIOCLIP_HIGHJUMP));
                        isDead = true;
                    }
                }
            }

            canMove = true;
        }

        /// <summary>
        /// Called after each tween that ends without death. It compares the rounded cell with
        /// endPos, which therefore must hold whole numbers. For example, endPos (2, 5, 6) matches a
        /// root at (2.5, 5.5, 6.5).
        /// </summary>
        private void CompleteDetection()
        {
            Vector3 curPos = transform.position - centerOffset;
            Vector3 p = new Vector3(Mathf.Round(curPos.x), Mathf.Round(curPos.y), Mathf.Round(curPos.z));
            if (p == endPos)
            {
                Debug.Log("Game Complete!!!");
                
                GameManager.instance.HideControlUI();
                GameManager.instance.EndTime();
                // The model turns to face opposite the goddess's forward vector.
                Vector3 helpDir = -GameManager.instance.GameAPP.GoddessCtl.transform.forward;
                modelTrans.rotation = Quaternion.LookRotation(helpDir);
                anim.SetTrigger(Constants.ANIM_TRIGGER_WIN);
                GameManager.instance.GameAPP.GoddessCtl.PlayLoveAnim();
                
                AudioManager.Play(AudioResource.instance.GetAudioClip(Constants.AUDIOCLIP_KISS));

                // The win panel opens 2 seconds later, through DelayAction.
                StartCoroutine(DelayAction(2f, () => { GameManager.instance.ShowWinPanel(); }));
            }
        }

        /// <summary>
        /// Coroutine that runs callback once after delayTime seconds of scaled game time. It must
        /// be started with StartCoroutine, and it stops without calling back if this object is
        /// disabled or destroyed first.
        /// </summary>
        private IEnumerator DelayAction(float delayTime, Action callback)
        {
            yield return new WaitForSeconds(delayTime);
            callback();
        }

        /// <summary>
        /// Full restart from the start cell, acting at once. It clears both flags, shows the mesh,
        /// restores the start facing, restarts the timer and zeroes the revive count.
        /// </summary>
        public void ResetPlayer()
        {
            isMoving = false;
            isDead = false;
            anim.SetTrigger(Constants.ANIM_TRIGGER_RESET);
            meshRenderer.gameObject.SetActive(true);
            GameManager.instance.GameAPP.GoddessCtl.ResetAnim();
            transform.position = startPos + centerOffset;
            modelTrans.rotation = startRot;
            GameManager.instance.StartTime();
            GameManager.instance.ReviveTime = 0;
        }

        /// <summary>
        /// Puts the root back at currentPos, the cell center held before the fatal move, and plays
        /// the revive effect. Input stays locked for 0.4 seconds. Then the flags clear, the
        /// controls fade in, the mesh shows, the timer resumes and ReviveTime grows by one.
        /// </summary>
        public void RevivePlayer()
        {
            transform.position = currentPos;
            reviveEffect.Play();
            StartCoroutine(DelayAction(0.4f, () => { isMoving = false; isDead = false; GameManager.instance.GameAPP.GameUI.ctlAdjust.FadeIn(); meshRenderer.gameObject.SetActive(true); GameManager.instance.ResumeTime(); GameManager.instance.ReviveTime++; }));
        }
    }
}
