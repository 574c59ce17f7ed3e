// Stand-in for the HeroEditor kit's character: keeps the sprites the character wears (nothing drawn).
using System.Collections.Generic;
using UnityEngine;

namespace Assets.HeroEditor.Common.CharacterScripts
{
    /// <summary>
    /// Each Equip call replaces one part; null takes it off. The members can be read to see what
    /// the character wears.
    /// </summary>
    public class Character : MonoBehaviour
    {
        public Sprite Helmet;
        public List<Sprite> UpperArmor;
        public List<Sprite> LowerArmor;
        public List<Sprite> Gloves;
        public Sprite Weapon;
        public Sprite WeaponTrail;
        public Sprite Shield;
        /// <summary>
        /// Set directly by the game, not through an Equip call.
        /// </summary>
        public Sprite Cape;

        public void ResetEquipment()
        {
            Helmet = Weapon = WeaponTrail = Shield = Cape = null;
            UpperArmor = LowerArmor = Gloves = null;
        }

        public void EquipHelmet(Sprite sprite)
        {
            Helmet = sprite;
        }

        public void EquipUpperArmor(List<Sprite> sprites)
        {
            UpperArmor = Copy(sprites);
        }

        public void EquipLowerArmor(List<Sprite> sprites)
        {
            LowerArmor = Copy(sprites);
        }

        public void EquipGloves(List<Sprite> sprites)
        {
            Gloves = Copy(sprites);
        }

        public void EquipMeleeWeapon(Sprite weapon, Sprite trail)
        {
            Weapon = weapon;
            WeaponTrail = trail;
        }

        public void EquipShield(Sprite sprite)
        {
            Shield = sprite;
        }

        /// <summary>
        /// The kit rebuilds the character's renderers here; the stand-in has none to rebuild.
        /// </summary>
        public void Initialize()
        {
        }

        private static List<Sprite> Copy(List<Sprite> sprites)
        {
            return sprites == null ? null : new List<Sprite>(sprites);
        }
    }
}
