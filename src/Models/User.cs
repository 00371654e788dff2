/*
 * Holds store sign-in details and keeps them in app settings. The parameterless constructor loads
 * the store URL, the user id and any saved password hash. Setting Valid to true saves the URL, the
 * user id and the hash and removes a saved plain password; setting it to false removes all of
 * them. SecuredPassword is the saved hash when no password is typed, and otherwise a lowercase hex
 * SHA-1 of a fixed salt followed by the password.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace IxdaVik.lanbeZa.Printer.Models
{
    public class User
    {
        public User()
        {
            StoreUrl = Plugin.Settings.CrossSettings.Current.GetValueOrDefault(nameof(StoreUrl), string.Empty);
            UserId = Plugin.Settings.CrossSettings.Current.GetValueOrDefault(nameof(UserId), string.Empty);
            Password = Plugin.Settings.CrossSettings.Current.GetValueOrDefault(nameof(Password), string.Empty);
            // Reads the hash under the SecuredPassword key, the same key that Valid writes.
            SavedSecuredPassword = Plugin.Settings.CrossSettings.Current.GetValueOrDefault(nameof(SecuredPassword), string.Empty);
        }

        /// <summary>
        /// Reads no settings, so SavedSecuredPassword stays empty and the hash is always computed
        /// from the given password.
        /// </summary>
        public User(string storeUrl, string userId, string password)
        {
            StoreUrl = storeUrl;
            UserId = userId;
            Password = password;
        }

        private bool _valid = false;
        public bool Valid
        {
            get { return _valid; }
            set
            {
                _valid = value;

                // Each assignment writes or removes the settings again, even when the value is
                // unchanged.
                if (_valid)
                {
                    Plugin.Settings.CrossSettings.Current.AddOrUpdateValue(nameof(StoreUrl), StoreUrl);
                    Plugin.Settings.CrossSettings.Current.AddOrUpdateValue(nameof(UserId), UserId);
                    // The password itself is never kept: only the salted hash that the store service
                    // checks. A password kept by an earlier version is removed.
                    Plugin.Settings.CrossSettings.Current.AddOrUpdateValue(nameof(SecuredPassword), SecuredPassword);
                    Plugin.Settings.CrossSettings.Current.Remove(nameof(Password));
                }
                else
                {
                    // Clearing validity removes every stored value, so the next User built from
                    // settings starts empty.
                    Plugin.Settings.CrossSettings.Current.Remove(nameof(StoreUrl));
                    Plugin.Settings.CrossSettings.Current.Remove(nameof(UserId));
                    Plugin.Settings.CrossSettings.Current.Remove(nameof(Password));
                    Plugin.Settings.CrossSettings.Current.Remove(nameof(SecuredPassword));
                }
            }
        }

        public string StoreUrl { get; set; }

        public string UserId { get; set; }

        public string Password { get; set; }

        /// <summary>
        /// The hash kept at the last sign-in, sent while no password is typed.
        /// </summary>
        public string SavedSecuredPassword { get; } = string.Empty;

        public string SecuredPassword
        {
            get
            {
                // A User loaded from settings can supply its saved hash without the password
                // having to be typed again.
                if (string.IsNullOrEmpty(Password) && SavedSecuredPassword.Length > 0)
                    return SavedSecuredPassword;

                // The salt is put in front of the password before hashing, so changing the salt
                // changes every hash and saved hashes stop matching.
                string value = "YOUR_SECURITY_SALT" + Password;
                using (var hash = new SHA1CryptoServiceProvider())
                {
                    var encoder = new UTF8Encoding();
                    byte[] bytes = hash.ComputeHash(encoder.GetBytes(value));
                    string result = BitConverter.ToString(bytes);
                    // BitConverter gives uppercase byte pairs joined by dashes, such as 0A-1B,
                    // which becomes 0a1b here; SHA-1's 20 bytes give 40 hex characters.
                    return result.Replace("-", "").ToLower();
                }
            }
        }
    }
}
