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
        }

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

                if (_valid)
                {
                    Plugin.Settings.CrossSettings.Current.AddOrUpdateValue(nameof(StoreUrl), StoreUrl);
                    Plugin.Settings.CrossSettings.Current.AddOrUpdateValue(nameof(UserId), UserId);
                    Plugin.Settings.CrossSettings.Current.AddOrUpdateValue(nameof(Password), Password);
                }
                else
                {
                    Plugin.Settings.CrossSettings.Current.Remove(nameof(StoreUrl));
                    Plugin.Settings.CrossSettings.Current.Remove(nameof(UserId));
                    Plugin.Settings.CrossSettings.Current.Remove(nameof(Password));
                }
            }
        }

        public string StoreUrl { get; set; }

        public string UserId { get; set; }

        public string Password { get; set; }

        public string SecuredPassword
        {
            get
            {
                string value = "YOUR_SECURITY_SALT" + Password;
                var hash = new SHA1CryptoServiceProvider();
                var encoder = new UTF8Encoding();
                byte[] bytes = hash.ComputeHash(encoder.GetBytes(value));
                string result = BitConverter.ToString(bytes);
                return result.Replace("-", "").ToLower();
            }
        }
    }
}
