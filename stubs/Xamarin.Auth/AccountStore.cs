// Stand-in for the customised Xamarin.Auth: the store of signed-in accounts, kept in a JSON file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace Xamarin.Auth
{
    /// <summary>
    /// Accounts live in accounts.json, in the folder named by the environment variable
    /// STANDIN_ACCOUNTS_DIR, else in LocalApplicationData/Xamarin.Auth. One account per username.
    /// </summary>
    public static class AccountStore
    {
        public static Action<string> LogErrorCallback { get; set; }
        public static Action<string> LogWarnCallback { get; set; }
        public static Action<string> LogInfoCallback { get; set; }

        internal const string FolderVariable = "STANDIN_ACCOUNTS_DIR";
        static readonly object _lock = new object();
        static readonly JsonSerializerOptions _json = new JsonSerializerOptions { WriteIndented = true };

        internal static string FilePath
        {
            get {
                var folder = Environment.GetEnvironmentVariable(FolderVariable);
                if (string.IsNullOrEmpty(folder))
                    folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "Xamarin.Auth");
                return Path.Combine(folder, "accounts.json");
            }
        }

        internal static List<Account> LoadAll()
        {
            lock (_lock) {
                var path = FilePath;
                if (!File.Exists(path))
                    return new List<Account>();
                try {
                    return JsonSerializer.Deserialize<List<Account>>(File.ReadAllText(path), _json) ?? new List<Account>();
                } catch (Exception e) when (e is JsonException || e is IOException) {
                    LogErrorCallback?.Invoke($"AccountStore: cannot read {path}: {e.Message}");
                    return new List<Account>();
                }
            }
        }

        /// <summary>Adds the account, or replaces the stored account with the same username.</summary>
        internal static void Save(ISalesforceUser user)
        {
            if (string.IsNullOrEmpty(user?.Username)) {
                LogWarnCallback?.Invoke("AccountStore: an account without a username is not saved");
                return;
            }
            lock (_lock) {
                var accounts = LoadAll();
                int index = accounts.FindIndex(a => SameUser(a, user.Username));
                var copy = Account.CopyOf(user);
                if (index >= 0)
                    accounts[index] = copy;
                else
                    accounts.Add(copy);
                WriteAll(accounts);
            }
            LogInfoCallback?.Invoke($"AccountStore: saved {user.Username}");
        }

        internal static void Delete(ISalesforceUser user)
        {
            if (user == null)
                return;
            lock (_lock) {
                var accounts = LoadAll();
                if (accounts.RemoveAll(a => SameUser(a, user.Username)) > 0)
                    WriteAll(accounts);
            }
            LogInfoCallback?.Invoke($"AccountStore: deleted {user.Username}");
        }

        internal static Account Find(string username)
        {
            return LoadAll().FirstOrDefault(a => SameUser(a, username));
        }

        static bool SameUser(Account a, string username)
        {
            return string.Equals(a.Username, username, StringComparison.OrdinalIgnoreCase);
        }

        static void WriteAll(List<Account> accounts)
        {
            var path = FilePath;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            var temp = path + ".tmp";
            File.WriteAllText(temp, JsonSerializer.Serialize(accounts, _json));
            File.Move(temp, path, overwrite: true);
        }
    }
}
