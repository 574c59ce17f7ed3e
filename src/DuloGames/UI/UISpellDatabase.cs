using System;

namespace DuloGames.UI
{
    /// <summary>
    /// Every spell the player owns. In Unity it is an asset, so it outlives scene loads; here a
    /// static instance does the same.
    /// </summary>
    public class UISpellDatabase
    {
        private static UISpellDatabase instance;

        public static UISpellDatabase Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new UISpellDatabase();
                }
                return instance;
            }
        }

        public UISpellInfo[] spells = new UISpellInfo[0];

        /// <summary>
        /// Returns the stored entry itself, so changes made through it are kept; null if missing.
        /// </summary>
        public UISpellInfo GetByID(int ID)
        {
            foreach (UISpellInfo spell in spells)
            {
                if (spell != null && spell.ID == ID)
                {
                    return spell;
                }
            }
            return null;
        }

        public void DeleteAll()
        {
            spells = new UISpellInfo[0];
        }
    }
}
