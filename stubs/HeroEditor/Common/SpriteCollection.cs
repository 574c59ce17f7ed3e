// Stand-in for the HeroEditor kit's sprite collection: the equipment sprites by part, filled by the scene.
using System.Collections.Generic;
using UnityEngine;

namespace HeroEditor.Common
{
    public class SpriteCollection : MonoBehaviour
    {
        public static SpriteCollection Instance;

        public List<SpriteGroupEntry> Armor = new List<SpriteGroupEntry>();
        public List<SpriteGroupEntry> Helmet = new List<SpriteGroupEntry>();
        public List<SpriteGroupEntry> Shield = new List<SpriteGroupEntry>();
        public List<SpriteGroupEntry> Cape = new List<SpriteGroupEntry>();
        public List<SpriteGroupEntry> MeleeWeapon1H = new List<SpriteGroupEntry>();
        public List<SpriteGroupEntry> MeleeWeaponTrail1H = new List<SpriteGroupEntry>();
        public List<SpriteGroupEntry> MeleeWeapon2H = new List<SpriteGroupEntry>();

        protected void Awake()
        {
            Instance = this;
        }
    }
}
