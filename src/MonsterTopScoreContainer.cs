using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework.GamerServices;
using MyFirstLibrary;

namespace Sliding_Threes
{
    /// <summary>
    /// The score boards (0 quick play, 1 challenge), each ordered by score, highest first, with at
    /// most maxEntries entries and one entry per gamertag.
    /// </summary>
    public class MonsterTopScoreContainer
    {
        List<TopScoreEntry>[] boards;
        int maxEntries;

        public MonsterTopScoreContainer(int boardCount, int MaxEntries)
        {
            maxEntries = MaxEntries;
            boards = new List<TopScoreEntry>[boardCount];
            for (int i = 0; i < boardCount; i++)
            {
                boards[i] = new List<TopScoreEntry>();
            }
        }

        /// <summary>
        /// Reads what save wrote; a bad file throws.
        /// </summary>
        public MonsterTopScoreContainer(BinaryReader br)
            : this(br.ReadInt32(), br.ReadInt32())
        {
            for (int i = 0; i < boards.Length; i++)
            {
                int count = br.ReadInt32();
                if (count < 0 || count > maxEntries)
                {
                    throw new InvalidDataException("bad score board size");
                }
                for (int j = 0; j < count; j++)
                {
                    boards[i].Add(new TopScoreEntry(br.ReadString(), br.ReadInt32()));
                }
            }
        }

        public void save(BinaryWriter bw)
        {
            lock (boards)
            {
                bw.Write(boards.Length);
                bw.Write(maxEntries);
                foreach (List<TopScoreEntry> board in boards)
                {
                    bw.Write(board.Count);
                    foreach (TopScoreEntry entry in board)
                    {
                        bw.Write(entry.Gamertag);
                        bw.Write(entry.Score);
                    }
                }
            }
        }

        /// <summary>
        /// A better score replaces that gamer's entry and a worse one is ignored; past maxEntries
        /// the lowest drops out. The sync manager takes no part here.
        /// </summary>
        public void addEntry(int board, TopScoreEntry entry, OnlineDataSyncManager syncManager)
        {
            lock (boards)
            {
                List<TopScoreEntry> list = boards[board];
                int old = list.FindIndex(e => e.Gamertag == entry.Gamertag);
                if (old >= 0)
                {
                    if (list[old].Score >= entry.Score)
                    {
                        return;
                    }
                    list.RemoveAt(old);
                }

                int place = list.FindIndex(e => e.Score < entry.Score);
                list.Insert(place < 0 ? list.Count : place, entry);
                if (list.Count > maxEntries)
                {
                    list.RemoveAt(list.Count - 1);
                }
            }
        }

        public int getFullListSize(int board)
        {
            return boards[board].Count;
        }

        public void fillPageFromFullList(int board, int pageIndex, TopScoreEntry[] page)
        {
            fillPage(boards[board], board, pageIndex, page);
        }

        public void fillPageThatContainsGamertagFromFullList(int board, TopScoreEntry[] page, string gamertag)
        {
            int place = boards[board].FindIndex(e => e.Gamertag == gamertag);
            fillPage(boards[board], board, place < 0 ? 0 : place / page.Length, page);
        }

        public int getFilteredListSize(int board, SignedInGamer gamer)
        {
            return filteredList(board, gamer).Count;
        }

        public void fillPageFromFilteredList(int board, int pageIndex, TopScoreEntry[] page, SignedInGamer gamer)
        {
            fillPage(filteredList(board, gamer), board, pageIndex, page);
        }

        /// <summary>
        /// The entries of the gamer and the gamer's friends, in board order.
        /// </summary>
        List<TopScoreEntry> filteredList(int board, SignedInGamer gamer)
        {
            List<string> gamertags = new List<string>();
            gamertags.Add(gamer.Gamertag);
            foreach (Gamer friend in gamer.GetFriends())
            {
                gamertags.Add(friend.Gamertag);
            }
            return boards[board].FindAll(e => gamertags.Contains(e.Gamertag));
        }

        /// <summary>
        /// Slot i gets the entry at place pageIndex * page.Length + i of the list, or null past its
        /// end; each entry's rank is its place on the full board.
        /// </summary>
        void fillPage(List<TopScoreEntry> list, int board, int pageIndex, TopScoreEntry[] page)
        {
            for (int i = 0; i < page.Length; i++)
            {
                int place = pageIndex * page.Length + i;
                page[i] = place < list.Count ? list[place] : null;
                if (page[i] != null)
                {
                    page[i].RankAtLastPageFill = boards[board].IndexOf(page[i]) + 1;
                }
            }
        }
    }
}
