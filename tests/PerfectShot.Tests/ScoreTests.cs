/*
 * Checks the score and save code at two levels. Direct tests exercise TopScoreListContainer's
 * ranking, paging and friend filtering, the record-by-record merge of one container into another
 * through packets, OnlineDataSyncManager's start and stop, and a save and load round trip.
 * Scenario tests run the whole game under GameDriver.Play, as iterators that yield screens to wait
 * for and Func<bool> conditions, and drive the menus with keys. Most of them share the static
 * state in ParametrosJuego and the save file under PERFECTSHOT_SAVE_DIR. The helpers at the end
 * set that state to known values (Reset, SetSaved) and check it (AssertSaved).
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using DalriNo;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Xunit;

namespace PerfectShot.Tests
{
    /// <summary>
    /// List index 0 holds the NORMAL mode and index 1 the PERFECTSHOT mode, as the game-over
    /// scenario shows.
    /// </summary>
    public class ScoreTests
    {
        #region the containers' list rules, the packet merge and the sync manager (no game)

        /// <summary>
        /// Only the gamertag and score vary between entries; the last three constructor arguments
        /// are the same for every entry these tests make.
        /// </summary>
        static TopScoreEntry Entry(string gamertag, int score)
        {
            return new TopScoreEntry(gamertag, score, 2, 1, 0);
        }

        /// <summary>
        /// Reads a whole list as "gamertag:score" strings in list order by filling page 0 with an
        /// array as long as the list.
        /// </summary>
        static List<string> List(TopScoreListContainer scores, int listIndex)
        {
            // The array length is at least 1, so an empty list still gets a valid page. For
            // example, size 0 gives one slot, it stays null and is dropped, and the result is
            // empty.
            TopScoreEntry[] all = new TopScoreEntry[Math.Max(scores.getFullListSize(listIndex), 1)];
            scores.fillPageFromFullList(listIndex, 0, all);
            return all.Where(e => e != null).Select(e => e.Gamertag + ":" + e.Score).ToList();
        }

        [Fact]
        public void AListKeepsTheBestScoreOfEachGamertagHighestFirstUpToItsCap()
        {
            // A container of two lists, each capped at four entries, which is the cap the checks
            // below run into.
            TopScoreListContainer scores = new TopScoreListContainer(2, 4);
            scores.addEntry(0, Entry("A", 300), null);
            scores.addEntry(0, Entry("B", 500), null);
            // C ties A at 300 and, added later, ranks after A.
            scores.addEntry(0, Entry("C", 300), null);
            // a tie goes after the older entry
            Assert.Equal(new[] { "B:500", "A:300", "C:300" }, List(scores, 0));

            // a gamertag keeps only its better score
            scores.addEntry(0, Entry("A", 100), null);
            // A's lower 100 is ignored, while C's 600 replaces its 300 and moves C to the top.
            scores.addEntry(0, Entry("C", 600), null);
            Assert.Equal(new[] { "C:600", "B:500", "A:300" }, List(scores, 0));

            // at the cap the lowest falls off, and a score below them all stays out
            scores.addEntry(0, Entry("D", 400), null);
            // Before D the list is C600, B500, A300. D400 makes four entries; E700 makes five, so
            // the lowest, A300, is dropped.
            scores.addEntry(0, Entry("E", 700), null);
            // F50 would be fifth and is below every kept score, so it never enters.
            scores.addEntry(0, Entry("F", 50), null);
            Assert.Equal(new[] { "E:700", "C:600", "B:500", "D:400" }, List(scores, 0));
            Assert.False(scores.containsEntryForGamertag(0, "A"));
            Assert.False(scores.containsEntryForGamertag(0, "F"));

            // the lists of the two modes are apart
            Assert.Equal(0, scores.getFullListSize(1));
        }

        [Fact]
        public void PagesOfTenCarryRanksAndFindAGamertagAndTheGamersFriends()
        {
            // A cap of 5000 is far above the 25 entries, so nothing is dropped here.
            TopScoreListContainer scores = new TopScoreListContainer(2, 5000);
            for (int i = 1; i <= 25; i++)
            {
                // Scores fall by 100 as i rises, so the i-th entry added has rank i. "Pal" has
                // 9700 at rank 3 and "Tag" has 8300 at rank 17.
                scores.addEntry(0, Entry(i == 17 ? "Tag" : i == 3 ? "Pal" : "P" + i, 10000 - i * 100), null);
            }
            TopScoreEntry[] page = new TopScoreEntry[10];

            // Page 1 of a ten-slot page holds ranks 11 to 20; ranks count from 1.
            scores.fillPageFromFullList(0, 1, page);
            Assert.Equal(Enumerable.Range(11, 10), page.Select(e => e.RankAtLastPageFill));
            Assert.Equal("P11", page[0].Gamertag);
            // The last page has only ranks 21 to 25. The filled page leaves the remaining five
            // slots null instead of keeping page 1's entries.
            scores.fillPageFromFullList(0, 2, page);
            Assert.Equal(new[] { 21, 22, 23, 24, 25 }, page.Take(5).Select(e => e.RankAtLastPageFill));
            Assert.All(page.Skip(5), Assert.Null);

            Assert.True(scores.containsEntryForGamertag(0, "Tag"));
            Assert.False(scores.containsEntryForGamertag(1, "Tag"));
            // Rank 17 lies in 11 to 20, so the page filled and returned is index 1.
            Assert.Equal(1, scores.fillPageThatContainsGamertagFromFullList(0, page, "Tag"));
            Assert.Equal(17, page.Single(e => e.Gamertag == "Tag").RankAtLastPageFill);

            SignedInGamer gamer = new SignedInGamer("Tag", true);
            gamer.GetFriends().Add(new FriendGamer("Pal"));
            gamer.GetFriends().Add(new FriendGamer("Nobody"));
            // "Nobody" has no entry, so the filtered list is the gamer plus the friends that have
            // scores: Pal and Tag.
            Assert.Equal(2, scores.getFilteredListSize(0, gamer));
            scores.fillPageFromFilteredList(0, 0, page, gamer);
            Assert.Equal(new[] { "Pal", "Tag" }, page.Take(2).Select(e => e.Gamertag));
            // Ranks in a filtered page count within that filtered list (1 and 2), not the full
            // ranks 3 and 17.
            Assert.Equal(new[] { 1, 2 }, page.Take(2).Select(e => e.RankAtLastPageFill));
            Assert.All(page.Skip(2), Assert.Null);
        }

        [Fact]
        public void RecordsOneContainerWritesAreMergedRankedAndUnduplicatedByAnotherThatReadsThem()
        {
            // The sender holds S1 to S25 with 1001 to 1025, three gamertags that the receiver also
            // holds, and one entry in list 1.
            TopScoreListContainer sender = new TopScoreListContainer(2, 5000);
            for (int i = 1; i <= 25; i++)
            {
                sender.addEntry(0, Entry("S" + i, 1000 + i), null);
            }
            sender.addEntry(0, Entry("Same", 555), null);
            sender.addEntry(0, Entry("Better", 900), null);
            sender.addEntry(0, Entry("Worse", 10), null);
            sender.addEntry(1, Entry("Mode2", 42), null);

            TopScoreListContainer receiver = new TopScoreListContainer(2, 5000);
            // The receiver holds Same at the same score, Better lower and Worse higher than the
            // sender, and Mine only here. After the merge each gamertag appears once, with the
            // higher of the two scores.
            receiver.addEntry(0, Entry("Same", 555), null);
            receiver.addEntry(0, Entry("Better", 100), null);
            receiver.addEntry(0, Entry("Worse", 800), null);
            receiver.addEntry(0, Entry("Mine", 2000), null);

            // One writer and one reader carry every record. Each record is moved through a
            // MemoryStream, as a packet would be, before the receiver reads it.
            PacketWriter writer = new PacketWriter();
            PacketReader reader = new PacketReader();
            // prepareForSending comes before the write loop, and writeTransferRecord returns false
            // once the round has no more records.
            sender.prepareForSending();
            int records = 0;
            while (sender.writeTransferRecord(writer))
            {
                records++;
                // The reader stream is emptied before each copy and rewound after it, so each read
                // sees only the current record.
                reader.BaseStream.SetLength(0);
                ((MemoryStream)writer.BaseStream).WriteTo(reader.BaseStream);
                reader.BaseStream.Position = 0;
                // The writer stream is cleared after each copy so the next record is written into
                // an empty stream.
                writer.BaseStream.SetLength(0);
                Assert.True(receiver.readTransferRecord(reader));
                // The read must consume the record exactly, leaving no unread bytes.
                Assert.Equal(reader.BaseStream.Length, reader.BaseStream.Position);
            }
            Assert.True(records > 1, "a round is split into several records");

            List<string> list = List(receiver, 0);
            // 29 entries: 25 S entries, Same, Better, Worse and Mine, with no gamertag twice.
            Assert.Equal(29, list.Count);
            Assert.Equal("Mine:2000", list[0]);
            Assert.Equal("S25:1025", list[1]);
            // The order is Mine, S25 down to S1 at indexes 1 to 25, then Better 900 (raised from
            // 100), Worse 800 (the receiver's higher score) and Same 555 once.
            Assert.Equal(new[] { "S1:1001", "Better:900", "Worse:800", "Same:555" }, list.Skip(25));
            // List 1's entry travels in the same records and lands only in list 1.
            Assert.Equal(new[] { "Mode2:42" }, List(receiver, 1));
        }

        [Fact]
        public void TheSyncManagerStopsOnItsNextUpdateOrAtOnceAndThenCallsTheAfterStopDelegate()
        {
            OnlineDataSyncManager manager = new OnlineDataSyncManager(1, null);
            SignedInGamer gamer = new SignedInGamer("Tag", true);
            TopScoreListContainer scores = new TopScoreListContainer(2, 5000);
            int called = 0;
            // Each Update is given six seconds of both total and elapsed game time.
            GameTime frame = new GameTime(TimeSpan.FromSeconds(6), TimeSpan.FromSeconds(6));

            manager.start(gamer, scores);
            Assert.True(manager.Enabled);
            // Unlike the other tests, this entry is added with the manager passed in.
            scores.addEntry(0, Entry("Tag", 10), manager);
            manager.Update(frame);
            // A stop with false is deferred: the manager reports stopping and stays enabled, and
            // the delegate runs only on the next Update.
            manager.stop(() => called++, false);
            Assert.True(manager.isStopping());
            Assert.True(manager.Enabled);
            Assert.Equal(0, called);
            manager.Update(frame);
            Assert.False(manager.isStopping());
            Assert.False(manager.Enabled);
            Assert.Equal(1, called);

            manager.start(gamer, scores);
            // A stop with true ends at once and calls the delegate before returning.
            manager.stop(() => called++, true);
            Assert.False(manager.isStopping());
            Assert.False(manager.Enabled);
            Assert.Equal(2, called);

            // stopping a manager that is not syncing just calls the delegate, and it can start again
            manager.stop(() => called++, false);
            Assert.Equal(3, called);
            Assert.False(manager.isStopping());
            manager.start(gamer, scores);
            Assert.True(manager.Enabled);
            // A null delegate is accepted when stopping.
            manager.stop(null, true);
        }

        [Fact]
        public void SavedGameDataIsReadBackAsItWasSaved()
        {
            // Saving and loading overwrite ParametrosJuego's statics, so they are snapshotted here
            // and put back in finally even if an assertion fails.
            object[] kept = Keep();
            try
            {
                SetSaved();
                MemoryStream saved = new MemoryStream();
                // The data is saved to a memory stream; its bytes are then copied into a fresh
                // stream for the load.
                Game1.salvaDatosJuego(saved);

                // Reset puts different values in place, so the assertions can only pass if the
                // load wrote them back.
                Reset();
                // The load runs as gamertag "Guest". armasBloqueadas is expected to come back as
                // Guest's saved unlocks {0, 0, 1, 1} instead of Reset's {0, 1, 1, 1}.
                ParametrosJuego.NombreGamertagJugador = "Guest";
                Game1.LeerDatosJuego(new MemoryStream(saved.ToArray()));
                AssertSaved();
            }
            finally
            {
                Restore(kept);
            }
        }

        #endregion

        #region game over and the score board

        [Fact]
        public void GameOverStoresTheScoreInTheLocalTableOfItsModeAndOnlineWhenShared()
        {
            GameDriver.Play(GameOver, 150);
        }

        static IEnumerable<object> GameOver(GameDriver game)
        {
            Guide.IsTrialMode = false;
            // A signed-in gamer "Tag" is set, and the game stores scores under that name.
            Gamer.SignedInGamers[PlayerIndex.One] = new SignedInGamer("Tag", true);
            // Ten local entries, L10 down to L1, with scores 10000 down to 1000, fill the NORMAL
            // table.
            for (int i = 10; i >= 1; i--)
            {
                ParametrosJuego.ScoreLocal.Add(Local("L" + i, i * 1000, 0));
            }
            foreach (object step in Range.ToMainMenu(game)) yield return step;
            foreach (object step in PlayToGameOver(game, "NORMAL", 5500)) yield return step;

            Assert.True(File.Exists(SaveFile));
            // 5500 is inserted between 6000 and 5000, and the table stays at ten entries, so 1000
            // is dropped. The new entry sits at index 5.
            Assert.Equal(new[] { 10000, 9000, 8000, 7000, 6000, 5500, 5000, 4000, 3000, 2000 }, ParametrosJuego.ScoreLocal.Select(d => d.puntuacion));
            Assert.Equal("Tag", ParametrosJuego.ScoreLocal[5].nombre);
            Assert.Empty(ParametrosJuego.ScoreLocalPerfecShot);
            // Sharing is on, so the score also goes into the online container's NORMAL list, and
            // only there.
            Assert.Equal(new[] { "Tag:5500" }, List(ParametrosJuego.mScores, 0));
            Assert.Empty(List(ParametrosJuego.mScores, 1));

            // the other mode's tables; a gamer who does not share keeps the score local
            ParametrosJuego.compartirPuntuaciones = false;
            // The PERFECTSHOT game adds only to that mode's local table; the NORMAL table keeps
            // its ten entries.
            foreach (object step in PlayToGameOver(game, "PERFECTSHOT", 3000)) yield return step;
            Assert.Equal(new[] { "Tag" }, ParametrosJuego.ScoreLocalPerfecShot.Select(d => d.nombre + ""));
            Assert.Equal(3000, ParametrosJuego.ScoreLocalPerfecShot[0].puntuacion);
            Assert.Equal(10, ParametrosJuego.ScoreLocal.Count);
            Assert.Empty(List(ParametrosJuego.mScores, 1));
        }

        [Fact]
        public void TheScoreBoardShowsLocalWorldInPagesWithTheGamersPageOnXAndFriends()
        {
            GameDriver.Play(ScoreBoard);
        }

        static IEnumerable<object> ScoreBoard(GameDriver game)
        {
            Guide.IsTrialMode = false;
            SignedInGamer gamer = new SignedInGamer("Tag", true);
            gamer.GetFriends().Add(new FriendGamer("Pal"));
            gamer.GetFriends().Add(new FriendGamer("Bud"));
            Gamer.SignedInGamers[PlayerIndex.One] = gamer;
            // The online container is replaced with a fresh one so the board shows only the
            // entries below.
            ParametrosJuego.mScores = new TopScoreListContainer(2, 5000);
            for (int i = 1; i <= 26; i++)
            {
                // 26 NORMAL entries with scores falling by 100, so Pal is rank 3, Tag rank 17 and
                // Bud rank 22.
                ParametrosJuego.mScores.addEntry(0, Entry(i == 3 ? "Pal" : i == 17 ? "Tag" : i == 22 ? "Bud" : "P" + i, 10000 - i * 100), null);
            }
            ParametrosJuego.mScores.addEntry(1, Entry("P1", 40), null);
            ParametrosJuego.mScores.addEntry(1, Entry("Tag", 30), null);
            ParametrosJuego.ScoreLocal.Add(Local("Tag", 500, 0));
            ParametrosJuego.ScoreLocalPerfecShot.Add(Local("Tag", 300, 3));
            foreach (object step in Range.ToMainMenu(game)) yield return step;
            foreach (object step in Open<MenuScoreBoart>(game, "Score Board")) yield return step;
            MenuScoreBoart board = game.Screen<MenuScoreBoart>();
            // The board's page array is read afresh on each call, so a check sees the page as it
            // stands after the last key; null slots are left out of the ranks.
            Func<TopScoreEntry[]> page = () => Range.Get<TopScoreEntry[]>(board, "page");
            Func<IEnumerable<int>> ranks = () => page().Where(e => e != null).Select(e => e.RankAtLastPageFill);
            Assert.Equal(TipoTabla.local, Range.Get<TipoTabla>(board, "tipoTabla"));

            // World: pages of ten, Down and Up turn them
            foreach (object step in Press(game, Keys.E)) yield return step;
            Assert.Equal(TipoTabla.World, Range.Get<TipoTabla>(board, "tipoTabla"));
            // With 26 entries in pages of ten, the pages are 0 to 2, and this value is 2.
            Assert.Equal(2, Range.Get<int>(board, "size"));
            Assert.Equal(Enumerable.Range(1, 10), ranks());
            Assert.Equal("P1", page()[0].Gamertag);
            foreach (object step in Press(game, Keys.Down)) yield return step;
            Assert.Equal(Enumerable.Range(11, 10), ranks());
            // The first Down reaches page 2, with ranks 21 to 26; the second leaves pageIndex at
            // 2.
            foreach (object step in Press(game, Keys.Down, Keys.Down)) yield return step;
            Assert.Equal(2, Range.Get<int>(board, "pageIndex"));
            Assert.Equal(Enumerable.Range(21, 6), ranks());
            foreach (object step in Press(game, Keys.Up, Keys.Up)) yield return step;
            Assert.Equal(0, Range.Get<int>(board, "pageIndex"));

            // X: the gamer's own page
            foreach (object step in Press(game, Keys.X)) yield return step;
            // Rank 17 falls in 11 to 20, so X moves to page 1.
            Assert.Equal(1, Range.Get<int>(board, "pageIndex"));
            Assert.Equal(17, page().Single(e => e.Gamertag == "Tag").RankAtLastPageFill);

            // Friends: the gamer and their friends only
            foreach (object step in Press(game, Keys.E)) yield return step;
            Assert.Equal(TipoTabla.Friends, Range.Get<TipoTabla>(board, "tipoTabla"));
            // Only Pal, Tag and Bud have entries among the gamer and friends, listed by score.
            Assert.Equal(new[] { "Pal", "Tag", "Bud" }, page().Where(e => e != null).Select(e => e.Gamertag));

            // Y: the Perfect shot lists
            foreach (object step in Press(game, Keys.Y)) yield return step;
            // Y switches to list 1 while the Friends table stays, and only Tag has an entry there.
            Assert.Equal(new[] { "Tag" }, page().Where(e => e != null).Select(e => e.Gamertag));
            foreach (object step in Press(game, Keys.Q)) yield return step;
            // Q steps back to World, which shows both entries of list 1.
            Assert.Equal(new[] { "P1", "Tag" }, page().Where(e => e != null).Select(e => e.Gamertag));
            foreach (object step in Press(game, Keys.Q)) yield return step;
            // A second Q steps back to the local table.
            Assert.Equal(TipoTabla.local, Range.Get<TipoTabla>(board, "tipoTabla"));
        }

        #endregion

        #region saving and loading

        [Fact]
        public void TheFirstModePickLoadsTheSaveAndLeavingOptionsOrTheScoreBoardSaves()
        {
            GameDriver.Play(FirstPickLoads);
        }

        static IEnumerable<object> FirstPickLoads(GameDriver game)
        {
            Guide.IsTrialMode = false;
            SetSaved();
            // The save file is written before the game reads it: its folder is created, then the
            // data of SetSaved is saved there, and Reset clears memory, so only a load can bring
            // the values back.
            Directory.CreateDirectory(Path.GetDirectoryName(SaveFile));
            Game1.salvaDatosJuego(File.Create(SaveFile));
            Reset();

            foreach (object step in Range.ToMainMenu(game)) yield return step;
            foreach (object step in PickMode(game, "NORMAL")) yield return step;
            // Picking a mode for the first time loaded the file.
            AssertSaved();

            // a later pick does not load again
            foreach (object step in Go<MenuModoJuego>(game, Keys.Back)) yield return step;
            foreach (object step in Open<MenuSelecArma>(game, "NORMAL")) yield return step;
            // After a second pick both lists still have the two saved entries.
            Assert.Equal(2, ParametrosJuego.ScoreLocal.Count);
            Assert.Equal(2, ParametrosJuego.armasDesbloqueadasJugadores.Count);

            foreach (object step in Go<MenuModoJuego>(game, Keys.Back)) yield return step;
            foreach (object step in Go<MenuJuego>(game, Keys.Back)) yield return step;

            // leaving Options saves
            File.Delete(SaveFile);
            foreach (object step in Open<MenuOptions>(game, "Options")) yield return step;
            foreach (object step in Highlight(game, "invert axis")) yield return step;
            foreach (object step in Press(game, Keys.Right)) yield return step;
            // Invert axis was true after the load, and Right turns it off.
            Assert.False(ParametrosJuego.movimientoInvertido);
            foreach (object step in Go<MenuJuego>(game, Keys.Back)) yield return step;
            Assert.True(File.Exists(SaveFile));

            // leaving the score board saves
            File.Delete(SaveFile);
            // The volume is changed directly, and reading the file back shows that leaving the
            // score board saved it.
            ParametrosJuego.volumenSonido = 7;
            foreach (object step in Open<MenuScoreBoart>(game, "Score Board")) yield return step;
            foreach (object step in Go<MenuJuego>(game, Keys.Back)) yield return step;

            Reset();
            ParametrosJuego.NombreGamertagJugador = "Guest";
            Game1.LeerDatosJuego(File.OpenRead(SaveFile));
            Assert.Equal(7, ParametrosJuego.volumenSonido);
            Assert.False(ParametrosJuego.movimientoInvertido);
            // The two values the steps above changed are set back to SetSaved's, so AssertSaved
            // checks the rest of the file is as saved.
            ParametrosJuego.volumenSonido = 2;
            ParametrosJuego.movimientoInvertido = true;
            AssertSaved();
        }

        [Fact]
        public void InTheTrialLeavingOptionsOrTheScoreBoardOrAGameSavesNothing()
        {
            // This scenario does not clear Guide.IsTrialMode, unlike the others here.
            GameDriver.Play(TrialSavesNothing, 150);
        }

        static IEnumerable<object> TrialSavesNothing(GameDriver game)
        {
            foreach (object step in Range.ToMainMenu(game)) yield return step;
            foreach (object step in Open<MenuOptions>(game, "Options")) yield return step;
            foreach (object step in Highlight(game, "invert axis")) yield return step;
            foreach (object step in Go<MenuJuego>(game, Keys.Right, Keys.Back)) yield return step;
            foreach (object step in Open<MenuScoreBoart>(game, "Score Board")) yield return step;
            foreach (object step in Go<MenuJuego>(game, Keys.Back)) yield return step;
            foreach (object step in PlayToGameOver(game, "NORMAL", 5500)) yield return step;

            // The Options change took effect in memory, yet the save folder is missing or empty
            // after Options, the score board and a game.
            Assert.True(ParametrosJuego.movimientoInvertido);
            Assert.False(Directory.Exists(Path.GetDirectoryName(SaveFile)) && Directory.EnumerateFileSystemEntries(Path.GetDirectoryName(SaveFile)).Any());
        }

        [Fact]
        public void SavingFromOptionsOrTheScoreBoardBeforeAnyModePickWorksAndIsLoadedByTheFirstPick()
        {
            GameDriver.Play(SaveBeforePick);
        }

        static IEnumerable<object> SaveBeforePick(GameDriver game)
        {
            Guide.IsTrialMode = false;
            foreach (object step in Range.ToMainMenu(game)) yield return step;
            foreach (object step in Open<MenuOptions>(game, "Options")) yield return step;
            foreach (object step in Highlight(game, "invert axis")) yield return step;
            foreach (object step in Go<MenuJuego>(game, Keys.Right, Keys.Back)) yield return step;
            // No mode has been picked, so the online container is still null when Options saves,
            // and the save still writes the file.
            Assert.Null(ParametrosJuego.mScores);
            Assert.True(File.Exists(SaveFile));

            File.Delete(SaveFile);
            foreach (object step in Open<MenuScoreBoart>(game, "Score Board")) yield return step;
            foreach (object step in Go<MenuJuego>(game, Keys.Back)) yield return step;
            Assert.True(File.Exists(SaveFile));

            // Invert axis is cleared in memory so that its return to true shows the first pick
            // loaded the file.
            ParametrosJuego.movimientoInvertido = false;
            foreach (object step in PickMode(game, "NORMAL")) yield return step;
            Assert.True(ParametrosJuego.movimientoInvertido);
            // The container created on load has both lists empty, since none existed when the file
            // was saved.
            Assert.Equal(0, ParametrosJuego.mScores.getFullListSize(0));
            Assert.Equal(0, ParametrosJuego.mScores.getFullListSize(1));
        }

        #endregion

        #region the sync manager in the game

        [Fact]
        public void TheSyncRunsForASignedInLiveGamerWhoSharesOutsideTheTrialOnly()
        {
            GameDriver.Play(Sync);
        }

        static IEnumerable<object> Sync(GameDriver game)
        {
            SignedInGamer gamer = new SignedInGamer("Tag", true);
            Gamer.SignedInGamers[PlayerIndex.One] = gamer;
            // The same manager object is checked throughout, so each step shows how a pick or
            // leaving Options changes that one instance.
            OnlineDataSyncManager manager = ParametrosJuego.mSyncManager;

            // the trial does not sync
            foreach (object step in Range.ToMainMenu(game)) yield return step;
            foreach (object step in PickMode(game, "NORMAL")) yield return step;
            Assert.False(manager.Enabled);

            Guide.IsTrialMode = false;
            foreach (object step in PickAgain(game)) yield return step;
            Assert.True(manager.Enabled);

            // losing the right stops it
            gamer.Privileges.AllowOnlineSessions = false;
            foreach (object step in PickAgain(game)) yield return step;
            // The stop may be deferred, so the wait lasts until the manager is neither enabled nor
            // stopping.
            yield return (Func<bool>)(() => !manager.Enabled && !manager.isStopping());
            gamer.Privileges.AllowOnlineSessions = true;
            foreach (object step in PickAgain(game)) yield return step;
            Assert.True(manager.Enabled);

            // another LIVE profile: the sync starts again, for that profile
            object session = Range.Get<object>(manager, "session");
            Gamer.SignedInGamers[PlayerIndex.One] = new SignedInGamer("Other", true);
            foreach (object step in PickAgain(game)) yield return step;
            Assert.True(manager.Enabled);
            Assert.NotSame(session, Range.Get<object>(manager, "session"));

            // turning sharing off in Options stops it
            foreach (object step in Go<MenuModoJuego>(game, Keys.Back)) yield return step;
            foreach (object step in Go<MenuJuego>(game, Keys.Back)) yield return step;
            foreach (object step in Open<MenuOptions>(game, "Options")) yield return step;
            foreach (object step in Highlight(game, "P2P scores")) yield return step;
            foreach (object step in Press(game, Keys.Right)) yield return step;
            Assert.False(ParametrosJuego.compartirPuntuaciones);
            // Turning sharing off leaves the sync running until Options is left, which stops it at
            // once.
            Assert.True(manager.Enabled);
            foreach (object step in Go<MenuJuego>(game, Keys.Back)) yield return step;
            Assert.False(manager.Enabled);
            Assert.False(manager.isStopping());

            // and with sharing off a pick does not start it, by this or another LIVE profile
            foreach (object step in PickMode(game, "NORMAL")) yield return step;
            Assert.False(manager.Enabled);
            Gamer.SignedInGamers[PlayerIndex.One] = new SignedInGamer("Third", true);
            foreach (object step in PickAgain(game)) yield return step;
            Assert.False(manager.Enabled);
        }

        #endregion

        #region helpers

        static string SaveFile
        {
            // The save path is the PERFECTSHOT_SAVE_DIR directory, then archivoDatos used as both
            // folder and file name. Path.Combine throws if the variable is unset.
            get { return Path.Combine(Environment.GetEnvironmentVariable("PERFECTSHOT_SAVE_DIR"), ParametrosJuego.archivoDatos, ParametrosJuego.archivoDatos); }
        }

        static ArmasDesbloqueadas Weapons(string name, int a1, int a2, int a3, int a4)
        {
            return new ArmasDesbloqueadas { nombreJugador = name, arma1 = a1, arma2 = a2, arma3 = a3, arma4 = a4 };
        }

        static datoTablaLocal Local(string name, int score, int weapon)
        {
            return new datoTablaLocal { nombre = name, puntuacion = score, ronda = 2, level = 1, arma = weapon };
        }

        /// <summary>
        /// Only public static fields that are neither const nor readonly are taken, since only
        /// those can be set back. Keep and Restore rely on this one array for the same order.
        /// </summary>
        static readonly FieldInfo[] Statics = typeof(ParametrosJuego).GetFields(BindingFlags.Static | BindingFlags.Public).Where(f => !f.IsLiteral && !f.IsInitOnly).ToArray();

        static object[] Keep()
        {
            return Statics.Select(f => f.GetValue(null)).ToArray();
        }

        static void Restore(object[] kept)
        {
            for (int i = 0; i < Statics.Length; i++)
            {
                Statics[i].SetValue(null, kept[i]);
            }
        }

        /// <summary>
        /// The game data as a fresh start has it.
        /// </summary>
        static void Reset()
        {
            ParametrosJuego.volumenSonido = 5;
            ParametrosJuego.compartirPuntuaciones = true;
            ParametrosJuego.movimientoInvertido = false;
            ParametrosJuego.armasDesbloqueadasJugadores = new List<ArmasDesbloqueadas>();
            ParametrosJuego.ScoreLocal = new List<datoTablaLocal>();
            ParametrosJuego.ScoreLocalPerfecShot = new List<datoTablaLocal>();
            ParametrosJuego.mScores = null;
            // The blocked weapons here, {0, 1, 1, 1}, differ from the {0, 0, 1, 1} a load of
            // SetSaved gives Guest, so a load shows.
            ParametrosJuego.armasBloqueadas = new int[] { 0, 1, 1, 1 };
        }

        /// <summary>
        /// The game data that SavedGameDataIsReadBackAsItWasSaved and FirstPickLoads save.
        /// </summary>
        static void SetSaved()
        {
            ParametrosJuego.volumenSonido = 2;
            ParametrosJuego.compartirPuntuaciones = false;
            ParametrosJuego.movimientoInvertido = true;
            ParametrosJuego.armasDesbloqueadasJugadores = new List<ArmasDesbloqueadas> { Weapons("Other", 0, 0, 0, 0), Weapons("Guest", 0, 0, 1, 1) };
            ParametrosJuego.ScoreLocal = new List<datoTablaLocal> { Local("Ann", 900, 1), Local("Bob", 800, 3) };
            ParametrosJuego.ScoreLocalPerfecShot = new List<datoTablaLocal> { Local("Cy", 700, 2) };
            ParametrosJuego.mScores = new TopScoreListContainer(2, 5000);
            ParametrosJuego.mScores.addEntry(0, Entry("Ann", 900), null);
            ParametrosJuego.mScores.addEntry(0, Entry("Dee", 950), null);
            ParametrosJuego.mScores.addEntry(1, Entry("Cy", 700), null);
        }

        /// <summary>
        /// The data of SetSaved came back, with the weapons of the player Guest unlocked.
        /// </summary>
        static void AssertSaved()
        {
            Assert.Equal(2, ParametrosJuego.volumenSonido);
            Assert.False(ParametrosJuego.compartirPuntuaciones);
            Assert.True(ParametrosJuego.movimientoInvertido);
            // Both players' unlock rows come back in order, and armasBloqueadas matches the row of
            // Guest.
            Assert.Equal(new[] { Weapons("Other", 0, 0, 0, 0), Weapons("Guest", 0, 0, 1, 1) }, ParametrosJuego.armasDesbloqueadasJugadores);
            Assert.Equal(new[] { 0, 0, 1, 1 }, ParametrosJuego.armasBloqueadas);
            Assert.Equal(new[] { Local("Ann", 900, 1), Local("Bob", 800, 3) }, ParametrosJuego.ScoreLocal);
            Assert.Equal(new[] { Local("Cy", 700, 2) }, ParametrosJuego.ScoreLocalPerfecShot);
            // Dee's 950 ranks above Ann's 900, although Ann was added first.
            Assert.Equal(new[] { "Dee:950", "Ann:900" }, List(ParametrosJuego.mScores, 0));
            Assert.Equal(new[] { "Cy:700" }, List(ParametrosJuego.mScores, 1));
        }

        /// <summary>
        /// Taps the keys one after the other.
        /// </summary>
        static IEnumerable<object> Press(GameDriver game, params Keys[] keys)
        {
            foreach (Keys key in keys)
            {
                foreach (object step in game.Tap(key)) yield return step;
            }
        }

        /// <summary>
        /// Moves the highlight of the menu on top to the entry with the text.
        /// </summary>
        static IEnumerable<object> Highlight(GameDriver game, string text)
        {
            GameScreen menu = game.Top;
            // FindIndex gives -1 when no entry has the text, and the assertion stops the scenario
            // there with the text as its message.
            int target = Range.Get<List<MenuEntry>>(menu, "menuEntries").FindIndex(e => e.Text == text);
            Assert.True(target >= 0, text);
            // Down is tapped until the menu's selectedEntry reaches the target index, reading the
            // field again after each tap.
            while (Range.Get<int>(menu, "selectedEntry") != target)
            {
                foreach (object step in Press(game, Keys.Down)) yield return step;
            }
        }

        /// <summary>
        /// Selects the entry of the menu on top and waits for the screen it opens.
        /// </summary>
        static IEnumerable<object> Open<T>(GameDriver game, string text) where T : GameScreen
        {
            foreach (object step in Highlight(game, text)) yield return step;
            foreach (object step in Go<T>(game, Keys.Enter)) yield return step;
        }

        /// <summary>
        /// Taps the keys and waits for the screen they lead to.
        /// </summary>
        static IEnumerable<object> Go<T>(GameDriver game, params Keys[] keys) where T : GameScreen
        {
            foreach (object step in Press(game, keys)) yield return step;
            yield return game.OnTop<T>();
        }

        /// <summary>
        /// From the main menu to the weapon menu of the mode.
        /// </summary>
        static IEnumerable<object> PickMode(GameDriver game, string mode)
        {
            foreach (object step in Open<MenuModoJuego>(game, "Play Game")) yield return step;
            foreach (object step in Open<MenuSelecArma>(game, mode)) yield return step;
        }

        /// <summary>
        /// From the weapon menu back to the mode menu, and the mode picked again.
        /// </summary>
        static IEnumerable<object> PickAgain(GameDriver game)
        {
            foreach (object step in Go<MenuModoJuego>(game, Keys.Back)) yield return step;
            foreach (object step in Open<MenuSelecArma>(game, "NORMAL")) yield return step;
        }

        /// <summary>
        /// From the main menu, a game of the mode that ends with the score when its time runs
        /// out; A leaves the game over screen, back to the main menu.
        /// </summary>
        static IEnumerable<object> PlayToGameOver(GameDriver game, string mode, int score)
        {
            foreach (object step in PickMode(game, mode)) yield return step;
            foreach (object step in Press(game, Keys.Enter)) yield return step;
            yield return (Func<bool>)(() => game.Top is PerfectShotGame && ControlFases._estadoFaseActual == EstadoFase.start);
            // Once the stage has started, the score is set by reflection and the stage time is cut
            // to one second, so the game ends soon with that score.
            Range.Set(Range.Game(game), "scoreJugador", score);
            PerfectShotGame.timeFase = TimeSpan.FromSeconds(1);
            // The wait lasts until the game screen's own gameOver flag is set, and then Enter
            // leaves to the main menu.
            yield return (Func<bool>)(() => Range.Get<bool>(Range.Game(game), "gameOver"));
            foreach (object step in Go<MenuJuego>(game, Keys.Enter)) yield return step;
        }

        #endregion
    }
}
