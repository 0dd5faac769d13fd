namespace MyFirstLibrary
{
    /// <summary>
    /// One score on a board; RankAtLastPageFill is its 1-based place when a page was last filled.
    /// </summary>
    public class TopScoreEntry
    {
        public string Gamertag;
        public int Score;
        public int RankAtLastPageFill;

        public TopScoreEntry(string gamertag, int score)
        {
            Gamertag = gamertag;
            Score = score;
        }
    }
}
