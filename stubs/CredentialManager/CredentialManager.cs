// Stands in for the AdysTech.CredentialManager package (not served): the Windows credential store,
// with the members the web app calls. Credentials are kept per user and per target in
// <ApplicationData>/CredentialManager/credentials.json, so a later read on this machine finds them.
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

namespace AdysTech.CredentialManager
{
    public enum CredentialType
    {
        Generic = 1,
        Windows = 2
    }

    public static class CredentialManager
    {
        private static readonly object storeLock = new object();

        private static string StorePath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create), "CredentialManager", "credentials.json");

        private class StoredCredential
        {
            public string Target { get; set; }
            public CredentialType Type { get; set; }
            public string UserName { get; set; }
            public string Password { get; set; }
            public string Domain { get; set; }
        }

        /// <summary>
        /// The credential saved for target and type; null when there is none.
        /// </summary>
        public static NetworkCredential GetCredentials(string target, CredentialType type)
        {
            lock (storeLock)
            {
                StoredCredential stored = Read().Find(x => x.Type == type && string.Equals(x.Target, target, StringComparison.OrdinalIgnoreCase));
                return stored == null ? null : new NetworkCredential(stored.UserName, stored.Password, stored.Domain);
            }
        }

        /// <summary>
        /// Saves the credential for target and type, replacing the one saved before.
        /// </summary>
        public static void SaveCredentials(string target, NetworkCredential credential, CredentialType type)
        {
            lock (storeLock)
            {
                List<StoredCredential> credentials = Read();
                credentials.RemoveAll(x => x.Type == type && string.Equals(x.Target, target, StringComparison.OrdinalIgnoreCase));
                credentials.Add(new StoredCredential { Target = target, Type = type, UserName = credential.UserName, Password = credential.Password, Domain = credential.Domain });
                Directory.CreateDirectory(Path.GetDirectoryName(StorePath));
                File.WriteAllText(StorePath, JsonConvert.SerializeObject(credentials));
            }
        }

        private static List<StoredCredential> Read()
        {
            return File.Exists(StorePath) ? JsonConvert.DeserializeObject<List<StoredCredential>>(File.ReadAllText(StorePath)) : new List<StoredCredential>();
        }
    }
}
