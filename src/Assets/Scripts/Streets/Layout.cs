/*
 * Runs one placed street object that has fixed stand positions for visiting characters. Awake
 * sizes the per-slot arrays from BuildingPositions, SetUp supplies the slot element, names and
 * image, and GetSpace seats a visitor in a slot and returns its Transform. Each Update advances a
 * random timer per occupied slot to fire Idle, Sit, Hold or Special animator triggers, then hides
 * or shows the object's sprite and shadow depending on the visitors. CheckForSpace and CheckForUse
 * report slot occupancy, and Remove destroys the visitors along with the object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Layout : MonoBehaviour
{
    /// <summary>
    /// Its Count fixes the size of every per-slot array in Awake, so it must be filled before Awake
    /// runs.
    /// </summary>
    public List<Transform> BuildingPositions;
    public List<int> BuildingPositionsLayers;

    /// <summary>
    /// A slot is free when its PersonObj is null; Unity's null check also treats a destroyed object
    /// as null.
    /// </summary>
    ActivePerson[] _buildingSlots;

    public string ObjName;
    public string ObjAssetName;

    /// <summary>
    /// Set from SetUp's provID; an empty value makes HOLD layouts hide the object's own sprite
    /// while a visitor is present.
    /// </summary>
    private string _HoldAsset;

    public AnimType AnimationType;

    Image SlotImage;

    float animTimerMax = 2.5f;
    float animTimerMin = 2f;
    /// <summary>
    /// Per slot, seconds since the last trigger and the time at which the next trigger fires.
    /// </summary>
    float[] animTimerArray;
    float[] animTimerGoalArray;
    AnimObj[] AnimatorArray;

    StreetSlotElement _streetSlot;

    /// <summary>
    /// Shared by all slots, so after a special plays on one slot, the next special-capable trigger
    /// on any slot plays a normal animation.
    /// </summary>
    bool _lastAnimSpecial = false;

    /// <summary>
    /// The starting goals are random values from 2 to 2.5 s, which spreads the first triggers out
    /// across slots.
    /// </summary>
    void Awake()
    {
        _buildingSlots = new ActivePerson[BuildingPositions.Count];
        AnimatorArray = new AnimObj[BuildingPositions.Count];

        animTimerArray = new float[BuildingPositions.Count];
        animTimerGoalArray = new float[BuildingPositions.Count];
        for(int i= 0; i <animTimerGoalArray.Length; i++)
        {
            animTimerGoalArray[i] = Random.Range(animTimerMin, animTimerMax);
        }
    }

    /// <summary>
    /// Needs SetUp first, because the last branch below writes SlotImage even for empty slots.
    /// </summary>
    void Update()
    {
        bool hidden = false;
        for(int i = 0; i<_buildingSlots.Length; i++)
        {
            // Only slots with a visitor and an enabled Animator advance their timer.
            if(_buildingSlots[i].PersonObj && AnimatorArray[i].animator && AnimatorArray[i].animator.isActiveAndEnabled)
            {
                animTimerArray[i] += Time.deltaTime;
                if(animTimerArray[i] > animTimerGoalArray[i])
                {
                    animTimerArray[i] = 0;
                    // The next wait is a random 2 to 2.5 s plus the current state's length, so a 1
                    // s clip waits 3 to 3.5 s.
                    animTimerGoalArray[i] = Random.Range(animTimerMin,animTimerMax)+ AnimatorArray[i].animator.GetCurrentAnimatorStateInfo(0).length;

                    if (AnimatorArray[i].isSpecial)
                    {
                        // Unity's int Random.Range(0, 3) gives 0, 1 or 2, so a special plays one
                        // time in three and never on two special rolls in a row.
                        if(Random.Range(0,3)==2 && !_lastAnimSpecial)
                        {
                            AnimatorArray[i].animator.SetTrigger("Special");
                            animTimerGoalArray[i] += AnimatorArray[i].animator.GetCurrentAnimatorStateInfo(0).length;
                            _lastAnimSpecial = true;
                            // The asset name picks the sound effect and achievement that go with
                            // the special animation.
                            if(ObjAssetName == "_SpikeCollar")
                            {
                                AudioManager.Instance.PlaySFX(SFX.Dog_BDSM1, 1);
                                AchievementsView.Instance.AchievementEvent(AchievementType.SPECIAL_BDSM);
                            }
                            else if(ObjAssetName == "_CatToy"){
                                AudioManager.Instance.PlaySFX(SFX.Dog_Furry1, 1);
                                AchievementsView.Instance.AchievementEvent(AchievementType.SPECIAL_TIBBLES);
                            }
                            else if(ObjAssetName == "_Balloon")
                            {
                                AudioManager.Instance.PlaySFX(SFX.Dog_Clown1, 1);
                                AchievementsView.Instance.AchievementEvent(AchievementType.SPECIAL_CLOWN);
                            }
                            else if(ObjAssetName == "_Wand")
                            {
                                AchievementsView.Instance.AchievementEvent(AchievementType.SPECIAL_SAILOR);
                            }
                            else if(ObjAssetName == "_SuitecaseFancy")
                            {
                                AchievementsView.Instance.AchievementEvent(AchievementType.SPECIAL_YAKUZA);
                            }
                            else if(ObjAssetName == "_StatueOfLiberty")
                            {
                                AchievementsView.Instance.AchievementEvent(AchievementType.SPECIAL_LIBERTY);
                            }
                        }
                        else{
                            // A special-capable visitor that does not roll a special gets the
                            // layout's normal trigger; for HOLD this ignores doesHold.
                            _lastAnimSpecial = false;
                            if (AnimationType == AnimType.IDLE)
                            {
                                AnimatorArray[i].animator.SetTrigger("Idle");
                            }
                            else if (AnimationType == AnimType.SIT)
                            {
                                AnimatorArray[i].animator.SetTrigger("Sit");
                            }
                            else if (AnimationType == AnimType.HOLD)
                            {
                                AnimatorArray[i].animator.SetTrigger("Hold");
                            }
                        }
                    }
                    else if (AnimationType == AnimType.IDLE)
                    {
                        AnimatorArray[i].animator.SetTrigger("Idle");
                    }
                    else if (AnimationType == AnimType.SIT)
                    {
                        AnimatorArray[i].animator.SetTrigger("Sit");
                    }
                    else if (AnimationType == AnimType.HOLD)
                    {
                        // Visitors without a hold animation fall back to Idle on HOLD layouts.
                        if (AnimatorArray[i].doesHold)
                        {
                            AnimatorArray[i].animator.SetTrigger("Hold");
                        }
                        else
                        {
                            AnimatorArray[i].animator.SetTrigger("Idle");
                        }
                    }
                    
                }
            }

            //check for hold asset. then check if the dog is holding anything
            if (_buildingSlots[i].PersonObj && AnimationType == AnimType.HOLD && _HoldAsset == string.Empty)
            {
                // Clearing the color hides the sprite but keeps it in place; hidden then stops
                // later slots in this frame from showing it again.
                SlotImage.color = Color.clear;
                _streetSlot.ShadowImage.enabled = false;
                hidden = true;
            }            
            else if (_buildingSlots[i].PersonObj && AnimatorArray[i].isSpecial)
            {
                // Only these three special assets are hidden; other special assets stay visible.
                if (ObjAssetName == "_SpikeCollar" || ObjAssetName == "_CatToy" || ObjAssetName == "_StatueOfLiberty")
                {
                    SlotImage.color = Color.clear;
                    _streetSlot.ShadowImage.enabled = false;
                    hidden = true;
                }
            }
            else if (!hidden) // an empty spot shows the object again unless an earlier visitor hides it
            {
                SlotImage.color = Color.white;
                if(_streetSlot.ShadowImage)
                    _streetSlot.ShadowImage.enabled = true;
            }
        }
    }

    /// <summary>
    /// provID defaults to empty, which is the value that makes HOLD layouts hide the sprite.
    /// </summary>
    public void SetUp(StreetSlotElement streetSlot, string name, string assName, Image img, string provID = "")
    {
        _streetSlot = streetSlot;
        ObjName = name;
        ObjAssetName = assName;
        SlotImage = img;

        _HoldAsset = provID;
    }

    /// <summary>
    /// Destroys each visitor object first, then this layout's GameObject.
    /// </summary>
    public void Remove()
    {
        ClearSpaces();
        Destroy(this.gameObject);
    }

    /// <summary>
    /// True when any slot holds a visitor.
    /// </summary>
    public bool CheckForUse()
    {
        bool occupied = false;

        for(int i = 0; i<_buildingSlots.Length; i++)
        {
            if(_buildingSlots[i].PersonObj != null)
            {
                occupied = true;
            }
        }

        return occupied;
    }

    /// <summary>
    /// True when any slot is free; since Awake sizes _buildingSlots to BuildingPositions.Count, a
    /// full layout returns false.
    /// </summary>
    public bool CheckForSpace()
    {
        for (int i = 0; i < _buildingSlots.Length; i++)
        {
            if (_buildingSlots[i].PersonObj == null)
            {
                return true;
            }
        }

        if(_buildingSlots.Length >= BuildingPositions.Count)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Puts the visitor in the first free slot and returns its stand position. With an Animator,
    /// that slot's trigger goal becomes 0.55 s so the visitor starts animating soon. When every
    /// slot is taken, slot 0 is given to the new visitor.
    /// </summary>
    public Transform GetSpace(ActivePerson visitor,bool hasHoldAnim, bool isSpecial = false)
    {
        AnimObj tempAnim = new AnimObj(visitor.PersonObj.GetComponent<Animator>(), hasHoldAnim, isSpecial);
        for (int i = 0; i < _buildingSlots.Length; i++)
        {
            if (_buildingSlots[i].PersonObj == null)
            {

                _buildingSlots[i] = visitor;

                if(tempAnim.animator)
                {
                    AnimatorArray[i] = tempAnim;
                    animTimerGoalArray[i] = .55f;
                }

                return BuildingPositions[i];
            }
        }

        if (tempAnim.animator)
        {
            AnimatorArray[0] = tempAnim;
        }

        _buildingSlots[0] = visitor;
        return BuildingPositions[0];
    }


    /// <summary>
    /// Destroys the visitor objects and replaces the slot array with empty entries of the same
    /// size.
    /// </summary>
    private void ClearSpaces()
    {
        foreach (ActivePerson tempVal in _buildingSlots)
        {
            if (tempVal.PersonObj)
            {
                Destroy(tempVal.PersonObj);
            }
        }

        _buildingSlots = new ActivePerson[BuildingPositions.Count];
    }
}
