// Stand-in for the Google Play Games plug-in. Sign-in is plain: it signs in as the account named by
// PLAY_GAMES_ACCOUNT and fails when that is unset or empty. Saved games and leaderboards do the
// real work in files under persistentDataPath/playgames/ACCOUNT. Every call calls back at once.
using System;
using System.IO;
using System.Linq;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        string account;

        PlayGamesPlatform(PlayGamesClientConfiguration configuration)
        {
            if (configuration.savedGames)
                SavedGame = new SavedGameClient(this);
        }

        public static PlayGamesPlatform Instance { get; private set; }
        public SavedGameClient SavedGame { get; }
        public ILocalUser localUser => this;
        public bool authenticated => account != null;

        /// <summary>A new platform, signed out.</summary>
        public static void InitializeInstance(PlayGamesClientConfiguration configuration) => Instance = new PlayGamesPlatform(configuration);

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public void Authenticate(Action<bool> callback)
        {
            string name = Environment.GetEnvironmentVariable("PLAY_GAMES_ACCOUNT");
            account = string.IsNullOrEmpty(name) ? null : name;
            callback(authenticated);
        }

        public void SignOut() => account = null;

        internal string Folder(string part) => Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "playgames", account, part)).FullName;

        /// <summary>Keeps each leaderboard's best score.</summary>
        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (authenticated)
            {
                string path = Path.Combine(Folder("leaderboards"), board);
                if (!File.Exists(path) || long.Parse(File.ReadAllText(path)) < score)
                    File.WriteAllText(path, score.ToString());
            }
            callback(authenticated);
        }

        /// <summary>
        /// Prints each stored board and score to the console, where the plug-in opens its own
        /// leaderboard screen.
        /// </summary>
        public void ShowLeaderboardUI()
        {
            Console.WriteLine("Leaderboards of " + account + ":");
            foreach (string path in Directory.GetFiles(Folder("leaderboards")).Order())
                Console.WriteLine("  " + Path.GetFileName(path) + ": " + File.ReadAllText(path));
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public enum DataSource { ReadCacheOrNetwork, ReadNetworkOnly }

    public class PlayGamesClientConfiguration
    {
        internal bool savedGames;

        public class Builder
        {
            readonly PlayGamesClientConfiguration configuration = new PlayGamesClientConfiguration();

            public Builder EnableSavedGames()
            {
                configuration.savedGames = true;
                return this;
            }

            public PlayGamesClientConfiguration Build() => configuration;
        }
    }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum SavedGameRequestStatus { Success = 1, InternalError = -2, AuthenticationError = -3 }

    public enum ConflictResolutionStrategy { UseLongestPlaytime }

    public interface ISavedGameMetadata
    {
        string Filename { get; }
    }

    public class SavedGameMetadataUpdate
    {
        public string Description { get; private set; }

        public class Builder
        {
            readonly SavedGameMetadataUpdate update = new SavedGameMetadataUpdate();

            public Builder WithUpdatedDescription(string description)
            {
                update.Description = description;
                return this;
            }

            public SavedGameMetadataUpdate Build() => update;
        }
    }

    /// <summary>Saved games of the signed-in account, one file each.</summary>
    public class SavedGameClient
    {
        class Metadata : ISavedGameMetadata
        {
            public string Filename { get; set; }
        }

        readonly PlayGamesPlatform platform;

        internal SavedGameClient(PlayGamesPlatform platform) => this.platform = platform;

        SavedGameRequestStatus Status => platform.authenticated ? SavedGameRequestStatus.Success : SavedGameRequestStatus.AuthenticationError;

        string PathOf(ISavedGameMetadata metadata) => Path.Combine(platform.Folder("saves"), metadata.Filename);

        /// <summary>Fails when the account's saves folder can't be had, as an open fails offline.</summary>
        public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy strategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            // The source and strategy arguments are ignored here; the plug-in uses them to choose
            // where to read from and which copy wins a conflict.
            SavedGameRequestStatus status = Status;
            try
            {
                if (platform.authenticated)
                    platform.Folder("saves");
            }
            catch (IOException)
            {
                status = SavedGameRequestStatus.InternalError;
            }
            callback(status, new Metadata { Filename = filename });
        }

        /// <summary>The file's bytes; none when it was never written.</summary>
        public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> callback)
        {
            if (!platform.authenticated)
                callback(Status, null);
            else
                callback(Status, File.Exists(PathOf(metadata)) ? File.ReadAllBytes(PathOf(metadata)) : new byte[0]);
        }

        public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate update, byte[] data, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            // The metadata update is ignored, so no description is stored, unlike the plug-in,
            // which keeps it with the saved game.
            if (platform.authenticated)
                File.WriteAllBytes(PathOf(metadata), data);
            callback(Status, metadata);
        }
    }
}
