namespace DalriNo
{
    using System.IO;

    /// <summary>
    /// One score of the online lists: who made it, where and with which weapon.
    /// </summary>
    public class TopScoreEntry
    {
        public TopScoreEntry(string gamertag, int score, int ronda, int level, int arma)
        {
            Gamertag = gamertag;
            Score = score;
            Ronda = ronda;
            Level = level;
            Arma = arma;
        }

        public string Gamertag { get; private set; }
        public int Score { get; private set; }
        public int Ronda { get; private set; }
        public int Level { get; private set; }
        public int Arma { get; private set; }

        /// <summary>
        /// The rank (from 1) that the entry had in the list it was last shown from.
        /// </summary>
        public int RankAtLastPageFill { get; internal set; }

        internal void write(BinaryWriter writer)
        {
            writer.Write(Gamertag);
            writer.Write(Score);
            writer.Write(Ronda);
            writer.Write(Level);
            writer.Write(Arma);
        }

        internal static TopScoreEntry read(BinaryReader reader)
        {
            return new TopScoreEntry(reader.ReadString(), reader.ReadInt32(), reader.ReadInt32(), reader.ReadInt32(), reader.ReadInt32());
        }
    }
}
