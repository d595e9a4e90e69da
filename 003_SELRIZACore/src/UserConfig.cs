/*
 * Keeps the signed-in user's login, tokens and id in one shared in-memory instance that Current
 * creates on first access.
 */
using Newtonsoft.Json;

namespace SELRIZA.Core
{
    public class UserConfig
    {
        #region Fields

        private static UserConfig _userConfig;

        #endregion

        #region Ctors

        private UserConfig()
        {
        }

        #endregion

        #region Properties

        public static UserConfig Current
        {
            get
            {
                if (_userConfig == null)
                {
                    _userConfig = new UserConfig();
                }

                return _userConfig;
            }
        }

        public string Login { get; set; }

        public string AuthToken { get; set; }

        public string DeviceToken { get; set; }

        public string UrlToken { get; set; }

        public string UserId { get; set; }

        public bool SignedInWithSocials { get; set; }

        /// <summary>
        /// Json.NET skips this property, so it is left out of any JSON written for this object and
        /// stays false when the object is read back.
        /// </summary>
        [JsonIgnore]
        public bool HasPaidSubscription { get; set; }

        #endregion
    }
}
