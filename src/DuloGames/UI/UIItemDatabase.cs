using System.Collections.Generic;

namespace DuloGames.UI
{
    /// <summary>
    /// Every item the player owns, equipped or in the bag. In Unity it is an asset, so it outlives
    /// scene loads; here a static instance does the same.
    /// </summary>
    public class UIItemDatabase
    {
        private static UIItemDatabase instance;

        public static UIItemDatabase Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new UIItemDatabase();
                }
                return instance;
            }
        }

        public List<UIItemInfo> items = new List<UIItemInfo>();

        /// <summary>
        /// Returns the stored entry itself, so changes made through it are kept; null if missing.
        /// </summary>
        public UIItemInfo GetByID(int ID)
        {
            foreach (UIItemInfo item in items)
            {
                if (item.ID == ID)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Stores the item at a bag position, replacing whatever item was there.
        /// </summary>
        public void Set(int position, UIItemInfo item)
        {
            items.RemoveAll(i => i.Position == position);
            item.Position = position;
            items.Add(item);
        }

        public void Delete(UIItemInfo item)
        {
            items.RemoveAll(i => i.ID == item.ID);
        }

        public void DeleteAll()
        {
            items.Clear();
        }
    }
}
