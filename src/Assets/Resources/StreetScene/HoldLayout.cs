/*
 * Sizes and places the sprite a character holds. Awake fills a table keyed by sprite name with a
 * uniform scale, a position offset and a rotation, and InitLayout applies the matching entry to
 * HeldObj. Sprites missing from the table keep HeldObj's current transform. InitLayout empties the
 * table after its first run, so later calls on the same component only swap the sprite.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class HoldLayout : MonoBehaviour {
    public Image HeldObj;
    
    private List<SizePair> SizePairList;
    /// <summary>
    /// Only a scratch copy: InitLayout reads the current scale and then overwrites all three axes.
    /// </summary>
    private Vector3 _localScale;
    void Awake()
    {
        SizePairList = new List<SizePair>();
        SizePairList.Add(new SizePair("ItemArt_TennisBall", .05f,Vector3.zero,Vector3.zero));
        SizePairList.Add(new SizePair("ItemArt_BallBaseball", .05f, Vector3.zero, Vector3.zero));
        SizePairList.Add(new SizePair("ItemArt_BallPlastic", .06f, Vector3.zero, Vector3.zero));
        SizePairList.Add(new SizePair("ItemArt_Chalk", .06f, Vector3.zero, Vector3.zero));
        SizePairList.Add(new SizePair("ItemArt_ChalkWhite", .06f, Vector3.zero, Vector3.zero));
        // Rotations are Euler angles; the cassette ends up turned 90 degrees about z.
        SizePairList.Add(new SizePair("ItemArt_Cassette", .07f, Vector3.zero, new Vector3(0.0f,0.0f,90.0f)));
        SizePairList.Add(new SizePair("ItemArt_RedRose", .08f, Vector3.zero, new Vector3(0.0f, 0.0f, 45.0f)));
        SizePairList.Add(new SizePair("ItemArt_BlackRose", .08f, Vector3.zero, new Vector3(0.0f, 0.0f, 45.0f)));
        SizePairList.Add(new SizePair("ItemArt_Ramen", .06f, Vector3.zero, Vector3.zero));
        SizePairList.Add(new SizePair("ItemArt_NYMug", .05f, Vector3.zero, Vector3.zero));
        SizePairList.Add(new SizePair("ItemArt_NYMug_LoveCats", .05f, Vector3.zero, Vector3.zero));
        SizePairList.Add(new SizePair("ItemArt_FcatsMug", .05f, Vector3.zero, Vector3.zero));
        SizePairList.Add(new SizePair("ProvisionArt_Cookie", .05f, Vector3.zero, Vector3.zero));
        SizePairList.Add(new SizePair("ProvisionArt_EpicBurger", .09f, Vector3.zero, Vector3.zero));
        SizePairList.Add(new SizePair("ProvisionArt_FidgetSpinner", .05f, Vector3.zero, Vector3.zero));
        // Example: the balloons get scale 0.18 on every axis and move by (3, 6, 0) from HeldObj's
        // current local position.
        SizePairList.Add(new SizePair("ProvisionArt_Balloons", .18f, new Vector3(3.0f, 6.0f, 0.0f), Vector3.zero));
        SizePairList.Add(new SizePair("ProvisionArt_Gun", .07f, new Vector3(1.0f, -0.25f, 0.0f), Vector3.zero));
        SizePairList.Add(new SizePair("ProvisionArt_Chain", .07f, new Vector3(0.0f, -.6f, 0.0f), Vector3.zero));
        SizePairList.Add(new SizePair("ProvisionArt_PocketWatch", .07f, new Vector3(0.0f, -1f, 0.0f), Vector3.zero));
        SizePairList.Add(new SizePair("ProvisionArt_Pennant", .07f, new Vector3(1.2f, 1.2f, 0.0f), Vector3.zero));
        SizePairList.Add(new SizePair("ProvisionArt_Pinwheel", .07f, new Vector3(1.0f, 1.0f, 0.0f), Vector3.zero));
        SizePairList.Add(new SizePair("ItemArt_Purse", .08f, new Vector3(0.0f, -2.0f, 0.0f), Vector3.zero));
        SizePairList.Add(new SizePair("ItemArt_PurseBrown", .08f, new Vector3(0.0f, -2.0f, 0.0f), Vector3.zero));
        SizePairList.Add(new SizePair("ItemArt_PurseBlack", .08f, new Vector3(0.0f, -2.0f, 0.0f), Vector3.zero));
        SizePairList.Add(new SizePair("ItemArt_PurseCoach", .08f, new Vector3(0.0f, -2.0f, 0.0f), Vector3.zero));




    }


    public void InitLayout(Sprite sp)
    {
        this.HeldObj.sprite = sp;
        for(int i = 0; i < SizePairList.Count; i++)
        {
            if(sp.name == SizePairList[i].SpriteName)
            {
                _localScale = this.HeldObj.transform.localScale;
                _localScale.x = SizePairList[i].SpriteScale;
                _localScale.y = SizePairList[i].SpriteScale;
                _localScale.z = SizePairList[i].SpriteScale;
                this.HeldObj.transform.localScale = _localScale;
                // The offset is added, not assigned, so it builds on whatever local position
                // HeldObj already has.
                this.HeldObj.transform.localPosition += SizePairList[i].SpritePositionMod;
                // eulerAngles sets world rotation, so an entry with zero rotation also clears any
                // rotation HeldObj had.
                this.HeldObj.transform.eulerAngles = SizePairList[i].SpriteRotationMod;
            }

        }
        // Once the table is cleared, the loop above finds nothing on any later call.
        SizePairList.Clear();
    }


    /// <summary>
    /// One row of the layout table: sprite name, uniform scale, local position offset and world
    /// Euler rotation.
    /// </summary>
    public class SizePair
    { 
        public string SpriteName;
        public float SpriteScale;
        public Vector3 SpritePositionMod;
        public Vector3 SpriteRotationMod;
        public SizePair(string spriteName, float spriteScale, Vector3 positionMod, Vector3 rotationMod)
        {
            this.SpriteName = spriteName;
            this.SpriteScale = spriteScale;
            this.SpritePositionMod = positionMod;
            this.SpriteRotationMod = rotationMod;
        }
    }

}
