/*
 * Shows a character's active buffs as a grid of icons, each with a seconds countdown, and takes
 * buffs off when their time runs out. AddBuffToUI creates one prefab instance under buffGrid per
 * buff and pairs it with the buff and the current time. Update checks every pair each frame.
 * Expired entries and entries removed with RemoveBuffFromUI both go through RemoveBuff, which also
 * removes the buff from the CharacterData on this GameObject.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuffUI : MonoBehaviour
{
    public GameObject buffGrid;
    public GameObject buffPrefab;
    /// <summary>
    /// Entries stay in the order they were added, and RemoveAt shifts later indexes, so both scans
    /// only note an index and remove after the loop ends.
    /// </summary>
    private List<BuffGridHolder> holders = new List<BuffGridHolder>();
    private CharacterData self;

    void Start()
    {
        self = gameObject.GetComponent<CharacterData>();
    }

    // Update is called once per frame
    void Update()
    {
        if (holders.Count > 0)
        {
            int toRemove = -1;
            for (int i = 0; i < holders.Count; i++)
            {
                BuffGridHolder current = holders[i];
                // Expiry counts from when the entry was added to the UI. For example, an entry
                // added at 100 s with a duration of 15 expires once Time.time reaches 115.
                if (Time.time >= current.timeStarted + current.buff.duration)
                {
                    Debug.Log("Found buff to remove with id : " + i);
                    // Only the last expired index is kept. If two buffs expire in the same frame,
                    // one is removed now and the other on the next frame, since it is still past
                    // its end time.
                    toRemove = i;
                }
                else
                {
                    //Update buffIcon duration
                    current.UpdateDuration();
                }
            }

            if (toRemove >= 0)
            {
                Debug.Log("Buff ran out, remove both gameobject and from list");
                this.RemoveBuff(toRemove);
            }
        }
    }

    public void AddBuffToUI(Buff buff)
    {
        GameObject holder = Instantiate(buffPrefab);
        holder.transform.SetParent(buffGrid.gameObject.transform, false);
        holder.SetActive(true);
        // The constructor fills in the countdown text and the icon straight away, so the new item
        // shows correct values before the next Update.
        BuffGridHolder StoredBuffGridHolder = new BuffGridHolder(holder, buff);
        holders.Add(StoredBuffGridHolder);
    }

    public void RemoveBuffFromUI(Buff buff)
    {
        Debug.Log("RemoveBuffFromUI called with buff : " + buff.buffType);
        if (holders.Count > 0)
        {
            int toRemove = -1;
            for (int i = 0; i < holders.Count; i++)
            {
                // Matching is by buffType, not by instance. If several entries share a type, only
                // the last one is removed on each call.
                if (holders[i].buff.buffType == buff.buffType)
                {
                    toRemove = i;
                }
            }

            if (toRemove >= 0)
            {
                this.RemoveBuff(toRemove);
            }
        }
    }

    internal void RemoveAllFromUI()
    {
        // Only the views and list entries go here; CharacterData.RemoveBuff is not called, so the
        // character keeps its buffs.
        foreach (BuffGridHolder holder in holders)
        {
            Destroy(holder.holder);
        }
        holders.Clear();
    }

    private void RemoveBuff(int idToRemove)
    {
        // Removes the buff from the character before the list entry goes, then refreshes the
        // derived stats if it was one of the character's own buffs; Burn only shows on the
        // enemy's grid, and what ArmorChanger set there stays.
        bool ownBuff = self.GetBuffs().Contains(holders[idToRemove].buff);
        // ownBuff has to be read before this call, because afterwards Contains would no longer
        // find the buff.
        holders[idToRemove].RemoveFromCharacter(self);
        Destroy(holders[idToRemove].holder);
        holders.RemoveAt(idToRemove);

        if (ownBuff)
        {
            self.UpdateData();
        }
    }

    /// <summary>
    /// Ties a grid item to its buff and to the Time.time at which it was shown; all of its text and
    /// icon updates go through the BuffGridItem on that item.
    /// </summary>
    private class BuffGridHolder
    {
        public GameObject holder;
        public Buff buff;
        public float timeStarted;

        public BuffGridHolder(GameObject h, Buff b)
        {
            this.holder = h;
            this.buff = b;
            this.timeStarted = Time.time;
            this.UpdateDuration();
            this.UpdateBuffIcon();
        }

        public void UpdateDuration()
        {
            BuffGridItem bbi = holder.GetComponent<BuffGridItem>();
            // Shows the remaining whole seconds. For example, timeStarted 100, duration 15 and
            // Time.time 107.6 give 7.4, which is shown as "7".
            string durr = Mathf.RoundToInt((timeStarted + buff.duration) - Time.time) + "";
            bbi.SetText(durr);
        }

        public void UpdateBuffIcon()
        {
            BuffGridItem bbi = holder.GetComponent<BuffGridItem>();
            bbi.SetBuffIcon(buff.image);
        }

        public void RemoveFromCharacter(CharacterData character)
        {
            character.RemoveBuff(this.buff);
        }
    }
}
