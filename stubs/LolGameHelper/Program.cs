/*
 * Stand-in for the helper of the game client (not the real one): on Windows it writes the two named
 * shared-memory blocks that the LOL module reads, from JSON files given to it.
 *   LOL_LOCAL_PLAYER_INFO  {ServerID, ServerName, PlayerID, PlayerName, Level, RankLevel, RankCN}
 *   LOL_GAME_STATE         {body: {gameId, gameLength, teamPlayerParticipantStats: {source: "<JSON array>"},
 *                                  otherTeamPlayerParticipantStats: {source: "<JSON array>"}}}
 * Layout of each block: the file's text as UTF-16 from offset 0, ending in a NUL character. The first
 * four bytes (the first two characters) being non-zero means "data ready"; the client zeroes them
 * after reading. Usage:
 *   LolGameHelper.exe samples\player_info.json samples\game_state.json
 * ("-" skips a block). Enter writes the blocks again (a new login or game), q ends the helper and
 * with it the blocks.
 */
using System;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Text;

namespace FenneNia.LolGameHelper
{
    internal static class Program
    {
        private const int BlockSize = 64 * 1024;

        private static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.WriteLine("usage: LolGameHelper <player_info.json|-> [game_state.json|-]");
                return 1;
            }
            var playerInfo = Open("LOL_LOCAL_PLAYER_INFO", args[0]);
            var gameState = args.Length > 1 ? Open("LOL_GAME_STATE", args[1]) : null;
            while (true)
            {
                Write(playerInfo, args[0]);
                if (args.Length > 1) Write(gameState, args[1]);
                Console.WriteLine("blocks written; Enter writes them again, q quits");
                var line = Console.ReadLine();
                if (line == null || line.Trim() == "q") break;
            }
            playerInfo?.Dispose();
            gameState?.Dispose();
            return 0;
        }

        private static MemoryMappedFile Open(string name, string file)
        {
            return file == "-" ? null : MemoryMappedFile.CreateOrOpen(name, BlockSize, MemoryMappedFileAccess.ReadWrite);
        }

        private static void Write(MemoryMappedFile block, string file)
        {
            if (block == null) return;
            var bytes = Encoding.Unicode.GetBytes(File.ReadAllText(file) + "\0");
            if (bytes.Length > BlockSize) throw new InvalidDataException(file + " is larger than the block");
            using (var view = block.CreateViewAccessor(0, BlockSize))
            {
                view.WriteArray(0, bytes, 0, bytes.Length);
            }
        }
    }
}
