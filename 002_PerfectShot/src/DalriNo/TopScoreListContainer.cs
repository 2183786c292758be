namespace DalriNo
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using Microsoft.Xna.Framework.GamerServices;
    using Microsoft.Xna.Framework.Net;

    /// <summary>
    /// The online score lists, one per game mode, highest score first, with at most one entry per
    /// gamertag (its best). It is saved with the game's data and kept in step with other players
    /// through OnlineDataSyncManager.
    /// </summary>
    public class TopScoreListContainer : IOnlineSyncTarget
    {
        /// <summary>
        /// Entries sent in one transfer record.
        /// </summary>
        const int entriesPerRecord = 20;

        readonly List<TopScoreEntry>[] lists;
        readonly int maxEntries;

        /// <summary>
        /// Entries still to be sent in this round, with the list each belongs to.
        /// </summary>
        readonly LinkedList<KeyValuePair<int, TopScoreEntry>> transferQueue = new LinkedList<KeyValuePair<int, TopScoreEntry>>();

        public TopScoreListContainer(int listCount, int maxEntries)
        {
            this.maxEntries = maxEntries;
            lists = new List<TopScoreEntry>[listCount];
            for (int i = 0; i < listCount; i++)
            {
                lists[i] = new List<TopScoreEntry>();
            }
        }

        /// <summary>
        /// Reads the lists as save wrote them.
        /// </summary>
        public TopScoreListContainer(BinaryReader reader)
            : this(reader.ReadInt32(), reader.ReadInt32())
        {
            foreach (List<TopScoreEntry> list in lists)
            {
                int count = reader.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    list.Add(TopScoreEntry.read(reader));
                }
            }
        }

        public void save(BinaryWriter writer)
        {
            writer.Write(lists.Length);
            writer.Write(maxEntries);
            foreach (List<TopScoreEntry> list in lists)
            {
                writer.Write(list.Count);
                foreach (TopScoreEntry entry in list)
                {
                    entry.write(writer);
                }
            }
        }

        /// <summary>
        /// Adds the entry in its place by score. A gamertag already in the list keeps only its
        /// better score. While the manager is syncing, the new entry is the next one sent.
        /// </summary>
        public void addEntry(int listIndex, TopScoreEntry entry, OnlineDataSyncManager manager)
        {
            if (merge(listIndex, entry) && manager != null && manager.Enabled)
            {
                transferQueue.AddFirst(new KeyValuePair<int, TopScoreEntry>(listIndex, entry));
            }
        }

        /// <summary>
        /// Returns false when the list already holds the gamertag with a score as good.
        /// </summary>
        bool merge(int listIndex, TopScoreEntry entry)
        {
            List<TopScoreEntry> list = lists[listIndex];
            int existing = list.FindIndex(e => e.Gamertag == entry.Gamertag);
            if (existing >= 0)
            {
                if (list[existing].Score >= entry.Score)
                {
                    return false;
                }
                list.RemoveAt(existing);
            }

            // after any equal scores, so an older entry keeps its rank
            int position = list.FindIndex(e => e.Score < entry.Score);
            list.Insert(position < 0 ? list.Count : position, entry);
            if (list.Count > maxEntries)
            {
                list.RemoveAt(maxEntries);
            }
            return true;
        }

        public bool containsEntryForGamertag(int listIndex, string gamertag)
        {
            return lists[listIndex].Exists(e => e.Gamertag == gamertag);
        }

        public int getFullListSize(int listIndex)
        {
            return lists[listIndex].Count;
        }

        /// <summary>
        /// Fills the page with the entries of the given page of the list; slots past its end are
        /// set to null.
        /// </summary>
        public void fillPageFromFullList(int listIndex, int pageIndex, TopScoreEntry[] page)
        {
            fillPage(lists[listIndex], pageIndex, page);
        }

        /// <summary>
        /// Fills the page that holds the gamertag's entry and returns its index; 0 when the
        /// gamertag is not in the list.
        /// </summary>
        public int fillPageThatContainsGamertagFromFullList(int listIndex, TopScoreEntry[] page, string gamertag)
        {
            int position = lists[listIndex].FindIndex(e => e.Gamertag == gamertag);
            int pageIndex = Math.Max(position, 0) / page.Length;
            fillPage(lists[listIndex], pageIndex, page);
            return pageIndex;
        }

        /// <summary>
        /// The number of entries of the gamer and the gamer's friends.
        /// </summary>
        public int getFilteredListSize(int listIndex, SignedInGamer gamer)
        {
            return filter(listIndex, gamer).Count;
        }

        /// <summary>
        /// As fillPageFromFullList, over the entries of the gamer and the gamer's friends; ranks
        /// count among them.
        /// </summary>
        public void fillPageFromFilteredList(int listIndex, int pageIndex, TopScoreEntry[] page, SignedInGamer gamer)
        {
            fillPage(filter(listIndex, gamer), pageIndex, page);
        }

        List<TopScoreEntry> filter(int listIndex, SignedInGamer gamer)
        {
            HashSet<string> gamertags = new HashSet<string> { gamer.Gamertag };
            foreach (FriendGamer friend in gamer.GetFriends())
            {
                gamertags.Add(friend.Gamertag);
            }
            return lists[listIndex].FindAll(e => gamertags.Contains(e.Gamertag));
        }

        static void fillPage(List<TopScoreEntry> list, int pageIndex, TopScoreEntry[] page)
        {
            for (int i = 0; i < page.Length; i++)
            {
                int position = pageIndex * page.Length + i;
                page[i] = position >= 0 && position < list.Count ? list[position] : null;
                if (page[i] != null)
                {
                    page[i].RankAtLastPageFill = position + 1;
                }
            }
        }

        #region IOnlineSyncTarget

        public void startSynchronization()
        {
            transferQueue.Clear();
        }

        public void endSynchronization()
        {
            transferQueue.Clear();
        }

        /// <summary>
        /// Every entry of every list is sent in each round, so players who join later get them all.
        /// </summary>
        public void prepareForSending()
        {
            transferQueue.Clear();
            for (int i = 0; i < lists.Length; i++)
            {
                foreach (TopScoreEntry entry in lists[i])
                {
                    transferQueue.AddLast(new KeyValuePair<int, TopScoreEntry>(i, entry));
                }
            }
        }

        /// <summary>
        /// Writes the next entries still to be sent of one list; false when none are left.
        /// </summary>
        public bool writeTransferRecord(PacketWriter writer)
        {
            if (transferQueue.Count == 0)
            {
                return false;
            }

            int listIndex = transferQueue.First.Value.Key;
            List<TopScoreEntry> record = new List<TopScoreEntry>();
            while (record.Count < entriesPerRecord && transferQueue.Count > 0 && transferQueue.First.Value.Key == listIndex)
            {
                record.Add(transferQueue.First.Value.Value);
                transferQueue.RemoveFirst();
            }

            writer.Write(listIndex);
            writer.Write(record.Count);
            foreach (TopScoreEntry entry in record)
            {
                entry.write(writer);
            }
            return true;
        }

        /// <summary>
        /// Merges a record that another player sent into our lists.
        /// </summary>
        public bool readTransferRecord(PacketReader reader)
        {
            int listIndex = reader.ReadInt32();
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                TopScoreEntry entry = TopScoreEntry.read(reader);
                if (listIndex >= 0 && listIndex < lists.Length)
                {
                    merge(listIndex, entry);
                }
            }
            return true;
        }

        #endregion
    }
}
